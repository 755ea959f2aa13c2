/*
 * Exercises the NcsDummy window and its readers against the DATEN folder and trace files that
 * NcsData builds. Each test gets a fresh NcsData and a shown MainForm. It sets controls directly,
 * calls the form's public steps (ReadNcsExpertPath, ReadTraceFile, Export) in the order a user
 * would, and checks the exported text and the log lines. Helpers chain: ChooseTraces calls
 * ChooseModule, and Export picks the list type, writes "<ListTypes>.txt" into the data root and
 * reads it back. List trims that text down to its comparable body.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using NcsDummy;
using NcsDummy.HelperClasses;
using Xunit;

namespace Tests
{
    // Drives the NcsDummy window as a user would: DATEN folder, chassis, module, trace files, output and Export.
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// Field initializers run in declaration order, so the data folder and NcsData's ListView
        /// exist before the form is built; StartShowsWindowAndLoadsTranslations shows the form then
        /// owns Log.ListView.
        /// </summary>
        private readonly NcsData _data = new NcsData();
        private readonly MainForm _form = new MainForm();

        public MainFormTests()
        {
            _form.Show();
        }

        public void Dispose()
        {
            // The window closes before the data folder is deleted.
            _form.Close();
            _data.Dispose();
        }

        private void ChooseModule()
        {
            // Order matters: the chassis list is only filled by ReadNcsExpertPath, and the module
            // list only once a chassis is selected, so index 0 is chosen in that sequence.
            _form.textBoxNcsExpertPath.Text = _data.Daten;
            _form.ReadNcsExpertPath();
            _form.comboBoxChassis.SelectedIndex = 0;
            _form.comboBoxModule.SelectedIndex = 0;
        }

        private void ChooseTraces(string trace, string trace2)
        {
            ChooseModule();
            // The names follow the chassis-module pattern that ReadTraceFile parses (see
            // TraceFileChoosesChassisAndModuleFromItsName).
            _form.textBoxTraceFile.Text = _data.Write("E46-FRM.C0A-1.TRC", trace);
            _form.textBoxTraceFile2.Text = _data.Write("E46-FRM.C0A-2.TRC", trace2);
            _form.checkBoxExportEcuData.Checked = true;
        }

        private string Export(ListTypes output)
        {
            _form.comboBoxOutput.SelectedItem = output;
            // The file is named after the enum value, e.g. ListTypes.TraceFunctions gives
            // "TraceFunctions.txt"; the log assertions rely on that name.
            var file = Path.Combine(_data.Root, output + ".txt");
            _form.Export(file);
            // Null means Export wrote nothing, which the failure tests assert; code page 1252 is
            // how the export is read back, so "tatsächlich" compares correctly.
            return File.Exists(file) ? File.ReadAllText(file, Encoding.GetEncoding(1252)) : null;
        }

        // The exported list below its header, each line with its white space folded.
        private static string List(string output)
        {
            // "0010   TAGFAHRLICHT \r" becomes "0010 TAGFAHRLICHT": \s+ also swallows CR, and Trim
            // removes the remaining end space.
            var lines = output.Split('\n').Select(line => Regex.Replace(line, @"\s+", " ").Trim());
            // Drops everything up to and including the first line starting with "Output", so
            // asserts see only the list body.
            return string.Join("\n", lines.SkipWhile(line => !line.StartsWith("Output")).Skip(1));
        }

        [Fact]
        public void StartShowsWindowAndLoadsTranslations()
        {
            Assert.True(_form.Visible);
            Assert.Same(_form.listViewLog, Log.ListView);
            // The translations message is the first log entry, written while the form starts.
            Assert.Matches(@"^info: Successfully loaded \d+ translations from ""Translations.csv""\.$", NcsData.LogLines[0]);
        }

        [Fact]
        public void DatenPathFillsChassisListAndWrongPathLogsError()
        {
            ChooseModule();
            // README.TXT in DATEN is a file, not a chassis folder, so only E46 is listed, with
            // "06" from SWTFSW06.DAT.
            Assert.Equal(new[] { new ChassisListItem("E46", "06") }, _form.comboBoxChassis.Items.Cast<ChassisListItem>());

            // A keyword file's number may have three digits.
            Directory.CreateDirectory(Path.Combine(_data.Daten, "E90"));
            // A file holding only the schema record is enough for the chassis to be listed.
            File.WriteAllBytes(Path.Combine(_data.Daten, "E90", "SWTFSW194.DAT"), NcsData.Schema);
            _form.ReadNcsExpertPath();
            Assert.Contains(new ChassisListItem("E90", "194"), _form.comboBoxChassis.Items.Cast<ChassisListItem>());

            // A path that does not exist clears the list and logs the error instead of keeping
            // E46.
            _form.textBoxNcsExpertPath.Text = Path.Combine(_data.Root, "NONE");
            _form.ReadNcsExpertPath();
            Assert.Empty(_form.comboBoxChassis.Items);
            Assert.Equal("error: Please select a valid path to the NCS Expert DATEN folder.", NcsData.LogLines.Last());
        }

        [Fact]
        public void ChassisFillsModuleList()
        {
            ChooseModule();
            // Only FRM.C0A counts as a module; the SWT*.DAT keyword files are not listed.
            Assert.Equal(new[] { "FRM.C0A" }, _form.comboBoxModule.Items.Cast<string>());
            Assert.Equal("info: Successfully loaded 1 modules.", NcsData.LogLines.Last());
        }

        [Fact]
        public void TraceFileChoosesChassisAndModuleFromItsName()
        {
            _form.textBoxNcsExpertPath.Text = _data.Daten;
            _form.ReadNcsExpertPath();
            // A lower-case name with a date suffix still selects E46 and FRM.C0A.
            _form.textBoxTraceFile.Text = _data.Write("e46-frm.c0a-20101224.trc", NcsData.KeywordTrace);
            _form.ReadTraceFile(_form.textBoxTraceFile, false);
            Assert.Equal("E46", _form.comboBoxChassis.SelectedItem.ToString());
            Assert.Equal("FRM.C0A", _form.comboBoxModule.SelectedItem);

            _form.textBoxTraceFile2.Text = Path.Combine(_data.Root, "E46-FRM.C0A-MISSING.TRC");
            _form.ReadTraceFile(_form.textBoxTraceFile2, true);
            Assert.Equal("error: Please select a valid path to a trace file.", NcsData.LogLines.Last());
        }

        [Fact]
        public void ExportsFunctionKeywords()
        {
            ChooseModule();
            // With no hex codes or sorting set, keywords keep their file order: 0010, 0011, 0012.
            Assert.EndsWith("Chassis : E46\n\n\nFUNCTION KEYWORD\n\nTAGFAHRLICHT\nABBIEGELICHT\nSPIEGEL_ANKLAPPEN\n", List(Export(ListTypes.FunctionKeywords)));
            Assert.Equal("info: Successfully exported function keywords to \"FunctionKeywords.txt\".", NcsData.LogLines.Last());
        }

        [Fact]
        public void KeywordsShowHexCodesWithoutTranslationsAndAFailedWriteReturnsFalse()
        {
            var keywords = new KeywordsReaderWriter { ListType = ListTypes.FunctionKeywords, Translations = new Translations(), ExportHexCodes = true };
            Assert.True(keywords.Read(Path.Combine(_data.Chassis, "SWTFSW06.DAT")));
            var file = Path.Combine(_data.Root, "keywords.txt");
            Assert.True(keywords.Write(file));
            Assert.EndsWith("HEX CODE FUNCTION KEYWORD\n\n0010 TAGFAHRLICHT\n0011 ABBIEGELICHT\n0012 SPIEGEL_ANKLAPPEN\n", List(File.ReadAllText(file)));
            // The folder NONE is missing, and Write reports that with false instead of throwing.
            Assert.False(keywords.Write(Path.Combine(_data.Root, "NONE", "keywords.txt")));
        }

        [Fact]
        public void TranslationsReadUtf8TheLastLineAndNeedNoReset()
        {
            var reader = new TranslationListReader();
            // The last line has no line break and still counts; "für" shows the file is read as
            // UTF-8.
            Assert.True(reader.Read(_data.Write("Translations.csv", "AKTIV,aktiv für\nWERT_01,value 01")));
            Assert.Equal("aktiv für", reader.List["AKTIV"]);
            Assert.Equal("value 01", reader.List["WERT_01"]);
            reader.Reset();
            Assert.True(reader.IsReset);
        }

        [Fact]
        public void ExportsParameterKeywords()
        {
            ChooseModule();
            // The file holds 0101, 0100, 0102 in that order, and the export keeps that order.
            Assert.EndsWith("PARAMETER KEYWORD\n\nNICHT_AKTIV\nAKTIV\nWERT_01\n", List(Export(ListTypes.ParameterKeywords)));
        }

        [Fact]
        public void KeywordsSortByKeywordAndByHexCode()
        {
            ChooseModule();
            _form.checkBoxExportTranslations.Checked = true;
            _form.checkBoxExportHexCodes.Checked = true;
            _form.comboBoxSorting.SelectedItem = ExportSorting.Keyword;
            // Keyword sorting is alphabetical (AKTIV, NICHT_AKTIV, WERT_01); HexCode sorting below
            // orders 0010, 0011, 0012.
            Assert.EndsWith("\n0100 AKTIV active\n0101 NICHT_AKTIV not active\n0102 WERT_01 value 01\n", List(Export(ListTypes.ParameterKeywords)));
            _form.comboBoxSorting.SelectedItem = ExportSorting.HexCode;
            Assert.EndsWith("\n0010 TAGFAHRLICHT DAYTIME RUNNING LIGHTS\n0011 ABBIEGELICHT CORNERING LIGHTS\n0012 SPIEGEL_ANKLAPPEN FOLD MIRRORS WHEN LOCKING\n", List(Export(ListTypes.FunctionKeywords)));
        }

        [Fact]
        public void ExportsModuleFunctions()
        {
            ChooseModule();
            _form.checkBoxExportHexCodes.Checked = true;
            _form.checkBoxExportEcuData.Checked = true;
            // The value column is the parameter data shifted into the function's mask: 0x1001 has
            // mask 0C, so AKTIV's 03 becomes 0C; 0x3000's mask 80 turns 01 into 80.
            var list = List(Export(ListTypes.ModuleFunctions));
            Assert.Contains("\n0x00001000 LICHT\n-------------------------------\n0010 0x00001000 01 TAGFAHRLICHT\n0100 01 01 AKTIV\n0101 00 00 NICHT_AKTIV\n"
                + "0011 0x00001001 0C ABBIEGELICHT\n0100 03 0C AKTIV\n0101 00 00 NICHT_AKTIV\n0x00001002 F0\n00 00\n0010 0x00001003 02 TAGFAHRLICHT\n", list);
            Assert.Contains("\n\n0x00002000 SPIEGEL\n-------------------------------\n0012 0x00002000 FF SPIEGEL_ANKLAPPEN\n"
                + "0102 00,01,02,03,04,05,06,07,08,09,0A,0B,0C,0D,0E,0F 00,01,02,03,04,05,06,07,08,09,0A,0B,0C,0D,0E,0F WERT_01\n10,11,12,13 10,11,12,13\n0099 0x00003000 80 ?\n0199 01 80 ?\n", list);
            // FRM.C0A has five function records, but TAGFAHRLICHT at 0x1000 and 0x1003 is counted
            // once, giving 4; 0x1002 is the unoccupied block, and 0099 and 0199 are the unresolved
            // keywords.
            Assert.StartsWith("warning: Successfully loaded 2 groups, 4 functions with 1 multiword function, 1 property and 1 unoccupied block from \"FRM.C0A\" but with 1 unresolved function keyword and 1 unresolved parameter keyword.", NcsData.LogLines.Last(line => line.Contains("FRM.C0A")));
        }

        [Fact]
        public void ExportsTraceFunctionsOfKeywordTrace()
        {
            // In the keyword trace "*" marks the selected parameter and "#" marks the multiword
            // function's entries. UNBEKANNT and WERT_09 are absent from the keyword files and
            // appear as "?". SPIEGEL_ANKLAPPEN is not in the trace, so it is left out.
            ChooseTraces(NcsData.KeywordTrace, NcsData.NettodataTrace);
            var list = List(Export(ListTypes.TraceFunctions));
            Assert.Contains("(FSW/PSW)", list);
            Assert.Contains("\n# 0x00001000 01 TAGFAHRLICHT\n* 01 01 AKTIV\n00 00 NICHT_AKTIV\n0x00001001 0C ABBIEGELICHT\n03 0C AKTIV\n* 00 00 NICHT_AKTIV\n"
                + "# 0x00001003 02 TAGFAHRLICHT\n* 01 02 AKTIV\n00 00 NICHT_AKTIV\n? UNBEKANNT\n? * WERT_09\n", list);
            Assert.DoesNotContain("SPIEGEL", list);

            // The last line counts without a line break too.
            ChooseTraces("TAGFAHRLICHT\r\n\tAKTIV", NcsData.NettodataTrace);
            Assert.Contains("\n# 0x00001000 01 TAGFAHRLICHT\n* 01 01 AKTIV\n", List(Export(ListTypes.TraceFunctions)));
        }

        [Fact]
        public void ExportsTraceFunctionsOfNettodataTrace()
        {
            // The nettodata bytes 01,04,00,02 cover 0x1000 to 0x1003. At 0x1001, 04 under mask 0C
            // is neither AKTIV (0C) nor NICHT_AKTIV (00), so it shows as an extra "+" line with
            // value 01 (04 shifted right by 2).
            ChooseTraces(NcsData.NettodataTrace, NcsData.KeywordTrace);
            var list = List(Export(ListTypes.TraceFunctions));
            Assert.Contains("(Nettodata)", list);
            Assert.Contains("\n0x00001001 0C ABBIEGELICHT\n03 0C AKTIV\n00 00 NICHT_AKTIV\n+ * 01 04 <tatsächlich>\n", list);
            Assert.Contains("\n0x00002000 FF SPIEGEL_ANKLAPPEN\n* 00,01,02,03,04,05,06,07,08,09,0A,0B,0C,0D,0E,0F", list);
            Assert.Contains("\n0x00003000 80\n* 01 80\n", list);
        }

        [Fact]
        public void ExportsTraceFunctionsOfTraceFile2()
        {
            ChooseTraces(NcsData.KeywordTrace, NcsData.NettodataTrace);
            var list = List(Export(ListTypes.TraceFunctions2));
            // The second trace's header shows its full path and the format found in it.
            Assert.Contains("Trace file : \"" + _form.textBoxTraceFile2.Text + "\" (Nettodata)", list);
            Assert.Contains("+ * 01 04 <tatsächlich>", list);
        }

        [Fact]
        public void ExportsTraceDifferences()
        {
            // Only 0x1001 differs (NICHT_AKTIV against the custom 04); 0x1000 and 0x1003 are AKTIV
            // in both traces.
            ChooseTraces(NcsData.KeywordTrace, NcsData.NettodataTrace);
            var output = Export(ListTypes.TraceDifferences);
            Assert.Contains("Differences  : Yes", output);
            // Columns U, C, 1 and 2, each 4 wide: NICHT_AKTIV is selected in trace 1, the actual (custom) value in trace 2.
            Assert.Contains("\n                0x00001001   0C ", output);
            Assert.Matches(@"\n {8}\* {7}\s+00\s+00\s+NICHT_AKTIV", output);
            Assert.Matches(@"\n {4}\+ {7}\* +01 +04 +<tatsächlich>", output);
            Assert.DoesNotContain("0x00001000   01", output);
            Assert.Equal("info: Successfully exported trace differences to \"TraceDifferences.txt\".", NcsData.LogLines.Last());
        }

        [Fact]
        public void SameTraceTwiceHasNoDifferences()
        {
            ChooseTraces(NcsData.KeywordTrace, NcsData.KeywordTrace);
            Assert.Contains("Differences  : No", Export(ListTypes.TraceDifferences));
            // The message names the two traces by file name only.
            Assert.Contains("info: No differences found between \"E46-FRM.C0A-1.TRC\" and \"E46-FRM.C0A-2.TRC\".", NcsData.LogLines);
        }

        [Fact]
        public void TranslationsShowOnlyWhenOptionIsOn()
        {
            ChooseTraces(NcsData.KeywordTrace, NcsData.NettodataTrace);
            // Translations are off by default, so DAYTIME only appears after the checkbox is set.
            Assert.DoesNotContain("DAYTIME", Export(ListTypes.TraceFunctions));
            _form.checkBoxExportTranslations.Checked = true;
            var list = List(Export(ListTypes.TraceFunctions));
            Assert.Contains("\n# 0x00001000 01 TAGFAHRLICHT DAYTIME RUNNING LIGHTS\n* 01 01 AKTIV active\n", list);
        }

        [Fact]
        public void ReadErrorsStopTheExport()
        {
            ChooseModule();
            // Without the parameter keyword file the module read fails, so no file is written and
            // Export returns null.
            File.Delete(Path.Combine(_data.Chassis, "SWTPSW06.DAT"));
            Assert.Null(Export(ListTypes.ModuleFunctions));
            Assert.StartsWith("error: An error occurred while reading parameter keywords from \"SWTPSW06.DAT\": ", NcsData.LogLines.Last());

            // Index -1 clears the chassis, and the export is refused before any read.
            _form.comboBoxChassis.SelectedIndex = -1;
            Assert.Null(Export(ListTypes.FunctionKeywords));
            Assert.Equal("error: Please select a chassis.", NcsData.LogLines.Last());
        }

        [Fact]
        public void WrongTraceFormatsAreRejected()
        {
            // The traces are: a parameter line before any function, keyword and nettodata lines
            // mixed, a count of 0002 with one data byte, and AKTIV twice under one function.
            foreach (var trace in new[] { "\tAKTIV\nTAGFAHRLICHT\n", "TAGFAHRLICHT\n0x00001000,0001,01\n", "0x00001000,0002,01\n", "TAGFAHRLICHT\n\tAKTIV\n\tAKTIV\n" })
            {
                ChooseTraces(trace, trace);
                Assert.Null(Export(ListTypes.TraceFunctions));
                Assert.Matches("^error: An error occurred while reading trace functions from \"E46-FRM.C0A-1.TRC\": (Invalid file format|Duplicate parameter value \\(TAGFAHRLICHT, AKTIV\\))\\.$", NcsData.LogLines.Last());
            }
        }

        [Fact]
        public void NettodataTraceMustHoldEveryAddressOfAFunction()
        {
            // 0x2000 spans 20 addresses (0x2000 to 0x2013), but the trace gives only four bytes,
            // so the first missing address is 0x2004.
            ChooseTraces("0x00002000,0004,00,01,02,03\n", NcsData.KeywordTrace);
            Assert.Null(Export(ListTypes.TraceFunctions));
            Assert.StartsWith("error: An error occurred while reading trace functions from \"E46-FRM.C0A-1.TRC\": Address does not exist (0x00002004).", NcsData.LogLines.Last());
        }

        [Fact]
        public void DoubleClickOnExportLineOpensTheFile()
        {
            ChooseModule();
            Export(ListTypes.FunctionKeywords);
            // The export's log line is the last item, and it carries the exported file's path.
            var item = (LogListViewItem)_form.listViewLog.Items[_form.listViewLog.Items.Count - 1];
            Assert.Equal(Path.Combine(_data.Root, "FunctionKeywords.txt"), item.Path);

            // Mono here starts no document viewer, but it runs an executable file: the exported file is turned into one
            // that notes it was opened.
            var opened = Path.Combine(_data.Root, "opened");
            File.WriteAllText(item.Path, "#!/bin/sh\ntouch " + opened + "\n");
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("chmod", "+x FunctionKeywords.txt") { WorkingDirectory = _data.Root, UseShellExecute = false }).WaitForExit();
            _form.OpenLogFile(item);
            // Opening runs in another process, so this polls up to 100 times 100 ms, i.e. ten
            // seconds.
            for (var i = 0; i < 100 && !File.Exists(opened); i++) Thread.Sleep(100);
            Assert.True(File.Exists(opened));
        }
    }
}
