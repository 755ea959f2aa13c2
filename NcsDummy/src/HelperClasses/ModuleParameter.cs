/*
 * Holds one parameter value of a module function: an optional hex code, its ECU data bytes, a
 * keyword and translation, and five flags (unresolved, duplicate, custom, selected, selected2).
 * Instances come either from a raw record whose second byte selects the layout, or from explicit
 * values. The trace reader sets the flags while matching trace data, and Clone(true) copies the
 * values with every flag cleared.
 */
using System;

namespace NcsDummy.HelperClasses
{
	public class ModuleParameter : ICloneable
	{
		private HexCode _hexcode;
		public HexCode HexCode
		{
			get
			{
				return this._hexcode;
			}
		}
		private EcuData _ecudata;
		public EcuData EcuData
		{
			get
			{
				return this._ecudata;
			}
			set
			{
				this._ecudata = value;
			}
		}
		private string _keyword;
		public string Keyword
		{
			get
			{
				return this._keyword;
			}
			set
			{
				this._keyword = value;
			}
		}
		private string _translation;
		public string Translation
		{
			get
			{
				return this._translation;
			}
			set
			{
				this._translation = value;
			}
		}
		private bool _unresolved;
		public bool Unresolved
		{
			get
			{
				return this._unresolved;
			}
			set
			{
				this._unresolved = value;
			}
		}
		private bool _duplicate;
		public bool Duplicate
		{
			get
			{
				return this._duplicate;
			}
			set
			{
				this._duplicate = value;
			}
		}
		private bool _custom;
		public bool Custom
		{
			get
			{
				return this._custom;
			}
			set
			{
				this._custom = value;
			}
		}
		private bool _selected;
		public bool Selected
		{
			get
			{
				return this._selected;
			}
			set
			{
				this._selected = value;
			}
		}
		private bool _selected2;
		public bool Selected2
		{
			get
			{
				return this._selected2;
			}
			set
			{
				this._selected2 = value;
			}
		}
		/// <summary>
		/// Byte 1 picks the layout. With 10, the data starts at offset 5 and its length is byte 3.
		/// With 16, bytes 3 and 4 form the hex code, and the data starts at offset 7 with its
		/// length in byte 5. Any other value leaves the hex code and data at their defaults. The
		/// record must be long enough for every index read.
		/// </summary>
		public ModuleParameter(byte[] bytes)
		{
			switch (bytes[1])
			{
			case 10:
				this._ecudata = new EcuData(bytes, 5, bytes[3]);
				break;
			case 16:
				this._hexcode = new HexCode(new byte[]
				{
					bytes[3],
					bytes[4]
				});
				this._ecudata = new EcuData(bytes, 7, bytes[5]);
				break;
			}
			// Keyword and translation start empty, not null, so Clone, which calls Keyword.Clone()
			// and Translation.Clone(), has a string to copy.
			this._keyword = string.Empty;
			this._translation = string.Empty;
			this._unresolved = false;
			this._duplicate = false;
			this._custom = false;
			this._selected = false;
			this._selected2 = false;
		}
		public ModuleParameter(HexCode hexcode, EcuData ecudata, string parameterkeyword, string translation, bool unresolved, bool duplicate, bool custom, bool selected, bool selected2)
		{
			this._hexcode = hexcode;
			this._ecudata = ecudata;
			this._keyword = parameterkeyword;
			this._translation = translation;
			this._unresolved = unresolved;
			this._duplicate = duplicate;
			this._custom = custom;
			this._selected = selected;
			this._selected2 = selected2;
		}
		/// <summary>
		/// Builds a new array with the current bytes followed by the given ones, and replaces the
		/// data with it; e.g. 3 bytes plus 2 bytes give a 5-byte value with the appended bytes at
		/// indexes 3 and 4.
		/// </summary>
		public void EcuDataAppend(EcuData ecudata)
		{
			byte[] bytes = new byte[this.EcuData.Length + ecudata.Length];
			for (int i = 0; i < this.EcuData.Length; i++)
			{
				bytes[i] = this.EcuData.Bytes[i];
			}
			for (int i = 0; i < ecudata.Length; i++)
			{
				bytes[this.EcuData.Length + i] = ecudata.Bytes[i];
			}
			this._ecudata = new EcuData(bytes);
		}
		/// <summary>
		/// Walks the data in steps of the mask length, pairing each data byte with the mask byte at
		/// the same offset. The data byte is not ANDed: it is shifted left once for each trailing
		/// zero bit of its mask byte, and the byte cast drops bits past bit 7. E.g. mask 0x30 has
		/// four trailing zeros, so data 0x25 becomes 0x50. Positions whose mask byte is 0 stay 0.
		/// The data length is expected to be a whole multiple of the mask length.
		/// </summary>
		public EcuData GetEcuDataMasked(EcuMask ecumask)
		{
			byte[] bytes = new byte[this.EcuData.Length];
			for (int i = 0; i < this.EcuData.Length; i += ecumask.Length)
			{
				for (int j = 0; j < ecumask.Length; j++)
				{
					byte maskbyte = ecumask.Bytes[j];
					// Zero mask bytes must be skipped: zero never becomes odd, so the shift loop
					// below would never end.
					if (maskbyte != 0)
					{
						byte databyte = this.EcuData.Bytes[i + j];
						while (maskbyte % 2 == 0)
						{
							maskbyte = (byte)(maskbyte >> 1);
							databyte = (byte)(databyte << 1);
						}
						bytes[i + j] = databyte;
					}
				}
			}
			return new EcuData(bytes);
		}
		public override string ToString()
		{
			return string.Format("[{0}] {1}", this.HexCode.ToString(), this.Keyword);
		}
		public object Clone()
		{
			return this.Clone(false);
		}
		/// <summary>
		/// With clean set, all five flags are reset to false; the hex code, data, keyword and
		/// translation are cloned either way.
		/// </summary>
		public object Clone(bool clean)
		{
			return new ModuleParameter((HexCode)this.HexCode.Clone(), (EcuData)this.EcuData.Clone(), (string)this.Keyword.Clone(), (string)this.Translation.Clone(), !clean && this.Unresolved, !clean && this.Duplicate, !clean && this.Custom, !clean && this.Selected, !clean && this.Selected2);
		}
	}
}
