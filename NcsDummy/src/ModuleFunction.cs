/*
 * Parses one raw block into a module function entry, deciding its kind from a type byte and then
 * reading address, length, hex code, mask or keyword text at offsets that shift with two flag
 * bytes. Entries built by hand or by Clone use the full constructor, and the selection and
 * resolution flags are plain settable state kept beside the parsed data.
 */
using System;

using System.Linq;
using System.Text;
using NcsDummy.HelperClasses;

namespace NcsDummy
{
	#region ModuleFunction Classes

	public class ModuleFunction : ICloneable
	{
		#region Private Fields

		private Types _type;
		private HexCode _hexcode;
		private EcuAddress _ecuaddress;
		private EcuMask _ecumask;
		private EcuLength _eculength;
		private string _keyword;
		private string _translation;
		private ModuleParameters _moduleparameters;
		private bool _unresolved;
		private bool _multiword;
		private bool _selected;
		private bool _selected2;

		#endregion Private Fields

		#region Constructors

		public ModuleFunction(byte[] bytes)
		{
			// A byte 1 value outside these cases leaves _type at the default value of Types.
			switch (bytes[1])
			{
				case 0x06:
					_type = Types.Group6;
					break;

				case 0x07:
					_type = Types.Group7;
					break;

				case 0x08:
					_type = Types.Group8;
					break;

				case 0x09:
					_type = Types.Unoccupied;
					break;

				case 0x11:
					_type = Types.Property;
					break;

				case 0x12:
					_type = Types.Function;
					break;
			}

			var p = 0;

			// Byte 3 picks the address layout: 0x00 takes bytes 4 to 7, while 0x01 puts byte 8
			// first, then bytes 4 to 6, and shifts every later offset by p = 4.
			switch (bytes[3])
			{
				case 0x00:
					_ecuaddress = new EcuAddress(new byte[] { bytes[4], bytes[5], bytes[6], bytes[7] });
					break;

				case 0x01:
					_ecuaddress = new EcuAddress(new byte[] { bytes[8], bytes[4], bytes[5], bytes[6] });
					p = 4;
					break;
			}

			// The length follows the address, at bytes 8 and 9, or at 12 and 13 when p is 4.
			_eculength = new EcuLength(new byte[] { bytes[8 + p], bytes[9 + p] });

			if (Type == Types.Function || Type == Types.Property)
			{
				_hexcode = new HexCode(new byte[] { bytes[10 + p], bytes[11 + p] });
				var adj = 0;

				// A 0x01 flag inserts one extra byte, moving the mask length and mask data one
				// place on.
				switch (bytes[12 + p])
				{
					case 0x00: break;
					case 0x01: adj = 1; break;
				}

				// The mask length is at 13 + p + adj and the mask starts two bytes later; with p =
				// 4 and adj = 1 they are bytes 18 and 20.
				var ecumasklength = bytes[13 + p + adj];
				_ecumask = new EcuMask(bytes, 15 + p + adj, ecumasklength);
				_keyword = string.Empty;
			}
			else if (Type == Types.Unoccupied)
			{
				var adj = 0;

				// Unoccupied blocks carry no hex code, so the flag sits at 10 + p and the mask two
				// bytes earlier than for functions; with p = 0 and adj = 0 the mask length is byte
				// 11 and its data starts at byte 13.
				switch (bytes[10 + p])
				{
					case 0x00:
						break;

					case 0x01:
						adj = 1;
						break;
				}

				var ecumasklength = bytes[11 + p + adj];
				_ecumask = new EcuMask(bytes, 13 + p + adj, ecumasklength);
				_keyword = string.Empty;
			}
			else _keyword = Encoding.GetEncoding(437).GetString(bytes, p + 10, bytes.Length - p - 2 - 10);

			_translation = string.Empty;
			_moduleparameters = new ModuleParameters();
			_unresolved = false;
			_multiword = false;
			_selected = false;
			_selected2 = false;
		}
		public ModuleFunction(Types type, HexCode hexcode, EcuAddress ecuaddress, EcuLength eculength, EcuMask ecumask, string functionkeyword, string translation, ModuleParameters moduleparameters, bool unresolved, bool multiword, bool selected, bool selected2)
		{
			_type = type;
			_hexcode = hexcode;
			_ecuaddress = ecuaddress;
			_ecumask = ecumask;
			_eculength = eculength;
			_keyword = functionkeyword;
			_translation = translation;
			_moduleparameters = moduleparameters;
			_unresolved = unresolved;
			_multiword = multiword;
			_selected = selected;
			_selected2 = selected2;
		}

		#endregion Constructors

		#region Properties

		public Types Type { get { return _type; } }

		public HexCode HexCode { get { return _hexcode; } }

		public EcuAddress EcuAddress { get { return _ecuaddress; } }
		
		public EcuLength EcuLength { get { return _eculength; } }
		
		public EcuMask EcuMask { get { return _ecumask; } }
		
		public string Keyword { get { return _keyword; } set { _keyword = value; } }
		
		public string Translation { get { return _translation; } set { _translation = value; } }
		
		public ModuleParameters ModuleParameters { get { return _moduleparameters; } }
		
		public bool Unresolved { get { return _unresolved; } set { _unresolved = value; } }
		
		public bool MultiWord { get { return _multiword; } set { _multiword = value; } }
		
		public bool Selected { get { return _selected; } set { _selected = value; } }
		
		public bool Selected2 { get { return _selected2; } set { _selected2 = value; } }

		#endregion Properties

		#region Methods: Public (Conversion)

		public override string ToString()
		{
			return string.Format("{0} {1} ({2}) [{3}] {4} (Count = {5}{6})", EcuAddress.ToString(), EcuMask.ToString(), EcuLength.ToString(), HexCode.ToString(), Keyword, ModuleParameters.Count, ModuleParametersToString());
		}
		private string ModuleParametersToString()
		{
			// Appends a colon, then each parameter keyword after a space and separated by commas,
			// e.g. ": A, B"; no parameters gives an empty string.
			if (ModuleParameters != null && ModuleParameters.Count > 0)
			{
				var stringbuilder = new StringBuilder();
				stringbuilder.Append(":");
				for (var i = 0; i < ModuleParameters.Count; i++)
				{
					if (i != 0) stringbuilder.Append(",");
					stringbuilder.Append(" ");
					stringbuilder.Append(ModuleParameters[i].Keyword);
				}
				return stringbuilder.ToString();
			}
			else return string.Empty;
		}
		public object Clone()
		{
			return Clone(false);
		}
		public object Clone(bool clean)
		{
			// A clean copy resets the four flags to false and passes clean on to
			// ModuleParameters.Clone; otherwise the flags are copied as they are.
			return new ModuleFunction(Type, (HexCode)HexCode.Clone(), (EcuAddress)EcuAddress.Clone(), (EcuLength)EcuLength.Clone(), (EcuMask)EcuMask.Clone(), (string)Keyword.Clone(), (string)Translation.Clone(), (ModuleParameters)ModuleParameters.Clone(clean), clean ? false : Unresolved, clean ? false : MultiWord, clean ? false : Selected, clean ? false : Selected2);
		}

		#endregion Methods: Public (Conversion)
	}

	#endregion ModuleFunction Classes
}
