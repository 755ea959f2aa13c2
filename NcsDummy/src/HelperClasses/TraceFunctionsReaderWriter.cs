/*
 * Reads a trace file into a list of module functions by matching it against a template of module
 * keywords, and writes that list as a text table. Reading accepts one of two forms, and mixing
 * them throws: keyword lines, where each function keyword is followed by its parameter keywords,
 * or nettodata lines that carry raw bytes for each address. Keyword traces select template
 * parameters by name and add unknown names as unresolved entries. Nettodata traces rebuild each
 * function's bytes from the addresses and select the parameter whose data matches, or else add a
 * custom actual-value entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace NcsDummy.HelperClasses
{
	internal class TraceFunctionsReaderWriter : ValueListReaderWriter
	{
		/// <summary>
		/// Template functions that the trace data is matched against; matching entries are cloned
		/// into ModuleFunctions, and reading dereferences this in both forms.
		/// </summary>
		private ModuleFunctions _modulekeywords;
		public ModuleFunctions ModuleKeywords
		{
			get
			{
				return this._modulekeywords;
			}
			set
			{
				this._modulekeywords = value;
			}
		}
		/// <summary>
		/// Lookup for the hex code and translation of trace function names that no template entry
		/// matched; used only in the keyword form.
		/// </summary>
		private Keywords _functionkeywords;
		public Keywords FunctionKeywords
		{
			get
			{
				return this._functionkeywords;
			}
			set
			{
				this._functionkeywords = value;
			}
		}
		/// <summary>
		/// Lookup for the hex code and translation of trace parameter names that the matched
		/// function lacks; used only in the keyword form.
		/// </summary>
		private Keywords _parameterkeywords;
		public Keywords ParameterKeywords
		{
			get
			{
				return this._parameterkeywords;
			}
			set
			{
				this._parameterkeywords = value;
			}
		}
		protected override bool ReadCharacters(Stream stream)
		{
			string[] fields = null;
			// These two flags enforce a single form: once nettodata has been seen, keyword lines
			// throw, and a nettodata line after any function keyword throws.
			bool functionfound = false;
			bool nettodatafound = false;
			LineReader linereader = new LineReader();
			TraceFunctions tracefunctions = new TraceFunctions();
			Nettodatas nettodatas = new Nettodatas();
			// Resets the result list, so every read starts empty.
			this._modulefunctions = new ModuleFunctions();
			int character;
			// Bytes go through the line reader one at a time; a line is handled only when Read
			// reports a complete one. The end of the stream ends a last line as a line break does.
			while ((character = stream.ReadByte()) > -1 || linereader.Pending)
			{
				if (linereader.Read(character > -1 ? (byte)character : (byte)0xa))
				{
					// Trimmed before matching, so surrounding whitespace never makes two names
					// differ.
					string line = linereader.Buffer.Trim();
					switch (linereader.Type)
					{
					case LineReader.Types.FunctionKeyword:
						functionfound = true;
						if (!nettodatafound)
						{
							// Function names must be unique within a trace; a repeated name
							// throws.
							if (!tracefunctions.Contains(line))
							{
								tracefunctions.Add(line);
							}
							else
							{
								throw new Exception(string.Format("Duplicate parameter name ({0}).", line));
							}
						}
						else
						{
							throw new Exception("Invalid file format.");
						}
						break;
					case LineReader.Types.ParameterKeyword:
						// A parameter belongs to the most recently added function, so a function
						// keyword must come first; a name repeated under the same function throws.
						if (!nettodatafound && functionfound)
						{
							if (!tracefunctions[tracefunctions.Count - 1].TraceParameters.Contains(line))
							{
								tracefunctions.AddParameter(line);
							}
							else
							{
								throw new Exception(string.Format("Duplicate parameter value ({0}, {1}).", tracefunctions[tracefunctions.Count - 1].Keyword, line));
							}
						}
						else
						{
							throw new Exception("Invalid file format.");
						}
						break;
					case LineReader.Types.Nettodata:
					{
						nettodatafound = true;
						int count = 0;
						bool invalid = true;
						if (!functionfound)
						{
							// Expected form: a 10-character address, a 4-digit hex count, then
							// exactly that many data fields. E.g. "0x00001000,0003,AA,BB,CC" has
							// count 3 and 5 fields, so it is valid; any other field total leaves
							// invalid set.
							fields = line.Split(new char[]
							{
								','
							});
							if (fields.Length > 2 && fields[0].Length == 10 && fields[1].Length == 4 && int.TryParse(fields[1], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out count))
							{
								invalid = (fields.Length != count + 2);
							}
						}
						if (!invalid)
						{
							// Skips the first two characters of the address and parses the rest as
							// hex; field k+2 is stored at the start address plus k, so the example
							// above fills addresses 0x1000 to 0x1002.
							uint startaddress = uint.Parse(fields[0].Substring(2), NumberStyles.HexNumber);
							for (int i = 0; i < fields.Length - 2; i++)
							{
								nettodatas.Add(new EcuAddress(startaddress + (uint)i), fields[i + 2]);
							}
						}
						else
						{
							throw new Exception("Invalid file format.");
						}
						break;
					}
					}
				}
			}
			int multiwordcount = 0;
			if (nettodatafound)
			{
				this.ModuleFunctions.Nettodata = true;
				// Only template entries whose start address appears in the trace are taken; group
				// entries are copied without data.
				foreach (ModuleFunction modulekeyword in this.ModuleKeywords)
				{
					if (nettodatas.Contains(modulekeyword.EcuAddress))
					{
						if (modulekeyword.Type == Types.Group6 || modulekeyword.Type == Types.Group7 || modulekeyword.Type == Types.Group8)
						{
							this.ModuleFunctions.Add((ModuleFunction)modulekeyword.Clone(true));
						}
						else
						{
							// Rebuilds the function's bytes from consecutive addresses, looking up
							// each byte together with the mask byte at its offset; an address
							// inside the function's length that is missing from the trace throws.
							byte[] bytes = new byte[(int)modulekeyword.EcuLength.Value];
							for (int i = 0; i < bytes.Length; i += modulekeyword.EcuMask.Length)
							{
								for (int j = 0; j < modulekeyword.EcuMask.Length; j++)
								{
									EcuAddress address = modulekeyword.EcuAddress + (byte)(i + j);
									if (nettodatas.Contains(address))
									{
										bytes[i + j] = nettodatas[address, modulekeyword.EcuMask.Bytes[j]];
									}
									else
									{
										throw new Exception(string.Format("Address does not exist ({0}). Make sure chassis and module match those of the trace file.", address.ToString()));
									}
								}
							}
							EcuData ecudata = new EcuData(bytes);
							ModuleFunction modulefunction = (ModuleFunction)modulekeyword.Clone(true);
							// The read data selects the template parameter with equal data; if
							// none matches, a custom, selected actual-value parameter carrying
							// that data is passed to ModuleFunctions.Add right after the function.
							modulefunction.Selected = true;
							bool addactual = true;
							foreach (ModuleParameter moduleparameter in modulefunction.ModuleParameters)
							{
								if (moduleparameter.EcuData == ecudata)
								{
									moduleparameter.Selected = true;
									addactual = false;
								}
							}
							this.ModuleFunctions.Add(modulefunction);
							if (addactual)
							{
								this.ModuleFunctions.Add(new ModuleParameter(default(HexCode), ecudata, string.Format("<{0}>", "Tatsächlich".ToLower()), string.Format("<{0}>", "Actual".ToLower()), false, false, true, true, false));
							}
							// A multiword function that appears again is reconciled with its
							// earlier entry by CheckMultiWordModuleFunctionAndParameters.
							if (modulekeyword.MultiWord && this.CheckMultiWordModuleFunctionAndParameters(modulefunction))
							{
								multiwordcount++;
							}
							this.CheckDuplicateModuleParameters(modulefunction.ModuleParameters);
						}
					}
				}
			}
			else
			{
				// A group entry is held until a later matched function starts below the group's
				// end address, and only then is it emitted ahead of that function. A group with no
				// such function, or one replaced by the next group first, is not emitted. E.g. a
				// group at 0x10 with length 8 is emitted before a match at 0x12, since 0x18 >
				// 0x12.
				ModuleFunction group = null;
				foreach (ModuleFunction modulekeyword in this.ModuleKeywords)
				{
					if (modulekeyword.Type == Types.Group6 || modulekeyword.Type == Types.Group7 || modulekeyword.Type == Types.Group8)
					{
						group = (ModuleFunction)modulekeyword.Clone(true);
					}
					else if (tracefunctions.Contains(modulekeyword.Keyword))
					{
						if (group != null && group.EcuAddress.Value + group.EcuLength.Value > modulekeyword.EcuAddress.Value)
						{
							this.ModuleFunctions.Add(group);
							group = null;
						}
						TraceFunction tracefunction = tracefunctions[modulekeyword.Keyword];
						// The Resolved marks decide what is left over: trace parameters and
						// functions still unresolved after matching are added as unresolved
						// entries below.
						tracefunction.Resolved = true;
						ModuleFunction modulefunction = (ModuleFunction)modulekeyword.Clone(true);
						modulefunction.Selected = true;
						foreach (ModuleParameter moduleparameter in modulefunction.ModuleParameters)
						{
							if (tracefunction.TraceParameters.Contains(moduleparameter.Keyword))
							{
								TraceParameter traceparameter = tracefunction.TraceParameters[moduleparameter.Keyword];
								traceparameter.Resolved = true;
								moduleparameter.Selected = true;
							}
						}
						// Names the template function lacks become selected, unresolved parameters
						// without data, taking their hex code and translation from
						// ParameterKeywords when known.
						foreach (TraceParameter traceparameter in tracefunction.TraceParameters.Unresolved)
						{
							modulefunction.ModuleParameters.Add(new ModuleParameter(this.ParameterKeywords.Contains(traceparameter.Keyword) ? this.ParameterKeywords[traceparameter.Keyword].HexCode : default(HexCode), default(EcuData), traceparameter.Keyword, this.ParameterKeywords.Contains(traceparameter.Keyword) ? this.ParameterKeywords[traceparameter.Keyword].Translation : string.Empty, true, false, false, true, false));
						}
						if (modulekeyword.MultiWord && this.CheckMultiWordModuleFunction(modulefunction))
						{
							multiwordcount++;
						}
						this.CheckDuplicateModuleParameters(modulefunction.ModuleParameters);
						this.ModuleFunctions.Add(modulefunction);
					}
				}
				// Trace functions that matched no template keyword are added as Unoccupied
				// functions without address, length or mask, and each of their trace parameters
				// becomes a selected, unresolved parameter.
				foreach (TraceFunction tracefunction in tracefunctions.Unresolved)
				{
					ModuleFunction modulefunction = new ModuleFunction(Types.Unoccupied, this.FunctionKeywords.Contains(tracefunction.Keyword) ? this.FunctionKeywords[tracefunction.Keyword].HexCode : default(HexCode), default(EcuAddress), default(EcuLength), default(EcuMask), tracefunction.Keyword, this.FunctionKeywords.Contains(tracefunction.Keyword) ? this.FunctionKeywords[tracefunction.Keyword].Translation : string.Empty, new ModuleParameters(), true, false, true, false);
					foreach (TraceParameter traceparameter in tracefunction.TraceParameters)
					{
						modulefunction.ModuleParameters.Add(new ModuleParameter(this.ParameterKeywords.Contains(traceparameter.Keyword) ? this.ParameterKeywords[traceparameter.Keyword].HexCode : default(HexCode), default(EcuData), traceparameter.Keyword, this.ParameterKeywords.Contains(traceparameter.Keyword) ? this.ParameterKeywords[traceparameter.Keyword].Translation : string.Empty, true, false, false, true, false));
					}
					this.CheckDuplicateModuleParameters(modulefunction.ModuleParameters);
					this.ModuleFunctions.Add(modulefunction);
				}
			}
			// Errors surface as exceptions, so a read that gets this far always returns true.
			this.LogCounts(". Make sure NCS Expert has up-to-date definitions, and selected chassis and module match those of the trace file");
			return true;
		}
		/// <summary>
		/// Acts only when keywords repeat. Parameters are visited selected ones first, and the
		/// stable sort keeps list order otherwise; the first parameter with each keyword is kept
		/// and the rest are flagged Duplicate. E.g. an unselected A followed by a selected A marks
		/// the unselected one.
		/// </summary>
		protected void CheckDuplicateModuleParameters(ModuleParameters moduleparameters)
		{
			if (moduleparameters.Count > (from item in moduleparameters
			select item.Keyword).Distinct().Count())
			{
				Collection<string> keywords = new Collection<string>();
				foreach (ModuleParameter moduleparameter in from item in moduleparameters
				orderby item.Selected descending
				select item)
				{
					if (keywords.Contains(moduleparameter.Keyword))
					{
						moduleparameter.Duplicate = true;
					}
					else
					{
						keywords.Add(moduleparameter.Keyword);
					}
				}
			}
		}
		/// <summary>
		/// Runs after modulefunction has been added, so a keyword count above one means another
		/// entry with this keyword exists; whatever the keyword indexer returns is treated as the
		/// earlier entry. Both are flagged MultiWord. Their parameter counts may differ by at most
		/// one, which leaves room for one added actual-value entry; a larger gap throws. Returns
		/// true when a pair was handled.
		/// </summary>
		protected bool CheckMultiWordModuleFunctionAndParameters(ModuleFunction modulefunction)
		{
			if ((modulefunction.Type == Types.Function || modulefunction.Type == Types.Property) && this.ModuleFunctions.Count > 1 && this.ModuleFunctions.CountElements(modulefunction.Keyword) > 1)
			{
				ModuleFunction earliermodulefunction = this.ModuleFunctions[modulefunction.Keyword];
				modulefunction.MultiWord = true;
				earliermodulefunction.MultiWord = true;
				int parametercount = modulefunction.ModuleParameters.Count;
				int earlierparametercount = earliermodulefunction.ModuleParameters.Count;
				if (earlierparametercount - parametercount >= -1 && earlierparametercount - parametercount <= 1)
				{
					EcuData ecudata = default(EcuData);
					EcuData earlierecudata = default(EcuData);
					// onesided stays true only while every shared position has the selection on just
					// one side.
					bool onesided = earlierparametercount == parametercount;
					// Only positions present in both lists are compared; a selection found on one
					// side only is cleared, and its data is kept for the actual-value entries
					// below.
					for (int i = 0; i < ((earlierparametercount > parametercount) ? earlierparametercount : parametercount); i++)
					{
						if (i < earlierparametercount && i < parametercount)
						{
							if (earliermodulefunction.ModuleParameters[i].Selected && !modulefunction.ModuleParameters[i].Selected)
							{
								earlierecudata = earliermodulefunction.ModuleParameters[i].EcuData;
								earliermodulefunction.ModuleParameters[i].Selected = false;
							}
							else if (!earliermodulefunction.ModuleParameters[i].Selected && modulefunction.ModuleParameters[i].Selected)
							{
								ecudata = modulefunction.ModuleParameters[i].EcuData;
								modulefunction.ModuleParameters[i].Selected = false;
							}
							else
							{
								onesided = false;
							}
						}
					}
					// The side with fewer parameters gets an actual-value entry carrying the data
					// it gave up, and both sides get one when onesided holds; the current side's
					// entry goes through ModuleFunctions.Add. E.g. counts of 4 earlier and 5
					// current add an entry only to the earlier function's list.
					if (onesided || earlierparametercount > parametercount)
					{
						this.ModuleFunctions.Add(new ModuleParameter(default(HexCode), (EcuData)ecudata.Clone(), string.Format("<{0}>", "Tatsächlich".ToLower()), string.Format("<{0}>", "Actual".ToLower()), false, false, true, true, false));
					}
					if (onesided || earlierparametercount < parametercount)
					{
						earliermodulefunction.ModuleParameters.Add(new ModuleParameter(default(HexCode), (EcuData)earlierecudata.Clone(), string.Format("<{0}>", "Tatsächlich".ToLower()), string.Format("<{0}>", "Actual".ToLower()), false, false, true, true, false));
					}
				}
				else
				{
					throw new Exception(string.Format("Inconsistent number of multiword parameter values ({0}).", modulefunction.Keyword));
				}
				return true;
			}
			return false;
		}
		/// <summary>
		/// Adds a settings line that names the input trace file and says whether it was read as
		/// nettodata or FSW/PSW, with the label padded to 12 characters.
		/// </summary>
		protected override void WriteSettings(StringBuilder stringbuilder)
		{
			base.WriteSettings(stringbuilder);
			stringbuilder.AppendFormat("{0,-" + 12 + "} : \"{1}\" ({2})", "Trace file", this.FileNameInput, this.ModuleFunctions.Nettodata ? "Nettodata" : "FSW/PSW");
			stringbuilder.AppendLine();
		}
		protected override void WriteList(StringBuilder stringbuilder)
		{
			// Text export gets two header rows, one for the function columns and one indented for
			// the parameter columns, then a blank line.
			if (base.ExportType == ExportTypes.TextFile)
			{
				this.WriteListLine(stringbuilder, "HEX CODE", "ADDRESS", "MASK", string.Empty, string.Empty, "U", "M", "C", "S", "FUNCTION KEYWORD", "FUNCTION KEYWORD TRANSLATION", false);
				this.WriteListLine(stringbuilder, "HEX CODE", string.Empty, string.Empty, "DATA", "MASKED", string.Empty, string.Empty, string.Empty, string.Empty, "PARAMETER KEYWORD", "PARAMETER KEYWORD TRANSLATION", true);
				stringbuilder.AppendLine();
			}
			base.WriteList(stringbuilder);
		}
		protected override void WriteListLine(StringBuilder stringbuilder, ModuleFunction modulefunction, Types lasttype)
		{
			// The flag column widths and the remaining column widths are passed to the group
			// spacing helper as two separate sums.
			this.AddGroupNewLines(stringbuilder, modulefunction.Type, lasttype, this.ColumnWidthMultiWord + this.ColumnWidthCustom + this.ColumnWidthSelected + this.ColumnWidthUnresolved, this.ColumnWidthHexCode + this.ColumnWidthKeyword + this.ColumnWidthEcuAddress + this.ColumnWidthEcuMask + this.ColumnWidthTranslation);
			// Function rows leave the data columns blank and show ? for unresolved and # for
			// multiword; custom and selected marks appear only on parameter rows.
			this.WriteListLine(stringbuilder, modulefunction.HexCode.ToString(), modulefunction.EcuAddress.ToString(), modulefunction.EcuMask.ToString(), string.Empty, string.Empty, modulefunction.Unresolved ? "?" : string.Empty, modulefunction.MultiWord ? "#" : string.Empty, string.Empty, string.Empty, modulefunction.Keyword, modulefunction.Translation, false);
		}
		protected override void WriteListLine(StringBuilder stringbuilder, ModuleFunction modulefunction, ModuleParameter moduleparameter)
		{
			// The first row shows at most 16 data bytes; the masked column stays empty unless the
			// function's length is above 0.
			this.WriteListLine(stringbuilder, moduleparameter.HexCode.ToString(), string.Empty, string.Empty, moduleparameter.EcuData.ToString(0, (moduleparameter.EcuData.Length > 16) ? 16 : moduleparameter.EcuData.Length), !(modulefunction.EcuLength > 0) ? string.Empty : moduleparameter.GetEcuDataMasked(modulefunction.EcuMask).ToString(0, (moduleparameter.EcuData.Length > 16) ? 16 : moduleparameter.EcuData.Length), moduleparameter.Unresolved ? "?" : string.Empty, string.Empty, moduleparameter.Custom ? "+" : string.Empty, moduleparameter.Selected ? "*" : string.Empty, moduleparameter.Keyword, moduleparameter.Translation, true);
			// Longer data goes on continuation rows of 16 bytes each with the other columns blank;
			// e.g. 40 bytes print as 16, 16 and 8. When the data column is hidden, nothing more is
			// written.
			if (this.ColumnWidthEcuData > 0 && moduleparameter.EcuData.Length > 16)
			{
				for (int i = 16; i < moduleparameter.EcuData.Length; i += 16)
				{
					this.WriteListLine(stringbuilder, string.Empty, string.Empty, string.Empty, moduleparameter.EcuData.ToString(i, (i + 16 > moduleparameter.EcuData.Length) ? (moduleparameter.EcuData.Length - i) : 16), !(modulefunction.EcuLength > 0) ? string.Empty : moduleparameter.GetEcuDataMasked(modulefunction.EcuMask).ToString(i, (i + 16 > moduleparameter.EcuData.Length) ? (moduleparameter.EcuData.Length - i) : 16), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, true);
				}
			}
		}
		/// <summary>
		/// Writes the row as a function row, with sub set to false.
		/// </summary>
		protected void WriteListLine(StringBuilder stringbuilder, string hexcode, string ecuaddress, string ecumask, string ecudata, string ecudatamasked, string unresolved, string multiword, string custom, string selected, string keyword, string translation)
		{
			this.WriteListLine(stringbuilder, hexcode, ecuaddress, ecumask, ecudata, ecudatamasked, unresolved, multiword, custom, selected, keyword, translation, false);
		}
		protected void WriteListLine(StringBuilder stringbuilder, string hexcode, string ecuaddress, string ecumask, string ecudata, string ecudatamasked, string unresolved, string multiword, string custom, string selected, string keyword, string translation, bool sub)
		{
			// Each flag column is padded to its width and left out entirely when its width is 0;
			// the rest of the row is written by the nine-value overload.
			if (this.ColumnWidthUnresolved > 0)
			{
				stringbuilder.Append(string.Format("{0,-" + this.ColumnWidthUnresolved + "}", unresolved));
			}
			if (this.ColumnWidthMultiWord > 0)
			{
				stringbuilder.Append(string.Format("{0,-" + this.ColumnWidthMultiWord + "}", multiword));
			}
			if (this.ColumnWidthCustom > 0)
			{
				stringbuilder.Append(string.Format("{0,-" + this.ColumnWidthCustom + "}", custom));
			}
			if (this.ColumnWidthSelected > 0)
			{
				stringbuilder.Append(string.Format("{0,-" + this.ColumnWidthSelected + "}", selected));
			}
			this.WriteListLine(stringbuilder, hexcode, ecuaddress, ecumask, ecudata, ecudatamasked, keyword, translation, sub);
		}
		/// <summary>
		/// Flag columns are 4 wide in text export (a one-character header or mark plus 3 spaces)
		/// and 0 otherwise, which hides them. This column appears only when a function or parameter
		/// is unresolved.
		/// </summary>
		protected virtual int ColumnWidthUnresolved
		{
			get
			{
				return base.ExportType == ExportTypes.TextFile && (this.ModuleFunctions.UnresolvedCount > 0 || this.ModuleFunctions.UnresolvedParametersCount > 0) ? new int[] { "U".Length, "?".Length }.Max() + 3 : 0;
			}
		}
		protected virtual int ColumnWidthMultiWord
		{
			get
			{
				// Multiword and custom columns also need ECU data export and at least one flagged
				// entry, while the selected column always appears in text export.
				return base.ExportType == ExportTypes.TextFile && base.ExportEcuData && this.ModuleFunctions.MultiWordCount > 0 ? new int[] { "M".Length, "#".Length }.Max() + 3 : 0;
			}
		}
		protected virtual int ColumnWidthCustom
		{
			get
			{
				return base.ExportType == ExportTypes.TextFile && base.ExportEcuData && this.ModuleFunctions.CustomParametersCount > 0 ? new int[] { "C".Length, "+".Length }.Max() + 3 : 0;
			}
		}
		protected virtual int ColumnWidthSelected
		{
			get
			{
				return base.ExportType == ExportTypes.TextFile ? new int[] { "S".Length, "*".Length }.Max() + 3 : 0;
			}
		}
	}
}
