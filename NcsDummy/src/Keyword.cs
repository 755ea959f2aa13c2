/*
 * Represents a keyword parsed from a raw block, holding a two-byte hex code, the keyword text and
 * a translation that is filled in after parsing.
 */
using System;
using System.Text;

namespace NcsDummy
{
	#region Keyword Classes

	public class Keyword : ICloneable
	{
		#region Private Fields

		private HexCode _hexcode;
		private string _keyword;
		private string _translation;

		#endregion Private Fields

		#region Constructors

		public Keyword(byte[] bytes)
		{
			// Bytes 3 and 4 form the hex code; the block must be at least seven bytes long for the
			// text slice below.
			_hexcode = new HexCode(new byte[] { bytes[3], bytes[4] });
			// Text runs from byte 5 up to, but not including, the last two bytes, decoded with
			// code page 437; a 12-byte block yields 5 characters.
			_keyword = Encoding.GetEncoding(437).GetString(bytes, 5, bytes.Length - 2 - 5);
			_translation = string.Empty;
		}

		public Keyword(HexCode hexcode, string keyword, string translation)
		{
			_hexcode = hexcode;
			_keyword = keyword;
			_translation = translation;
		}

		#endregion Constructors

		#region Properties

		public HexCode HexCode { get { return _hexcode; } }

		public string Description { get { return _keyword; } }

		public string Translation { get { return _translation; } set { _translation = value; } }

		#endregion Properties

		#region Methods: Public (Conversion)

		public override string ToString()
		{
			return string.Format("{0}, {1}", HexCode.ToString(), Description);
		}

		public object Clone()
		{
			return new Keyword((HexCode)HexCode.Clone(), (string)Description.Clone(), (string)Translation.Clone());
		}

		#endregion Methods: Public (Conversion)
	}

	#endregion Keyword Classes
}
