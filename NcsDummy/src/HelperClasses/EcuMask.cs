/*
 * Wraps a byte array as a value type that prints as comma-separated two-digit hex, compares by
 * content and orders byte by byte. The single array field is shared by every member, and Length
 * treats a null array as zero bytes, so the loops simply do not run then. Equality and hashing
 * both read the bytes, while ordering needs equal lengths and throws otherwise.
 */
using System;
using System.Linq;
using System.Text;

namespace NcsDummy.HelperClasses
{
    public struct EcuMask : IComparable, ICloneable
    {
        #region " Fields "
        private byte[] _bytes;
        #endregion

        #region " Constructors "
        /// <summary>
        /// Stores the given array itself, so later changes made to it by the caller show in this
        /// mask.
        /// </summary>
        public EcuMask(byte[] ecumaskbytes) : this() 
        {
            _bytes = ecumaskbytes;
        }
        /// <summary>
        /// Copies length bytes from start into a new array, e.g. start 2 and length 3 take source
        /// bytes 2, 3 and 4.
        /// </summary>
        public EcuMask(byte[] ecumaskbytes, int start, int length) : this()
        {
            _bytes = new byte[length];
            for (var i = 0; i < length; i++)
            {
                _bytes[i] = ecumaskbytes[start + i];
            }
        }
        #endregion

        #region " Properties "
        public byte[] Bytes
        {
            get { return _bytes; }
            set { _bytes = value; }
        }
        public int Length
        {
            get { return Bytes == null ? 0 : Bytes.Length; }
        }

        public int StringLength
        {
            get { return Bytes == null ? 0 : Bytes.Length * (2 + ",".Length) - ",".Length; } // example: 00,02,f0 >> (2 characters per byte + 1 comma) times 3 bytes (=9) minus the last comma (=1) = 8
        }
        #endregion

        #region " Methods "
        private string ByteToString(byte ecumaskbyte)
        {
            // "X" gives uppercase hex without padding, so 10 becomes "A" and the pad turns it into
            // "0A".
            return ecumaskbyte.ToString("X").PadLeft(2, '0');
        }

        private string BytesToString(byte[] ecumaskbytes, int start, int length)
        {
            var stringbuilder = new StringBuilder();
            for (var i = 0; i < length; i++)
            {
                // The comma goes before every byte but the first, so three bytes give "00,02,F0".
                if (i > 0) stringbuilder.Append(",");
                stringbuilder.Append(ByteToString(ecumaskbytes[i + start]));
            }
            return stringbuilder.ToString();
        }
        public override string ToString()
        {
            return ToString(0, Length);
        }

        public string ToString(int start, int length)
        {
            // A null array prints as an empty string; start and length index the array directly.
            return Bytes == null ? string.Empty : BytesToString(Bytes, start, length);
        }

        public bool IsEmpty
        {
            // True when every byte is zero, and also for a null or zero-length array since the
            // loop then never runs.
            get { for (var i = 0; i < Length; i++) { if (Bytes[i] != 0) return false; } return true; }
        }
        #endregion

        #region " Overrides "
        public override bool Equals(object obj)
        {
            return obj is EcuMask ? Equals((EcuMask)obj) : false;
        }

        public bool Equals(EcuMask ecumask)
        {
            // Null and zero-length arrays both have Length 0, so they test equal and reach the
            // final return true.
            if (Length != ecumask.Length) return false;
            for (var i = 0; i < Length; i++)
            {
                if (Bytes[i] == ecumask.Bytes[i])
                {
                    if (i == Length - 1) return true; // all bytes tested equal
                }
                else return false; // first byte that did not test equal, evaluation can stop
            }
            return true;
        }

        /// <summary>
        /// Seeds with Length, then folds hash * 31 + byte; for bytes 01,02 that is 2*31+1 = 63,
        /// then 63*31+2 = 1955.
        /// </summary>
        public override int GetHashCode()
        {
            // Built from the bytes, so equal masks hash alike.
            return Length == 0 ? 0 : Bytes.Aggregate(Length, (hash, b) => hash * 31 + b);
        }

        public object Clone()
        {
            // Copies the array so the clone and the original share no bytes; a null array yields a
            // default mask whose array is also null.
            return Bytes == null ? default(EcuMask) : new EcuMask((byte[])Bytes.Clone());
        }

        public int CompareTo(object obj)
        {
            // Any argument that is not an EcuMask, null included, throws.
            if (obj is EcuMask) return CompareTo((EcuMask)obj);
            throw new NotImplementedException();
        }

        public int CompareTo(EcuMask ecumask)
        {
            // Masks of different lengths cannot be ordered, so this throws instead of returning a
            // sign, and so do the <, >, <= and >= operators.
            if (Length != ecumask.Length) throw new Exception("Cannot compare EcuMask types: type is null, empty or has different length.");
            for (int i = 0; i < Length; i++)
            {
                if (Bytes[i] == ecumask.Bytes[i])
                {
                    if (i == Length - 1) return 0;
                }
                else
                {
                    // Bytes compare as unsigned values at the first difference, so 00,02 against
                    // 00,F0 returns -1 at index 1.
                    if (Bytes[i] < ecumask.Bytes[i]) return -1;
                    if (Bytes[i] > ecumask.Bytes[i]) return 1;
                }
            }
            return 0;
        }
        #endregion

        #region " Operators "
        /// <summary>
        /// Equality compares content, not array references, so masks built from separate arrays
        /// holding the same bytes are ==.
        /// </summary>
        public static bool operator ==(EcuMask ecumask1, EcuMask ecumask2) { return ecumask1.Equals(ecumask2); }
        public static bool operator !=(EcuMask ecumask1, EcuMask ecumask2) { return !ecumask1.Equals(ecumask2); }
        public static bool operator < (EcuMask ecumask1, EcuMask ecumask2) { return ecumask1.CompareTo(ecumask2) < 0; }
        public static bool operator > (EcuMask ecumask1, EcuMask ecumask2) { return ecumask1.CompareTo(ecumask2) > 0; }
        public static bool operator <=(EcuMask ecumask1, EcuMask ecumask2) { return ecumask1.CompareTo(ecumask2) <= 0; }
        public static bool operator >=(EcuMask ecumask1, EcuMask ecumask2) { return ecumask1.CompareTo(ecumask2) >= 0; }
        #endregion
    }
}
