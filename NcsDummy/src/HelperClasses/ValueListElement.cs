using System;
using System.Collections.Generic;
using System.Text;

namespace NcsDummy.HelperClasses
{
    //Struct with hexcode, Description, translation and values.
    public struct ValueListElement : ICloneable
    {
        /// <summary>
        /// Hexcode of list element. Always starts with 05 10 xx xx. 
        /// </summary>
        private Hex _hexcode;
        /// <summary>
        /// Holds the hex descriptions of the byte. Warning: Variable values are always named X.
        /// </summary>
        private string _description;
        /// <summary>
        /// Holds the translations for the Description hex-string.
        /// </summary>
        private string _translation;
        /// <summary>
        /// Holds an object consisting of the variable values of the Description with boundaries.
        /// </summary>
        private List _values;
        /// <summary>
        /// Holds the starting position of a hexcode in the tracefile. Used for sorting by file position.
        /// </summary>
        private Hex _start;

        #region Constructor
        /// <summary>
        /// Instantiates a ValueListElement with a hexcode, Description, translation and values list.
        /// </summary>
        /// <param name="start">Position where parameter starts.</param>
        /// <param name="hexcode">The hexcode.</param>
        /// <param name="description">A description. Variable values are always named X.</param>
        /// <param name="translation">The translation of the description.</param>
        /// <param name="values">Optional list of variable values. Can be null if no variables are present.</param>
        public ValueListElement(Hex start, Hex hexcode, string description, string translation, List values)
        {
            _hexcode = hexcode;
            _description = description;
            _translation = translation;
            _values = values;
            _start = start;
        }
        #endregion

        #region Gets
        /// <summary>
        /// Gets the hexcode.
        /// </summary>
        public Hex HexCode
        { get { return _hexcode; } }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description
        { get { return _description; } }

        /// <summary>
        /// Gets the translation.
        /// </summary>
        public string Translation
        { get { return _translation; } }

        /// <summary>
        /// Gets the values.
        /// </summary>
        public List Values
        { get { return _values; } }

        /// <summary>
        /// Gets the start.
        /// </summary>
        public Hex Start
        { get { return _start; } }

        #endregion

        #region Additional functions
        /// <summary>
        /// String representation of struct.
        /// <code>format: hexcode, description, (#variables:[valuenames])</code>
        /// </summary>
        /// <returns>String in format: hexcode, description, (#variables:[valuenames]) eg. FF 20, Throttle Position OBD, (4:Value minimum, Value maximum, 
        /// Bit counter, Maximum value of bit counter)</returns>
        public override string ToString()
        { return ToString(false); }

        /// <summary>
        /// String representation of struct.
        /// <code>format: hexcode, (pos/name=#pos/name=#...)</code>
        /// </summary>
        /// <param name="changeendianness">Specify if hexcode should be written reversed. Useful for parameters.</param>
        /// <returns>String in format: hexcode, description, (#variables:[valuenames]) eg. FF 20, Throttle Position OBD, (4:Value minimum, Value maximum, 
        /// Bit counter, Maximum value of bit counter). Hexcode is reversed</returns>
        public string ToString(bool changeendianness)
        {
            // A missing hexcode array or description gives null rather than a partial line; a
            // missing value list counts as no values.
            if (HexCode.HexIntArray == null || Description == null) return null;
            else
            {
                // With changeendianness the hexcode bytes are printed in reverse order; the
                // description and values are unchanged.
                return string.Format("{0}, {1}, (Count = {2}{3})", HexCode.ToString(changeendianness), Description, Values == null ? 0 : Values.Count, ValuesToString());
            }
        }

        private string ValuesToString()
        {
            // With no values the suffix is empty, giving output like "(Count = 0)".
            if (Values == null || Values.Count == 0) return string.Empty;
            else
            {
                StringBuilder stringbuilder = new StringBuilder();
                // For example two values give ": A, B", so the full line reads "(Count = 2: A,
                // B)".
                stringbuilder.Append(":");
                for (int i = 0; i < Values.Count; i++)
                {
                    if (i != 0)
                    { stringbuilder.Append(","); }
                    stringbuilder.Append(" ");
                    stringbuilder.Append(Values[i].Description);
                }
                return stringbuilder.ToString();
            }
        }

        #endregion

        public object Clone()
        {
            // A null value list stays null. The strings are shared, since strings are immutable.
            return new ValueListElement((Hex)Start.Clone(), (Hex)HexCode.Clone(), Description, Translation, Values == null ? null : (List)Values.Clone());
        }
    }
}
