/*
 * Holds a keyword's two-byte code read from a data file and marks whether it was ever set, so an
 * unset code prints and measures as empty. Equality and hashing take both the value and the set
 * flag into account. Ordering uses the value alone.
 */
using System;


namespace NcsDummy
{
	/// <summary>
	/// Two-byte hex code of a keyword, stored little-endian in the data files. An unset hex code
	/// (default) prints as empty and gives zero width.
	/// </summary>
	public struct HexCode : IComparable, ICloneable
	{
		private ushort _value;
		private bool _isset;

		#region Constructors

		public HexCode(byte[] value)
		{
			// Little-endian: bytes 34 12 give 0x1234, which prints as "1234". The array needs at
			// least two bytes.
			_value = (ushort)(value[0] | value[1] << 8);
			_isset = true;
		}

		#endregion Constructors

		#region Properties

		public ushort Value { get { return _value; } }

		public bool IsSet { get { return _isset; } }

		public int StringLength { get { return ToString().Length; } }

		#endregion Properties

		#region Methods: Public (Conversion)

		public override string ToString()
		{
			if (IsSet) return Value.ToString("X4");
			else return string.Empty;
		}
		public override bool Equals(object obj)
		{
			return obj is HexCode && Equals((HexCode)obj);
		}
		public bool Equals(HexCode hexcode)
		{
			// An unset code never equals a set code of 0, since IsSet is compared too.
			return Value == hexcode.Value && IsSet == hexcode.IsSet;
		}
		public override int GetHashCode()
		{
			// Mixes IsSet into the hash to agree with Equals.
			return Value.GetHashCode() ^ IsSet.GetHashCode();
		}

		#endregion Methods: Public (Conversion)

		#region ICloneable Methods

		public object Clone()
		{
			// A struct returned as object is boxed as a copy.
			return this;
		}

		#endregion ICloneable Methods

		#region IComparable Methods

		public int CompareTo(object obj)
		{
			// Only Value is compared, so an unset code sorts like 0.
			if (obj is HexCode) return Value.CompareTo(((HexCode)obj).Value);
			else throw new NotImplementedException();
		}

		#endregion IComparable Methods

		#region Operators

		public static bool operator ==(HexCode hexcode1, HexCode hexcode2)
		{
			return hexcode1.Equals(hexcode2);
		}
		public static bool operator !=(HexCode hexcode1, HexCode hexcode2)
		{
			return !hexcode1.Equals(hexcode2);
		}

		#endregion Operators
	}
}
