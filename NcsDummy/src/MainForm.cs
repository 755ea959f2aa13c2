/*
 * Drives the export window: the DATEN folder fills the chassis list, a chosen chassis fills the
 * module list, and a trace file name can preselect both. On export, the chosen list type picks a
 * chain of readers, and each reader is configured from the form by Setup. Module functions need
 * both keyword files, and traces need module functions. Each step returns null on a failed read,
 * so a failure anywhere stops the chain and nothing is written.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using NcsDummy.HelperClasses;

namespace NcsDummy
{
	/// <summary>
	/// The main window: chooses the DATEN folder, chassis, module and trace files, and exports the
	/// chosen list through the readers.
	/// </summary>
	public partial class MainForm : Form
	{
		#region Private Fields

		/// <summary>
		/// Starts empty so a reader always gets a list; Load replaces it with the one read from
		/// Translations.csv.
		/// </summary>
		private Translations _translations = new Translations();
		/// <summary>
		/// Null when the folder was not accepted; it is joined straight onto a chassis name with no
		/// separator, so a usable value ends in one.
		/// </summary>
		private string _ncsexpertpath;

		#endregion Private Fields

		#region Constructors

		public MainForm()
		{
			InitializeComponent();
			// Binding the enum values makes SelectedItem a boxed enum, which Export and Setup cast
			// directly.
			comboBoxOutput.DataSource = Enum.GetValues(typeof(ListTypes));
			comboBoxSorting.DataSource = Enum.GetValues(typeof(ExportSorting));
		}

		#endregion Constructors

		#region Event Handlers

		private void MainForm_Load(object sender, EventArgs e)
		{
			// The keys equal the lower-cased LogSeverity names that Log uses as image keys.
			imageListLog.Images.Add("info", Resources.info);
			imageListLog.Images.Add("warning", Resources.warning);
			imageListLog.Images.Add("error", Resources.error);
			// Must be set before any Log.AppendLine, including any from reading the translations
			// below.
			Log.ListView = listViewLog;

			var translationlistreader = new TranslationListReader();
			translationlistreader.Reset();
			translationlistreader.Read(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Translations.csv"));
			_translations = translationlistreader.List;
		}

		private void buttonNcsExpertPath_Click(object sender, EventArgs e)
		{
			using (var folderbrowserdialog = new FolderBrowserDialog())
			{
				// Cancelling leaves the path and both lists as they were.
				if (folderbrowserdialog.ShowDialog(this) != DialogResult.OK) return;
				textBoxNcsExpertPath.Text = folderbrowserdialog.SelectedPath;
			}
			ReadNcsExpertPath();
		}

		private void textBoxNcsExpertPath_Validated(object sender, EventArgs e)
		{
			ReadNcsExpertPath();
		}

		private void comboBoxChassis_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Cleared first so a module of the previous chassis cannot stay selectable.
			comboBoxModule.Items.Clear();
			if (comboBoxChassis.SelectedItem != null) new ModulesListReader().Read(comboBoxModule.Items, _ncsexpertpath + ((ChassisListItem)comboBoxChassis.SelectedItem).Chassis);
		}

		private void buttonTraceFile_Click(object sender, EventArgs e)
		{
			BrowseTraceFile(textBoxTraceFile, false);
		}

		private void buttonTraceFile2_Click(object sender, EventArgs e)
		{
			BrowseTraceFile(textBoxTraceFile2, true);
		}

		private void MainForm_DragEnter(object sender, DragEventArgs e)
		{
			// Without this the effect stays None and the drop is refused.
			if (e.Data.GetDataPresent(DataFormats.FileDrop)) e.Effect = DragDropEffects.Copy;
		}

		/// <summary>
		/// A trace file dropped on the window is trace file 1.
		/// </summary>
		private void MainForm_DragDrop(object sender, DragEventArgs e)
		{
			// Only the first of several dropped files is used.
			textBoxTraceFile.Text = ((string[])e.Data.GetData(DataFormats.FileDrop))[0];
			ReadTraceFile(textBoxTraceFile, false);
		}

		private void buttonExport_Click(object sender, EventArgs e)
		{
			using (var savefiledialog = new SaveFileDialog())
			{
				savefiledialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
				if (savefiledialog.ShowDialog(this) == DialogResult.OK) Export(savefiledialog.FileName);
			}
		}

		private void listViewLog_DoubleClick(object sender, EventArgs e)
		{
			// MultiSelect is off, so at most one item is selected.
			if (listViewLog.SelectedItems.Count > 0) OpenLogFile((LogListViewItem)listViewLog.SelectedItems[0]);
		}

		#endregion Event Handlers

		#region Methods

		internal void ReadNcsExpertPath()
		{
			// Both lists are emptied; if the reader rejects the folder they stay empty.
			comboBoxChassis.Items.Clear();
			comboBoxModule.Items.Clear();
			_ncsexpertpath = new NcsExpertPathReader().Read(textBoxNcsExpertPath.Text);
			if (_ncsexpertpath != null) new ChassisListReader().Read(comboBoxChassis.Items, _ncsexpertpath);
		}

		private void BrowseTraceFile(TextBox textbox, bool tracefile2)
		{
			using (var openfiledialog = new OpenFileDialog())
			{
				openfiledialog.Filter = "Trace files (*.TRC;*.MAN)|*.TRC;*.MAN|All files (*.*)|*.*";
				if (openfiledialog.ShowDialog(this) != DialogResult.OK) return;
				textbox.Text = openfiledialog.FileName;
			}
			ReadTraceFile(textbox, tracefile2);
		}

		/// <summary>
		/// Chooses the chassis and module found in the trace file's name.
		/// </summary>
		internal void ReadTraceFile(TextBox textbox, bool tracefile2)
		{
			var tracefilepathreader = new TraceFilePathReader();
			tracefilepathreader.TraceFile2 = tracefile2;
			// Nothing is selected when the name can't be read or yields no chassis.
			if (tracefilepathreader.Read(textbox.Text) == null || tracefilepathreader.Chassis == null) return;
			foreach (ChassisListItem chassislistitem in comboBoxChassis.Items)
			{
				// Selecting a chassis raises SelectedIndexChanged, which reloads the modules; the
				// module match below has to come after it.
				if (chassislistitem.Chassis == tracefilepathreader.Chassis) comboBoxChassis.SelectedItem = chassislistitem;
			}
			// The module is chosen only if the list just loaded contains it.
			if (comboBoxModule.Items.Contains(tracefilepathreader.Module)) comboBoxModule.SelectedItem = tracefilepathreader.Module;
		}

		/// <summary>
		/// Reads the chosen output with every reader it rests on and writes it to the file; a read
		/// that fails stops the export.
		/// </summary>
		internal void Export(string filename)
		{
			// Setup and the readers cast the selected chassis, so nothing runs without one.
			if (comboBoxChassis.SelectedItem == null)
			{
				Log.AppendLine("Please select a chassis.", LogSeverity.Error);
				return;
			}
			ReaderWriterBase readerwriter = null;
			// Each case leaves readerwriter null when any read fails.
			switch ((ListTypes)comboBoxOutput.SelectedItem)
			{
				case ListTypes.FunctionKeywords:
				case ListTypes.ParameterKeywords:
					readerwriter = ReadKeywords((ListTypes)comboBoxOutput.SelectedItem);
					break;

				case ListTypes.ModuleFunctions:
					readerwriter = ReadModuleFunctions();
					break;

				case ListTypes.TraceFunctions:
					readerwriter = ReadTraceFunctions(ReadModuleFunctions(), textBoxTraceFile.Text, ListTypes.TraceFunctions);
					break;

				case ListTypes.TraceFunctions2:
					readerwriter = ReadTraceFunctions(ReadModuleFunctions(), textBoxTraceFile2.Text, ListTypes.TraceFunctions2);
					break;

				case ListTypes.TraceDifferences:
					var modulefunctions = ReadModuleFunctions();
					var tracefunctions = ReadTraceFunctions(modulefunctions, textBoxTraceFile.Text, ListTypes.TraceFunctions);
					// The second trace is read only after the first succeeds; both use the same
					// module functions.
					var tracefunctions2 = tracefunctions == null ? null : ReadTraceFunctions(modulefunctions, textBoxTraceFile2.Text, ListTypes.TraceFunctions2);
					if (tracefunctions2 == null) break;
					var tracedifferences = Setup(new TraceDifferencesReaderWriter(), ListTypes.TraceDifferences);
					if (tracedifferences.Read(textBoxTraceFile.Text, tracefunctions.ModuleFunctions, textBoxTraceFile2.Text, tracefunctions2.ModuleFunctions)) readerwriter = tracedifferences;
					break;
			}
			if (readerwriter != null) readerwriter.Write(filename);
		}

		/// <summary>
		/// Returns the same object with its static type kept, so callers can use reader-specific
		/// members; ExportEcuData is set only on a ValueListReaderWriter.
		/// </summary>
		private T Setup<T>(T readerwriter, ListTypes listtype) where T : ReaderWriterBase
		{
			readerwriter.ListType = listtype;
			readerwriter.Chassis = ((ChassisListItem)comboBoxChassis.SelectedItem).Chassis;
			readerwriter.Translations = _translations;
			readerwriter.ExportTranslations = checkBoxExportTranslations.Checked;
			readerwriter.ExportHexCodes = checkBoxExportHexCodes.Checked;
			readerwriter.SortMode = (ExportSorting)comboBoxSorting.SelectedItem;
			if (readerwriter is ValueListReaderWriter) (readerwriter as ValueListReaderWriter).ExportEcuData = checkBoxExportEcuData.Checked;
			return readerwriter;
		}

		/// <summary>
		/// Reads SWTFSW&lt;nn&gt;.DAT or SWTPSW&lt;nn&gt;.DAT of the chosen chassis.
		/// </summary>
		private KeywordsReaderWriter ReadKeywords(ListTypes listtype)
		{
			var chassislistitem = (ChassisListItem)comboBoxChassis.SelectedItem;
			var keywordsreaderwriter = Setup(new KeywordsReaderWriter(), listtype);
			// For example, a path "D:\DATEN\", chassis "ABC", number "01" and function keywords
			// give "D:\DATEN\ABC\SWTFSW01.DAT"; parameter keywords give SWTPSW01.DAT.
			return keywordsreaderwriter.Read(string.Format("{0}{1}\\SWT{2}SW{3}.DAT", _ncsexpertpath, chassislistitem.Chassis, listtype == ListTypes.FunctionKeywords ? "F" : "P", chassislistitem.Number)) ? keywordsreaderwriter : null;
		}

		private ModuleFunctionsReaderWriter ReadModuleFunctions()
		{
			// Parameter keywords are read only if function keywords succeed; either failing gives
			// null.
			var functionkeywords = ReadKeywords(ListTypes.FunctionKeywords);
			var parameterkeywords = functionkeywords == null ? null : ReadKeywords(ListTypes.ParameterKeywords);
			if (parameterkeywords == null) return null;
			var modulefunctionsreaderwriter = Setup(new ModuleFunctionsReaderWriter(), ListTypes.ModuleFunctions);
			modulefunctionsreaderwriter.FunctionKeywords = functionkeywords.Keywords;
			modulefunctionsreaderwriter.ParameterKeywords = parameterkeywords.Keywords;
			return modulefunctionsreaderwriter.Read(string.Format("{0}{1}\\{2}", _ncsexpertpath, ((ChassisListItem)comboBoxChassis.SelectedItem).Chassis, comboBoxModule.SelectedItem)) ? modulefunctionsreaderwriter : null;
		}

		/// <summary>
		/// Reads a trace against the module functions; the trace readers leave those unchanged.
		/// </summary>
		private TraceFunctionsReaderWriter ReadTraceFunctions(ModuleFunctionsReaderWriter modulefunctions, string tracefile, ListTypes listtype)
		{
			// A null input is passed on, so a failed chain needs no check at the call site.
			if (modulefunctions == null) return null;
			var tracefunctionsreaderwriter = Setup(new TraceFunctionsReaderWriter(), listtype);
			tracefunctionsreaderwriter.ModuleKeywords = modulefunctions.ModuleFunctions;
			tracefunctionsreaderwriter.FunctionKeywords = modulefunctions.FunctionKeywords;
			tracefunctionsreaderwriter.ParameterKeywords = modulefunctions.ParameterKeywords;
			return tracefunctionsreaderwriter.Read(tracefile) ? tracefunctionsreaderwriter : null;
		}

		internal void OpenLogFile(LogListViewItem loglistviewitem)
		{
			// Log lines written without a path do nothing on double-click.
			if (loglistviewitem.Path == null) return;
			try
			{
				// The file is handed to the shell and opens in its associated program.
				Process.Start(loglistviewitem.Path);
			}
			catch (Exception ex)
			{
				// Newlines are replaced so the message stays on one log line.
				Log.AppendLine(string.Format("An error occurred while opening \"{0}\": {1}", Path.GetFileName(loglistviewitem.Path), ex.Message.Replace(Environment.NewLine, " ")), LogSeverity.Error);
			}
		}

		#endregion Methods
	}
}
