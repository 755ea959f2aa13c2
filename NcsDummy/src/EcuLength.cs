/*
 * Wraps a 16-bit length that may be unset, built from a number, two bytes or decimal text, and
 * compares it with other lengths or plain ushort values by number alone. An unset length prints as
 * an empty string with StringLength 0, yet it still equals and sorts by its stored number.
 */
using System;


namespace NcsDummy
{
	public struct EcuLength : IComparable, ICloneable
	{
		private ushort _value;
		private bool _isset;

		#region Constructors

		public EcuLength(ushort value)
		{
			_value = value;
			_isset = true;
		}
		/// <summary>
		/// Lets Clone carry over the unset state; the other constructors mark the length as set.
		/// </summary>
		public EcuLength(ushort value, bool isset)
		{
			_value = value;
			_isset = isset;
		}
		public EcuLength(byte[] value)
		{
			// Reads bytes 0 and 1 in the machine's byte order; on a little-endian machine {0x10,
			// 0x01} gives 0x0110, which is 272.
			_value = BitConverter.ToUInt16(value, 0);
			_isset = true;
		}
		public EcuLength(string value)
		{
			// Accepts decimal text only; ushort.Parse throws on non-numeric text or on values
			// above 65535.
			_value = ushort.Parse(value);
			_isset = true;
		}

		#endregion Constructors

		#region Properties

		public ushort Value { get { return _value; } }

		public bool IsSet { get { return _isset; } }

		/// <summary>
		/// Counts the decimal digits of the printed value, e.g. 272 gives 3; an unset length counts
		/// as 0.
		/// </summary>
		public int StringLength { get { return IsSet ? ToString().Length : 0; } }

		#endregion Properties

		#region Methods: Public (Conversion)

		public override string ToString()
		{
			if (IsSet) return Value.ToString();
			else return string.Empty;
		}
		public override bool Equals(object obj)
		{
			// A boxed ushort is compared directly, so a length equals its bare number.
			if (obj is EcuLength) return Equals((EcuLength)obj);
			else if (obj is ushort) return Value.Equals((ushort)obj);
			else return false;
		}
		public bool Equals(EcuLength eculength)
		{
			return Value.Equals(eculength.Value);
		}
		public override int GetHashCode()
		{
			// IsSet is left out, as Equals leaves it out.
			return Value.GetHashCode();
		}

		#endregion Methods: Public (Conversion)

		#region ICloneable Methods

		public object Clone()
		{
			return new EcuLength(Value, IsSet);
		}

		#endregion ICloneable Methods

		#region IComparable Methods

		public int CompareTo(object obj)
		{
			// Any other argument type, including null, raises NotImplementedException instead of
			// being ordered.
			if (obj is EcuLength) return Value.CompareTo(((EcuLength)obj).Value);
			else if (obj is ushort) return Value.CompareTo((ushort)obj);
			else throw new NotImplementedException();
		}

		#endregion IComparable Methods

		#region Operators

		public static bool operator ==(EcuLength eculength1, EcuLength eculength2)
		{
			return eculength1.Equals(eculength2);
		}
		/// <summary>
		/// The ushort overloads box the number and go through Equals(object) or CompareTo(object),
		/// landing in their ushort branch.
		/// </summary>
		public static bool operator ==(EcuLength eculength, ushort value)
		{
			return eculength.Equals(value);
		}
		public static bool operator !=(EcuLength eculength1, EcuLength eculength2)
		{
			return !eculength1.Equals(eculength2);
		}
		public static bool operator !=(EcuLength eculength, ushort value)
		{
			return !eculength.Equals(value);
		}
		public static bool operator <(EcuLength eculength1, EcuLength eculength2)
		{
			return eculength1.CompareTo(eculength2) < 0;
		}
		public static bool operator <(EcuLength eculength, ushort value)
		{
			return eculength.CompareTo(value) < 0;
		}
		public static bool operator >(EcuLength eculength1, EcuLength eculength2)
		{
			return eculength1.CompareTo(eculength2) > 0;
		}
		public static bool operator >(EcuLength eculength, ushort value)
		{
			return eculength.CompareTo(value) > 0;
		}
		public static bool operator <=(EcuLength eculength1, EcuLength eculength2)
		{
			return eculength1.CompareTo(eculength2) <= 0;
		}
		public static bool operator <=(EcuLength eculength, ushort value)
		{
			return eculength.CompareTo(value) <= 0;
		}
		public static bool operator >=(EcuLength eculength1, EcuLength eculength2)
		{
			return eculength1.CompareTo(eculength2) >= 0;
		}
		public static bool operator >=(EcuLength eculength, ushort value)
		{
			return eculength.CompareTo(value) >= 0;
		}

		#endregion Operators
	}
}
