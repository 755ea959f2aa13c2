/*
 * Serves as the base for the lists of module functions with their parameters. It holds the list,
 * logs a summary of what was read and writes the list as fixed-width columns. Each function line
 * is followed by its parameter lines. A parameter line carries at most 16 data bytes, and longer
 * data continues on lines of its own. Column widths come from the widest entry and the header
 * text, plus a gap of 3. A column whose width is 0 is left out. A null list counts as reset.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace NcsDummy.HelperClasses
{
	/// <summary>
	/// Base of the lists of module functions with their parameters (module file, trace, trace
	/// differences): holds the list and writes it as aligned columns, a function line followed by
	/// its parameter lines indented by 4.
	/// </summary>
	public abstract class ValueListReaderWriter : ReaderWriterBase
	{
		protected ModuleFunctions _modulefunctions;
		public ModuleFunctions ModuleFunctions
		{
			get
			{
				return this._modulefunctions;
			}
		}
		public bool ExportEcuData { get; set; }
		public override bool IsReset
		{
			get
			{
				// Reset only nulls the list. A derived reader fills it again.
				return this.ModuleFunctions == null;
			}
		}
		public override void Reset()
		{
			this._modulefunctions = null;
		}
		/// <summary>
		/// Logs what was read, with the advice appended when keywords stay unresolved.
		/// </summary>
		protected void LogCounts(string advice)
		{
			// Starts as Info and is raised to Warning when the list is empty or anything is
			// unresolved.
			LogSeverity severity = LogSeverity.Info;
			string message;
			if (this.ModuleFunctions.Count == 0)
			{
				message = string.Format("No {0} found in \"{1}\"", base.ListName(0).ToLower(), base.GetFileNameWithoutPath(this.FileNameInput));
				severity = LogSeverity.Warning;
			}
			else
			{
				Collection<string> counts = new Collection<string>();
				if (this.ModuleFunctions.GroupCount > 0)
				{
					counts.Add(string.Format("{0} {1}", this.ModuleFunctions.GroupCount, base.TypeName(this.ModuleFunctions.GroupCount, TypeNames.Group).ToLower()));
				}
				if (this.ModuleFunctions.FunctionCount > 0)
				{
					string multiword = string.Empty;
					if (this.ModuleFunctions.MultiWordCount > 0)
					{
						// CheckMultiWordModuleFunction marks both entries of a pair, so the marked
						// count is halved. Four marked entries give two multiword functions.
						multiword = string.Format(" with {0} multiword {1}", this.ModuleFunctions.MultiWordCount / 2, base.TypeName(this.ModuleFunctions.MultiWordCount / 2, TypeNames.Function).ToLower());
					}
					counts.Add(string.Format("{0} {1}{2}", this.ModuleFunctions.FunctionCount, base.TypeName(this.ModuleFunctions.FunctionCount, TypeNames.Function).ToLower(), multiword));
				}
				if (this.ModuleFunctions.PropertyCount > 0)
				{
					counts.Add(string.Format("{0} {1}", this.ModuleFunctions.PropertyCount, base.TypeName(this.ModuleFunctions.PropertyCount, TypeNames.Property).ToLower()));
				}
				if (this.ModuleFunctions.UnoccupiedCount > 0)
				{
					counts.Add(string.Format("{0} {1}", this.ModuleFunctions.UnoccupiedCount, base.TypeName(this.ModuleFunctions.UnoccupiedCount, TypeNames.Unoccupied).ToLower()));
				}
				message = string.Format("Successfully loaded {0} from \"{1}\"", base.Counts(counts), base.GetFileNameWithoutPath(this.FileNameInput));
			}
			Collection<string> remarks = new Collection<string>();
			if (this.ModuleFunctions.UnresolvedCount > 0)
			{
				remarks.Add(string.Format("{0} unresolved {1}", this.ModuleFunctions.UnresolvedCount, base.ListName(this.ModuleFunctions.UnresolvedCount, ListTypes.FunctionKeywords).ToLower()));
				severity = LogSeverity.Warning;
			}
			if (this.ModuleFunctions.UnresolvedParametersCount > 0)
			{
				remarks.Add(string.Format("{0} unresolved {1}", this.ModuleFunctions.UnresolvedParametersCount, base.ListName(this.ModuleFunctions.UnresolvedParametersCount, ListTypes.ParameterKeywords).ToLower()));
				severity = LogSeverity.Warning;
			}
			// The remarks are added with the severity reached so far.
			message += base.Remarks(remarks, severity);
			if (this.ModuleFunctions.UnresolvedCount > 0 || this.ModuleFunctions.UnresolvedParametersCount > 0)
			{
				message += advice;
			}
			// Closes the sentence with a period after any advice.
			Log.AppendLine(message + ".", severity);
		}
		/// <summary>
		/// Marks the function and an earlier entry of the same keyword (not yet in the list itself)
		/// as multiword.
		/// </summary>
		protected bool CheckMultiWordModuleFunction(ModuleFunction modulefunction)
		{
			// Only functions and properties qualify. The list is searched by keyword for an entry
			// already added.
			if ((modulefunction.Type == Types.Function || modulefunction.Type == Types.Property) && this.ModuleFunctions.Contains(modulefunction.Keyword))
			{
				modulefunction.MultiWord = true;
				// The earlier entry is the one the keyword indexer returns.
				this.ModuleFunctions[modulefunction.Keyword].MultiWord = true;
				return true;
			}
			return false;
		}
		protected override void WriteSettings(StringBuilder stringbuilder)
		{
			base.WriteSettings(stringbuilder);
			stringbuilder.AppendFormat("{0,-" + 12 + "} : {1}", "Chassis", base.Chassis);
			stringbuilder.AppendLine();
		}
		protected override void WriteList(StringBuilder stringbuilder)
		{
			// Starting from Unknown means no blank line goes before the first group.
			Types lasttype = Types.Unknown;
			foreach (ModuleFunction modulefunction in this.ModuleFunctions)
			{
				this.WriteListLine(stringbuilder, modulefunction, lasttype);
				foreach (ModuleParameter moduleparameter in modulefunction.ModuleParameters)
				{
					this.WriteListLine(stringbuilder, modulefunction, moduleparameter);
				}
				// The last type is set after the parameters are written, so the next function
				// knows whether a group line came before it.
				lasttype = modulefunction.Type;
			}
		}
		/// <summary>
		/// An unresolved keyword shows as "?".
		/// </summary>
		protected virtual void WriteListLine(StringBuilder stringbuilder, ModuleFunction modulefunction, Types lasttype)
		{
			// Calls AddGroupNewLines with a first width of 0, so the dashed line spans the sum of
			// the five widths.
			this.AddGroupNewLines(stringbuilder, modulefunction.Type, lasttype, 0, this.ColumnWidthHexCode + this.ColumnWidthKeyword + this.ColumnWidthEcuAddress + this.ColumnWidthEcuMask + this.ColumnWidthTranslation);
			this.WriteListLine(stringbuilder, modulefunction.HexCode.ToString(), modulefunction.EcuAddress.ToString(), modulefunction.EcuMask.ToString(), string.Empty, string.Empty, modulefunction.Unresolved ? "?" : modulefunction.Keyword, modulefunction.Translation, false);
		}
		/// <summary>
		/// Data and masked data show at most 16 bytes a line, longer data goes on in lines of its
		/// own; the masked data stays empty when the function has no length.
		/// </summary>
		protected virtual void WriteListLine(StringBuilder stringbuilder, ModuleFunction modulefunction, ModuleParameter moduleparameter)
		{
			// The loop always runs once, so a parameter with no data, or with the data column
			// hidden, still gets one line. With 20 bytes it writes bytes 0 to 15, then 16 to 19.
			for (int i = 0; i == 0 || (this.ColumnWidthEcuData > 0 && i < moduleparameter.EcuData.Length); i += 16)
			{
				// Only the last slice is shorter than 16: 20 − 16 = 4.
				int length = (i + 16 > moduleparameter.EcuData.Length) ? (moduleparameter.EcuData.Length - i) : 16;
				// Hex code, keyword and translation go on the first line only. Continuation lines
				// carry only data.
				this.WriteListLine(stringbuilder, (i == 0) ? moduleparameter.HexCode.ToString() : string.Empty, string.Empty, string.Empty, moduleparameter.EcuData.ToString(i, length), !(modulefunction.EcuLength > 0) ? string.Empty : moduleparameter.GetEcuDataMasked(modulefunction.EcuMask).ToString(i, length), (i > 0) ? string.Empty : moduleparameter.Unresolved ? "?" : moduleparameter.Keyword, (i == 0) ? moduleparameter.Translation : string.Empty, true);
			}
		}
		protected void WriteListLine(StringBuilder stringbuilder, string hexcode, string ecuaddress, string ecumask, string ecudata, string ecudatamasked, string keyword, string translation, bool sub)
		{
			// A column of width 0 is left out entirely.
			if (this.ColumnWidthHexCode > 0)
			{
				stringbuilder.Append(string.Format("{0,-" + this.ColumnWidthHexCode + "}", hexcode));
			}
			if (this.ColumnWidthEcuAddress > 0)
			{
				stringbuilder.Append(string.Format("{0,-" + this.ColumnWidthEcuAddress + "}", ecuaddress));
			}
			if (this.ColumnWidthEcuMask > 0)
			{
				stringbuilder.Append(string.Format("{0,-" + this.ColumnWidthEcuMask + "}", ecumask));
			}
			if (this.ColumnWidthEcuData > 0)
			{
				stringbuilder.Append(string.Format("{0,-" + this.ColumnWidthEcuData + "}", ecudata));
				// The masked data uses the same width as the data, so both columns line up.
				stringbuilder.Append(string.Format("{0,-" + this.ColumnWidthEcuData + "}", ecudatamasked));
			}
			// Parameter keywords are indented 4. With width 0, "{0,-0}" adds no padding.
			stringbuilder.Append(string.Format("{0,-" + this.ColumnWidthKeyword + "}", (sub ? "    " : string.Empty) + keyword));
			// The translation comes last and is not padded.
			if (base.ColumnWidthTranslation > 0)
			{
				stringbuilder.Append(translation);
			}
			stringbuilder.AppendLine();
		}
		/// <summary>
		/// A blank line goes before each group but the first, and a dashed line as wide as both
		/// widths under a group's line.
		/// </summary>
		protected void AddGroupNewLines(StringBuilder stringbuilder, Types type, Types lasttype, int columnwidth1, int columnwidth2)
		{
			// Runs before the current line, so after a group line the dashes fall right under it.
			if (lasttype == Types.Group6 || lasttype == Types.Group7 || lasttype == Types.Group8)
			{
				stringbuilder.AppendLine(new string('-', columnwidth1 + columnwidth2));
			}
			// A blank line goes before each group except the first line of the list.
			if ((type == Types.Group6 || type == Types.Group7 || type == Types.Group8) && lasttype != Types.Unknown)
			{
				stringbuilder.AppendLine();
			}
		}
		protected virtual int ColumnWidthHexCode
		{
			get
			{
				// Fits the wider of the function and parameter hex codes and the header, plus 3.
				// Set ExportHexCodes to 0 to hide the column.
				return base.ExportHexCodes ? new int[] { "HEX CODE".Length, this.ModuleFunctions.MaxLengthHexCode, this.ModuleFunctions.MaxLengthParameterHexCode }.Max() + 3 : 0;
			}
		}
		protected virtual int ColumnWidthEcuAddress
		{
			get
			{
				return this.ExportEcuData ? new int[] { "ADDRESS".Length, this.ModuleFunctions.MaxLengthEcuAddress }.Max() + 3 : 0;
			}
		}
		protected virtual int ColumnWidthEcuMask
		{
			get
			{
				return this.ExportEcuData ? new int[] { "MASK".Length, this.ModuleFunctions.MaxLengthEcuMask }.Max() + 3 : 0;
			}
		}
		/// <summary>
		/// The width of the data and of the masked data, 16 bytes at most.
		/// </summary>
		protected virtual int ColumnWidthEcuData
		{
			get
			{
				// 16 × 3 − 1 = 47 characters fit 16 bytes. Short data still takes "MASKED".Length,
				// 6, so the width runs from 9 to 50.
				return this.ExportEcuData ? new int[] { "MASKED".Length, (this.ModuleFunctions.MaxLengthParameterEcuData > 16 * 3 - 1) ? 16 * 3 - 1 : this.ModuleFunctions.MaxLengthParameterEcuData }.Max() + 3 : 0;
			}
		}
		/// <summary>
		/// Padded only when translations are shown; parameter keywords take 4 more for their indent.
		/// </summary>
		protected virtual int ColumnWidthKeyword
		{
			get
			{
				// The header needs 17 + 4 = 21 characters once indented. Parameter keywords take 4
				// more for their indent.
				return (base.ColumnWidthTranslation > 0) ? new int[] { "PARAMETER KEYWORD".Length + 4, this.ModuleFunctions.MaxLengthKeyword, this.ModuleFunctions.MaxLengthParameterKeyword + 4 }.Max() + 3 : 0;
			}
		}
	}
}
