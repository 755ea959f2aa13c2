namespace NcsDummy
{
	/// <summary>
	/// Splits an NCS Expert data file into its records, one byte at a time. Every record is
	/// [L][type lo][type hi][L bytes][checksum], L + 4 bytes in all, one after another from the
	/// file's first byte.
	/// </summary>
	public class BlockReader
	{
		#region Private Fields

		private byte[] _block = null;
		private int _index = 0;
		private byte[] _buffer = null;
		private Types _type = Types.Unknown;

		#endregion Private Fields

		#region Properties

		/// <summary>
		/// The last whole record, length byte and checksum included.
		/// </summary>
		public byte[] Buffer { get { return _buffer; } }

		public Types Type { get { return _type; } }

		#endregion Properties

		#region Methods

		/// <returns>True when the byte completes a record.</returns>
		public bool Read(byte value)
		{
			if (_index == 0) _block = new byte[value + 4];
			_block[_index++] = value;
			if (_index < _block.Length) return false;

			_index = 0;
			_buffer = _block;
			_type = TypeOf(_buffer[1] | _buffer[2] << 8);
			return true;
		}

		private static Types TypeOf(int type)
		{
			switch (type)
			{
				case 0x0001: return Types.Keyword;
				case 0x0006: return Types.Group6;
				case 0x0007: return Types.Group7;
				case 0x0008: return Types.Group8;
				case 0x0009: return Types.Unoccupied;
				case 0x000A: return Types.Parameter;
				case 0x000F: return Types.ParameterContinuation;
				case 0x0010: return Types.Parameter;
				case 0x0011: return Types.Property;
				case 0x0012: return Types.Function;
				// The schema records at the top of every file.
				default: return Types.Unknown;
			}
		}

		#endregion Methods
	}
}
