/*
 * Holds one list entry: a start and a hex code as Hex values, a description, its translation and a
 * selected flag, all set at construction and exposed read-only. ToString renders the entry as
 * "hexcode, description", and Clone produces an equal entry with cloned Hex values.
 */
using System;

namespace NcsDummy.HelperClasses
{
    public struct ListElement : ICloneable
    {
        /// <summary>
        /// Leaves Selected false; the five-argument overload is the only way to set it.
        /// </summary>
        public ListElement(Hex start, Hex hexcode, string description, string translation) // Creates a new instance of the Element class with the specified hexcode and description.
        {
            _hexcode = hexcode;
            _description = description;
            _translation = translation;
            _start = start;
            _selected = false;
        }
        public ListElement(Hex start, Hex hexcode, string description, string translation, bool selected) // Creates a new instance of the Element class with the specified hexcode and description.
        {
            _hexcode = hexcode;
            _description = description;
            _translation = translation;
            _start = start;
            _selected = selected;
        }

        private Hex _hexcode;
        private string _description;
        private string _translation;
        private Hex _start;
        private bool _selected;

        public Hex HexCode
        {
            get
            {
                return _hexcode;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
        }

        public string Translation
        {
            get
            {
                return _translation;
            }
        }

        public Hex Start
        {
            get
            {
                return _start;
            }
        }

        public bool Selected
        {
            get
            {
                return _selected;
            }
        }

        public override string ToString() // Returns this element's hexcode and description separated by a separator in a string.
        {
            return ToString(false);
        }
        /// <summary>
        /// Returns null instead of a string when HexCode, its HexIntArray or Description is null;
        /// changeendianness is passed on to Hex.ToString, and Start never appears in the text.
        /// </summary>
        public string ToString(bool changeendianness)
        {
            if (HexCode != null && HexCode.HexIntArray != null && (Description) != null)
                return String.Format("{0}, {1}", HexCode.ToString(changeendianness), Description);

            return null;
        }

        public object Clone()
        {
            // Calls Clone on both Hex values instead of reusing them, while the strings and
            // Selected are passed on as they are.
            return new ListElement((Hex)this.Start.Clone(), (Hex)HexCode.Clone(), Description, Translation, Selected);
        }
    }
}
