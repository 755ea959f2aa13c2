/*
 * Holds a four-byte ECU address read from a data file and marks whether it was ever set, so an
 * unset address prints and measures as empty. Addresses compare and hash by their numeric value
 * and can be ordered and moved forward by a byte offset.
 */
using System;


namespace NcsDummy
{
	/// <summary>
	/// Four-byte ECU address, stored little-endian in the data files. An unset address (default)
	/// prints as empty and gives zero width.
	/// </summary>
	public struct EcuAddress : ICloneable
	{
		private uint _value;
		private bool _isset;

		#region Constructors

		public EcuAddress(uint value)
		{
			_value = value;
			_isset = true;
		}
		public EcuAddress(byte[] value)
		{
			// Little-endian: bytes 00 10 00 00 give 0x00001000. The array needs at least four
			// bytes.
			_value = (uint)(value[0] | value[1] << 8 | value[2] << 16 | value[3] << 24);
			_isset = true;
		}

		#endregion Constructors

		#region Properties

		public uint Value { get { return _value; } }

		public bool IsSet { get { return _isset; } }

		public int StringLength { get { return ToString().Length; } }

		#endregion Properties

		#region Methods: Public (Conversion)

		public override string ToString()
		{
			// A set address always gives ten characters, for example "0x00001000". An unset
			// address gives none, so StringLength is 0.
			if (IsSet) return "0x" + Value.ToString("X8");
			else return string.Empty;
		}
		public override bool Equals(object obj)
		{
			// Only Value is compared. IsSet plays no part.
			return obj is EcuAddress && Value == ((EcuAddress)obj).Value;
		}
		public override int GetHashCode()
		{
			return Value.GetHashCode();
		}

		#endregion Methods: Public (Conversion)

		#region ICloneable Methods

		public object Clone()
		{
			// A struct returned as object is boxed as a copy, so the clone shares nothing with the
			// original.
			return this;
		}

		#endregion ICloneable Methods

		#region Operators

		public static bool operator ==(EcuAddress ecuaddress1, EcuAddress ecuaddress2)
		{
			return ecuaddress1.Equals(ecuaddress2);
		}
		public static bool operator !=(EcuAddress ecuaddress1, EcuAddress ecuaddress2)
		{
			return !ecuaddress1.Equals(ecuaddress2);
		}
		public static bool operator <(EcuAddress ecuaddress1, EcuAddress ecuaddress2)
		{
			return ecuaddress1.Value < ecuaddress2.Value;
		}
		public static bool operator >(EcuAddress ecuaddress1, EcuAddress ecuaddress2)
		{
			return ecuaddress1.Value > ecuaddress2.Value;
		}
		/// <summary>
		/// The address that many bytes further on.
		/// </summary>
		public static EcuAddress operator +(EcuAddress ecuaddress, byte offset)
		{
			// The result is always set, even when the operand was not.
			return new EcuAddress(ecuaddress.Value + offset);
		}

		#endregion Operators
	}
}
