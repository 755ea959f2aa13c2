using System;
using System.Linq;
using System.Text;

namespace NcsDummy.HelperClasses
{
    /// <summary>
    /// Struct to store hexadecimal codes
    /// </summary>
    public struct Hex : IComparable, ICloneable
    {
        /// <summary>
        /// Array of hexadecimal numbers stored as Int32 instead of hexstrings
        /// </summary>
        private int[] _hexintarray;

        //Constructors
        public Hex(int[] hexintarray)
        { _hexintarray = hexintarray; }

        /// <summary>
        /// The struct constructor must assign every field before it can call an instance method,
        /// hence the null assignment first.
        /// </summary>
        public Hex(string hexstring)
        {
            _hexintarray = null;
            _hexintarray = HexStringToIntArray(hexstring);
        }

        //Properties
        public int[] HexIntArray
        {
            get { return _hexintarray; }
            set { _hexintarray = value; }
        }

        public string HexString
        {
            get { return ToString(); }
            set { _hexintarray = HexStringToIntArray(value); }
        }

        public int Length
        {
            get 
            {
                if (HexIntArray != null)
                { return HexIntArray.Length; }
                else
                { return 0; }
            }
        }

        public bool IsEmpty
        { get { return (_hexintarray == null); } }


        //Functions
        /// <summary>
        /// Resets Hex to 00/0 in each position
        /// </summary>
        public void Reset()
        {            
            for (int i = 0; i < Length;i++)
            { HexIntArray[i] = 0; }
        }

        /// <summary>
        /// Convert a hexadecimal value string into its int counterpart. This will also take regular expressions such as ?? and the NCS Expert
        /// backslash notation into account. If the string is not recognized as being one of these special tokens, it will attempt to translate 
        /// the value regularly. Thus it can be considered an overriding of .NET's int.Parse function. 
        /// </summary>
        /// <param name="hexstring">Hexadecimal string</param>
        /// <returns>Bytevalue as int</returns>
        private int HexToInt(string hexstring)
        {
            //first check if our expression is a regular expression
            if (hexstring == "??") { return 256; }

            // Each prefix branch falls through to the next when its hex parse fails.
            int tempint = 256;
            //now check for a NCS Expert bitwise not-operator (flip) or a NCS Expert backwards bitwise not-operator
            if (hexstring[0] == '!' && int.TryParse(hexstring.Substring(1), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out tempint))
            { return (tempint + 1) * -1; }
            else if (hexstring[0] == '~' && int.TryParse(hexstring.Substring(1), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out tempint))
            { return (tempint + 1 + 256) * -1; }

            //greater than
            else if (hexstring[0] == '>' && int.TryParse(hexstring.Substring(1), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out tempint))
            { return (tempint + 1 + 256 + 256) * -1; }
            //less than
            else if (hexstring[0] == '<' && int.TryParse(hexstring.Substring(1), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out tempint))
            { return (tempint + 1 + 256 + 256 + 256) * -1; }

            else if (int.TryParse(hexstring, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out tempint))
            { return tempint; }
            else { throw new Exception("Not a valid hexadecimal code."); }
        }

        /// <summary>
        /// Takes a hexstring consisting of several hexadecimal codes and splits them into an Int[] array
        /// </summary>
        /// <param name="hexstring">Hexadecimal code string. Bytes are seperated by spaces.</param>
        /// <returns>Each byte's value converted into an int, stored in an Int[] array</returns>
        private int[] HexStringToIntArray(string hexstring)
        {
            // Bytes must be separated by single spaces. A double space yields an empty token, and
            // hexstring[0] in HexToInt then throws.
            string[] temphexstringarray = hexstring.Split(' ');
            int[] temphexintarray = new int[temphexstringarray.Length];

            for (int i = 0; i < temphexstringarray.Length; i++)
            {
                temphexintarray[i] = this.HexToInt(temphexstringarray[i]);
            }

            return temphexintarray;
        }

        /// <summary>
        /// Convert an integer value into its hexadecimal counterpart string. 
        /// </summary>
        /// <param name="hexint">integer value from 0 - 255. Integers outside this range will throw an exception.</param>
        /// <exception cref="System.Exception">
        /// Thrown if the int is outside the specified range.
        /// </exception>
        /// <returns>Hex value represented as a string</returns>
        private string IntToHex(int hexint)
        {
            // Mask values such as 256 or negative codes cannot be printed, so ToString throws on a
            // Hex built from a mask with wildcards or operators.
            if (hexint >= 0 && hexint <= 255)
            {
                return hexint.ToString("X").PadLeft(2, '0');
            }
            throw new Exception("Not a valid character code. Check the file encoding.");
        }

        /// <summary>
        /// Convert an int[] array of intvalues into its hexadecimal string counterpart
        /// </summary>
        /// <param name="hexintarray">int array of integers</param>
        /// <returns>string with hexadecimal codes</returns>
        private string IntArrayToHexString(int[] hexintarray)
        {
            StringBuilder hexstringbuilder = new StringBuilder();

            for (int i = 0; i < hexintarray.Length; i++)
            {
                if (i > 0) { hexstringbuilder.Append(" "); }
                hexstringbuilder.Append(this.IntToHex(hexintarray[i]));
            }

            return hexstringbuilder.ToString();
        }

        //Additional functions
        public override string ToString()
        { return this.ToString(false); }

        public string ToString(bool changeendianness)
        {                     
            if (HexIntArray != null)
            {
                if (changeendianness)
                { 
                    // This reverses a copy, so HexIntArray keeps its order.
                    int[] tempint = 
                        (from item in HexIntArray
                         select item).Reverse().ToArray();
                    return IntArrayToHexString((tempint));
                }
                else { return IntArrayToHexString(HexIntArray); }
            }
            else { return null; }
        }

        //Operators
        public override bool Equals(object obj)
        {
            if (obj is Hex)
            { return this.Equals((Hex)obj); }
            return false;
        }

        public bool Equals(Hex hex)
        {
            if (hex.HexIntArray == null || this.HexIntArray == null || this.Length != hex.Length) { return false; }
            // The loop runs from the last index down, so the last byte is the most significant in
            // comparisons.
            for (int i = this.Length - 1; i >= 0; i--)
            {
                if (HexIntArray[i] != hex.HexIntArray[i])
                { return false; }
                else if (i == 0)
                { return true; }
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Built from the contents, so equal Hex values hash alike.
            return Length == 0 ? 0 : HexIntArray.Aggregate(Length, (hash, i) => hash * 31 + i);
        }

        public object Clone()
        {
            // A Hex without an array clones to another Hex without an array.
            if (HexIntArray != null)
            { return new Hex((int[])HexIntArray.Clone()); }
            else
            { return new Hex(); }
        }

        public int CompareTo(object obj)
        {
            if (obj is Hex)
            { return this.CompareTo((Hex)obj); }
            else
            { throw new Exception("This type cannot be compared to the Hex type."); }
        }

        //CompareTo: this is the instance calling the function with object passed as param. 
        //Returns int: 0 if equal, -1 if this < hex, 1 if this > hex
        public int CompareTo(Hex hex)
        {
            // Only Hex values of equal length can be ordered. Different lengths throw instead of
            // comparing.
            if (hex.HexIntArray == null || this.HexIntArray == null || this.Length != hex.Length)
            { throw new Exception("Cannot compare Hex types: type is null, empty or has different length."); }
            // Bytes are compared from the last index down. For example, 01 02 is greater than 02
            // 01 because the last byte 02 is greater than 01.
            for (int i = this.Length - 1; i >= 0; i--)
            {
                if (this.HexIntArray[i] != hex.HexIntArray[i])
                {
                    if (this.HexIntArray[i] < hex.HexIntArray[i])
                    { return -1; }
                    else if (this.HexIntArray[i] > hex.HexIntArray[i])
                    { return 1; }
                }
                else if (i == 0)                
                { return 0; }
            }
            return 0;
        }

        public static bool operator ==(Hex hex1, Hex hex2)
        { return hex1.Equals(hex2); }

        public static bool operator !=(Hex hex1, Hex hex2)
        { return !hex1.Equals(hex2); }

        public static bool operator <(Hex hex1, Hex hex2)
        { return (hex1.CompareTo(hex2) == -1); }

        public static bool operator >(Hex hex1, Hex hex2)
        { return (hex1.CompareTo(hex2) == 1); }

        public static bool operator <=(Hex hex1, Hex hex2)
        { return (hex1.CompareTo(hex2) <= 0); }

        public static bool operator >=(Hex hex1, Hex hex2)
        { return (hex1.CompareTo(hex2) >= 0); }
    }
}
