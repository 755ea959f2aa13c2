/*
 * Provides the shared read and export flow for list files: Read opens the file and hands the
 * stream to a subclass's ReadCharacters, and Write fills a StringBuilder with an optional header
 * and settings block plus the subclass's WriteList output before writing it in code page 1252.
 * Failures in either are caught, logged through Log and reported as false, and a failed read calls
 * Reset. ListName, TypeName and Counts build pluralised names and comma-joined lists for messages.
 * KeywordsReaderWriter parses keyword blocks from bytes and exports them as aligned text columns
 * with optional hex codes and translations.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Linq;
using NcsDummy.HelperClasses;

namespace NcsDummy
{
	#region ReaderWriter Classes

	/// <summary>
	/// Subclasses supply ReadCharacters, WriteList, Reset and IsReset; the export options are read
	/// by Write, so they must be set before calling it.
	/// </summary>
	public abstract class ReaderWriterBase
	{
		#region Private Fields

		private bool _exporttranslations;
		private bool _exporthexcodes;
		private ExportSorting _exportsorting;
		private ExportTypes _exporttype;
		private ListTypes _listtype;
		private string _chassis;

		private Translations _translations;

		private string _filenameinput;
		private string _filenameoutput;

		#endregion Private Fields

		#region Properties

		public bool ExportTranslations { get { return _exporttranslations; } set { _exporttranslations = value; } }

		public bool ExportHexCodes { get { return _exporthexcodes; } set { _exporthexcodes = value; } }

		public ExportSorting SortMode { get { return _exportsorting; } set { _exportsorting = value; } }

		public ExportTypes ExportType { get { return _exporttype; } set { _exporttype = value; } }

		public ListTypes ListType { get { return _listtype; } set { _listtype = value; } }

		public string Chassis { get { return _chassis; } set { _chassis = value; } }

		public Translations Translations { get { return _translations; } set { _translations = value; } }

		protected string FileNameInput { get { return _filenameinput; } set { _filenameinput = value; } }
		protected string FileNameOutput { get { return _filenameoutput; } set { _filenameoutput = value; } }

		#endregion Properties

		#region Methods

		protected string GetFileNameWithoutPath(string filename)
		{
			return Path.GetFileName(filename);
		}

		protected string ListName(int count)
		{
			return ListName(count, ListType);
		}
		/// <summary>
		/// Adds "s" for any count other than 1, so 0 gives the plural "Module Functions";
		/// TraceFunctions2 shares the wording of TraceFunctions.
		/// </summary>
		protected string ListName(int count, ListTypes listtype)
		{
			switch (listtype)
			{
				case ListTypes.FunctionKeywords: return string.Format("Function Keyword{0}", count == 1 ? string.Empty : "s");
				case ListTypes.ParameterKeywords: return string.Format("Parameter Keyword{0}", count == 1 ? string.Empty : "s");
				case ListTypes.ModuleFunctions: return string.Format("Module Function{0}", count == 1 ? string.Empty : "s");
				case ListTypes.TraceFunctions: return string.Format("Trace Function{0}", count == 1 ? string.Empty : "s");
				case ListTypes.TraceFunctions2: return string.Format("Trace Function{0}", count == 1 ? string.Empty : "s");
				case ListTypes.TraceDifferences: return string.Format("Trace Difference{0}", count == 1 ? string.Empty : "s");
				default: return string.Empty;
			}
		}
		protected string TypeName(int count, TypeNames type)
		{
			switch (type)
			{
				case TypeNames.Group: return string.Format("Group{0}", count == 1 ? string.Empty : "s");
				case TypeNames.Unoccupied: return string.Format("Unoccupied block{0}", count == 1 ? string.Empty : "s");
				case TypeNames.Parameter: return string.Format("Parameter{0}", count == 1 ? string.Empty : "s");
				// "Property" becomes "Properties", so the stem and both endings differ from the
				// other cases.
				case TypeNames.Property: return string.Format("Propert{0}", count == 1 ? "y" : "ies");
				case TypeNames.Function: return string.Format("Function{0}", count == 1 ? string.Empty : "s");
				default: return string.Empty;
			}
		}

		#endregion Methods

		#region Public Methods

		public abstract bool IsReset { get; }
		public abstract void Reset();

		/// <returns>True if the file can be read.</returns>
		public bool Read(string filename)
		{
			// The input name is stored first so ReadCharacters and the log messages can refer to
			// it.
			FileNameInput = filename;
			var success = false;
			Stream stream = null;
			try
			{
				stream = File.OpenRead(FileNameInput);
				success = ReadCharacters(stream);
			}
			catch (Exception ex)
			{
				// ListName(0) yields the plural name, e.g. "function keywords" after ToLower;
				// newlines in the exception message become spaces so the entry stays on one line.
				Log.AppendLine(string.Format("An error occurred while reading {0} from \"{1}\": {2}", ListName(0).ToLower(), GetFileNameWithoutPath(FileNameInput), ex.Message.Replace(Environment.NewLine, " ")), LogSeverity.Error);
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
					stream.Dispose();
				}
			}

			// A failure discards any partly filled list, so IsReset reports true again.
			if (!success) Reset();

			return success;
		}
		protected abstract bool ReadCharacters(Stream stream);

		protected string Remarks(Collection<string> remarks, LogSeverity logseverity)
		{
			var stringbuilder = new StringBuilder();
			// Yields " with ..." for Info and " but with ..." for any other severity, and an empty
			// string when there are no remarks.
			if (remarks.Count > 0)
			{
				if (!(logseverity == LogSeverity.Info)) stringbuilder.Append(" but");
				stringbuilder.Append(" with ");
				stringbuilder.Append(Counts(remarks));
			}

			return stringbuilder.ToString();
		}
		protected string Counts(Collection<string> counts)
		{
			var stringbuilder = new StringBuilder();
			if (counts.Count > 0)
			{
				// Joins with commas and puts " and " before the last item: ["1 group", "2
				// functions", "3 properties"] gives "1 group, 2 functions and 3 properties"; a
				// single item is returned alone.
				for (var i = 0; i < counts.Count; i++)
				{
					if (counts.Count > 1)
					{
						if (i == counts.Count - 1) stringbuilder.Append(" and ");
						else if (i > 0) stringbuilder.Append(", ");
					}
					stringbuilder.Append(counts[i]);
				}
			}
			return stringbuilder.ToString();
		}

		public bool Write(string filename)
		{
			FileNameOutput = filename;
			var success = false;
			TextWriter textwriter = null;
			try
			{
				// Opening with append false truncates an existing file; the text is built fully in
				// memory and written in one call only after WriteList returns.
				textwriter = new StreamWriter(FileNameOutput, false, Encoding.GetEncoding(1252));
				var stringbuilder = new StringBuilder();
				// Only text-file exports get the about line and the settings block, each followed
				// by two blank lines.
				if (ExportType == ExportTypes.TextFile)
				{
					WriteAbout(stringbuilder);

					stringbuilder.AppendLine();
					stringbuilder.AppendLine();

					WriteSettings(stringbuilder);

					stringbuilder.AppendLine();
					stringbuilder.AppendLine();
				}

				WriteList(stringbuilder);

				textwriter.Write(stringbuilder.ToString());

				Log.AppendLine(string.Format("Successfully exported {0} to \"{1}\".", ListName(0).ToLower(), GetFileNameWithoutPath(FileNameOutput)), LogSeverity.Info, FileNameOutput);
				success = true;
			}
			catch (Exception ex)
			{
				Log.AppendLine(string.Format("An error occurred while exporting {0} to \"{1}\": {2}", ListName(0).ToLower(), GetFileNameWithoutPath(FileNameOutput), ex.Message.Replace(Environment.NewLine, " ")), LogSeverity.Error);
			}
			finally
			{
				if (textwriter != null)
				{
					textwriter.Close();
					textwriter.Dispose();
				}
			}

			return success;
		}
		protected abstract void WriteList(StringBuilder stringbuilder);

		#endregion Public Methods

		#region Virtual Methods

		private void WriteAbout(StringBuilder stringbuilder)
		{
			stringbuilder.AppendFormat("Generated with {0} version {1}{2} — {3} {4}", "NCS Dummy", Assembly.GetExecutingAssembly().GetName().Version.ToString(), " beta 1", "copyright © 2010", "miletix software");
			stringbuilder.AppendLine();
		}

		protected virtual void WriteSettings(StringBuilder stringbuilder)
		{
			// The format string expands to "{0,-12} : {1}", padding the label to 12 characters,
			// e.g. "Output       : Module Functions".
			stringbuilder.AppendFormat(string.Format("{{0,-{0}}} : {{1}}", 12), "Output", ListName(0));
			stringbuilder.AppendLine();
		}

		/// <summary>
		/// Returns 1 or 0 and acts as a flag: WriteListLine only checks whether it is positive to
		/// decide on the translation column.
		/// </summary>
		protected virtual int ColumnWidthTranslation { get { return ExportTranslations && Translations != null && Translations.Count > 0 ? 1 : 0; } }

		#endregion Virtual Methods
	}

	/// <summary>
	/// Reads keyword lists and exports them, with ListType choosing between function and parameter
	/// wording.
	/// </summary>
	public class KeywordsReaderWriter : ReaderWriterBase
	{
		#region Private Fields

		private Keywords _keywords = null;

		#endregion Private Fields

		#region Properties

		public Keywords Keywords { get { return _keywords; } }

		#endregion Properties

		#region Methods: ReaderWriterBase overrides

		public override bool IsReset { get { return Keywords == null; } }

		public override void Reset()
		{
			_keywords = null;
		}

		protected override bool ReadCharacters(Stream stream)
		{
			// Each byte goes to BlockReader; when its Read returns true, the Buffer is handled by
			// Type, and only Types.Keyword blocks are kept.
			var blockreader = new BlockReader();
			// Any list type other than FunctionKeywords looks up translations as parameter
			// keywords.
			var keywordtype = ListType == ListTypes.FunctionKeywords ? KeywordTypes.Function : KeywordTypes.Parameter;
			// The list is created before parsing, so a read that throws midway leaves a partial
			// list for Reset to clear.
			_keywords = new Keywords();

			int i;
			while ((i = stream.ReadByte()) > -1)
			{
				if (blockreader.Read((byte)i))
				{
					Keyword keyword;
					switch (blockreader.Type)
					{
						case Types.Keyword:
							keyword = new Keyword(blockreader.Buffer);
							// Translations must be set before reading, since each keyword's
							// translation is looked up by its description; a null value throws
							// here, which Read catches and logs as a failure.
							keyword.Translation = Translations[keyword.Description, keywordtype];
							Keywords.Add(keyword);
							break;
					}
				}
			}

			if (Keywords.Count > 0) Log.AppendLine(string.Format("Successfully loaded {0} {1} from \"{2}\".", Keywords.Count, ListName(Keywords.Count).ToLower(), GetFileNameWithoutPath(FileNameInput)), LogSeverity.Info);
			else Log.AppendLine(string.Format("No {0} found in \"{1}\".", ListName(0).ToLower(), GetFileNameWithoutPath(FileNameInput)), LogSeverity.Warning);

			// An empty file still counts as read and is logged only as a warning.
			return true;
		}

		protected override void WriteList(StringBuilder stringbuilder)
		{
			// The header row goes through the same column layout as the data rows.
			WriteListLine(stringbuilder, "HEX CODE", ListType == ListTypes.FunctionKeywords ? "FUNCTION KEYWORD" : "PARAMETER KEYWORD", ListType == ListTypes.FunctionKeywords ? "FUNCTION KEYWORD TRANSLATION" : "PARAMETER KEYWORD TRANSLATION");
			stringbuilder.AppendLine();

			if (Keywords != null)
			{
				// A SortMode outside these three cases writes only the header row.
				switch (SortMode)
				{
					case ExportSorting.None:
						foreach (Keyword keyword in Keywords)
						{
							WriteListLine(stringbuilder, keyword.HexCode.ToString(), keyword.Description, keyword.Translation);
						}
						break;

					case ExportSorting.Keyword:
						foreach (Keyword keyword in Keywords.OrderBy(keyword => keyword.Description))
						{
							WriteListLine(stringbuilder, keyword.HexCode.ToString(), keyword.Description, keyword.Translation);
						}
						break;

					case ExportSorting.HexCode:
						foreach (Keyword keyword in Keywords.OrderBy(keyword => keyword.HexCode))
						{
							WriteListLine(stringbuilder, keyword.HexCode.ToString(), keyword.Description, keyword.Translation);
						}
						break;
				}
			}
		}

		protected override void WriteSettings(StringBuilder stringbuilder)
		{
			base.WriteSettings(stringbuilder);

			stringbuilder.AppendFormat(string.Format("{{0,-{0}}} : {{1}}", 12), "Chassis", Chassis);
			stringbuilder.AppendLine();
		}

		#endregion Methods: ReaderWriterBase overrides

		#region Virtual Methods

		protected virtual void WriteListLine(StringBuilder stringbuilder, string hexcode, string keyword, string translation)
		{
			if (ColumnWidthHexCode > 0) stringbuilder.Append(string.Format(string.Format("{{0,-{0}}}", ColumnWidthHexCode), hexcode));
			// The keyword is padded only when a translation column follows; otherwise width 0
			// leaves it unpadded.
			stringbuilder.Append(string.Format(string.Format("{{0,-{0}}}", ColumnWidthTranslation > 0 ? ColumnWidthKeyword : 0), keyword));
			if (ColumnWidthTranslation > 0) stringbuilder.Append(translation);
			stringbuilder.AppendLine();
		}

		protected virtual int ColumnWidthHexCode
		{
			get
			{
				// Width is the longer of the header and the longest hex code plus three spaces,
				// e.g. header 8 gives 11.
				if (ExportHexCodes && Keywords != null) return new int[] { "HEX CODE".Length, Keywords.MaxLengthHexCode }.Max() + 3;
				else return 0;
			}
		}

		protected virtual int ColumnWidthKeyword
		{
			get
			{
				// Width is the longer of the header and the longest description plus three, e.g.
				// "FUNCTION KEYWORD" (16) and a 20-character description give 23; it is 0 when no
				// translation text exists.
				if (Keywords != null && Keywords.MaxLengthTranslation > 0) return new int[] { ListType == ListTypes.FunctionKeywords ? "FUNCTION KEYWORD".Length : "PARAMETER KEYWORD".Length, Keywords.MaxLengthDescription }.Max() + 3;
				else return 0;
			}
		}

		#endregion Virtual Methods
	}

	#endregion ReaderWriter Classes
}
