/*
 * Holds the data bytes of a parameter and prints them as comma-separated two-digit hex, alone or a
 * slice at a time. Two values are equal when their content is equal. The reported string width
 * lets a column be sized before printing. Null and empty arrays both count as length 0.
 */
using System;
using System.Linq;
using System.Text;

namespace NcsDummy.HelperClasses
{
    /// <summary>
    /// Data bytes of a parameter, printed like EcuMask ("00,02,F0"). Equality compares the
    /// content; a default EcuData has length 0 and prints empty.
    /// </summary>
    public struct EcuData : ICloneable
    {
        #region " Fields "
        private byte[] _bytes;
        #endregion

        #region " Constructors "
        public EcuData(byte[] ecudatabytes) : this()
        {
            // Keeps the caller's array itself, so later changes to that array show here.
            _bytes = ecudatabytes;
        }
        public EcuData(byte[] ecudatabytes, int start, int length) : this()
        {
            _bytes = new byte[length];
            // Copies the slice. Array.Copy throws when start plus length runs past the source.
            Array.Copy(ecudatabytes, start, _bytes, 0, length);
        }
        #endregion

        #region " Properties "
        public byte[] Bytes
        {
            get { return _bytes; }
        }
        public int Length
        {
            get { return Bytes == null ? 0 : Bytes.Length; }
        }

        public int StringLength
        {
            // Each byte takes two digits plus a comma, less the last comma. Three bytes give 3 × 3
            // − 1 = 8, the length of "00,02,F0".
            get { return Length == 0 ? 0 : Length * (2 + ",".Length) - ",".Length; }
        }
        #endregion

        #region " Methods "
        public override string ToString()
        {
            return ToString(0, Length);
        }

        public string ToString(int start, int length)
        {
            var stringbuilder = new StringBuilder();
            for (var i = 0; i < length; i++)
            {
                if (i > 0) stringbuilder.Append(",");
                // The start offset shifts every read, so start plus length must stay within Bytes.
                stringbuilder.Append(Bytes[i + start].ToString("X2"));
            }
            return stringbuilder.ToString();
        }
        #endregion

        #region " Overrides "
        public override bool Equals(object obj)
        {
            return obj is EcuData && Equals((EcuData)obj);
        }

        public bool Equals(EcuData ecudata)
        {
            // A null array and an empty array are equal, since both have length 0.
            return Length == ecudata.Length && (Length == 0 || Bytes.SequenceEqual(ecudata.Bytes));
        }

        public override int GetHashCode()
        {
            // Seeded with the length. The bytes 01 02 give (2 × 31 + 1) × 31 + 2 = 1955.
            return Length == 0 ? 0 : Bytes.Aggregate(Length, (hash, b) => hash * 31 + b);
        }

        public object Clone()
        {
            // Copies the array, so the clone does not share bytes with the original.
            return Bytes == null ? default(EcuData) : new EcuData((byte[])Bytes.Clone());
        }
        #endregion

        #region " Operators "
        public static bool operator ==(EcuData ecudata1, EcuData ecudata2) { return ecudata1.Equals(ecudata2); }
        public static bool operator !=(EcuData ecudata1, EcuData ecudata2) { return !ecudata1.Equals(ecudata2); }
        #endregion
    }
}
