/*
 * Runs the two EDIABAS console programs end to end and checks what they print. Each test instance
 * gets its own temp root holding a C:/EDIABAS/Bin folder. A test writes an EDIABAS.INI and ECU
 * description text files into that tree, then calls Run. Run starts the program under mono with
 * the root as its working directory, waits for it to exit and returns its standard output with
 * line ends normalised. Dispose removes the whole tree.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

namespace Tests
{
    // Runs EnumJobs and WTest as the README does (mono, MONO_IOMAP=all) from a temp folder holding its own
    // stand-in EDIABAS tree "C:/EDIABAS/Bin" and "C:/EDIABAS/Ecu"; the programs change into C:\EDIABAS\Bin.
    public class EdiabasProgramsTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form (32 hex digits, no hyphens) gives each test instance its own
        /// folder, so one test's files never leak into the next.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "ediabas-" + Guid.NewGuid().ToString("N"));

        public EdiabasProgramsTests()
        {
            // Bin is created up front even though it stays empty in BothReportFailedInit, because
            // the programs change into it before reading any INI.
            Directory.CreateDirectory(Path.Combine(_root, "C:", "EDIABAS", "Bin"));
        }

        public void Dispose()
        {
            // The delete is recursive, so the INI and every Ecu file a test wrote go with the
            // root.
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// CreateDirectory is a no-op when the folder exists, so Ecu appears only once a test
        /// writes a description into it.
        /// </summary>
        private void Write(string folder, string name, string text)
        {
            var path = Path.Combine(_root, "C:", "EDIABAS", folder);
            Directory.CreateDirectory(path);
            File.WriteAllText(Path.Combine(path, name), text);
        }

        private void WriteIni()
        {
            // EcuPath "..\Ecu" is relative to Bin, so it points at C:/EDIABAS/Ecu, the folder
            // Write("Ecu", ...) fills.
            Write("Bin", "EDIABAS.INI", "[Configuration]\nEcuPath=..\\Ecu\n");
        }

        private string Run(string exe)
        {
            // The program is taken from the test assembly's output folder and quoted, so a path
            // with spaces reaches mono as one argument.
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\"")
            {
                WorkingDirectory = _root,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            // MONO_IOMAP=all makes mono accept backslash separators and case mismatches in paths
            // on a Unix file system.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["LANG"] = "C.UTF-8"; // EnumJobs prints Russian text
            using (var process = Process.Start(psi))
            {
                // Both streams are drained asynchronously before waiting; waiting first could
                // block the child once one pipe buffer fills.
                var output = process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEndAsync();
                Assert.True(process.WaitForExit(60000), exe + " did not end");
                // The stderr text goes into the failure message, so a crash shows its cause.
                Assert.True(process.ExitCode == 0, exe + " failed: " + error.Result);
                return output.Result.Replace("\r\n", "\n");
            }
        }

        // The coding jobs of each described ECU, the others reported as not loaded.
        [Fact]
        public void EnumJobsListsMatchingJobsPerEcu()
        {
            WriteIni();
            // cas.txt holds four sections, so the total is 4, but only c_fa_lesen and
            // CODIERDATEN_SCHREIBEN are listed; SZL's two sections match nothing, and FRM_70 has
            // no file at all.
            Write("Ecu", "cas.txt", "[IDENT]\nJOB_STATUS=OKAY\n[c_fa_lesen]\n[CODIERDATEN_SCHREIBEN]\n[STEUERN]\n");
            Write("Ecu", "SZL.txt", "[IDENT]\n[DIAGNOSE_ENDE]\n");
            var output = Run("EnumJobs.exe");
            Assert.Contains("### CAS (CAS)  всего job'ов: 4\n    c_fa_lesen\n    CODIERDATEN_SCHREIBEN\n\n", output);
            Assert.Contains("### SZL (SZL)  всего job'ов: 2\n    (нет job'ов с кодировкой по ключевым словам)\n", output);
            Assert.Contains("### FRM (FRM_70) -> SGBD не загрузился\n", output);
            Assert.DoesNotContain("IDENT", output);
            Assert.EndsWith("=== done ===\n", output);
        }

        // WTest prints FRM_70's info.
        [Fact]
        public void WTestPrintsFrmInfo()
        {
            WriteIni();
            // The [Info] keys ecu, REVISION and PACKAGE come out aligned as ECU, REVISION and
            // PACKAGE, with the key ecu in lower case.
            Write("Ecu", "FRM_70.txt", "[IDENT]\n[Info]\necu=FRM_70\nREVISION=2.105\nPACKAGE=1.52\n");
            var output = Run("WTest.exe");
            Assert.Contains("state=1 ", output);
            Assert.Contains("ECU      = FRM_70\nREVISION = 2.105\nPACKAGE  = 1.52\n", output);
        }

        // A job that fails (the description has no INFO) is reported with its error text.
        [Fact]
        public void WTestReportsJobError()
        {
            WriteIni();
            // With no [Info] section the info job fails; state 3 and the error line replace the
            // info block.
            Write("Ecu", "FRM_70.txt", "[IDENT]\nECU=FRM_70\n");
            var output = Run("WTest.exe");
            Assert.Contains("state=3 ", output);
            Assert.Matches("job error: .*info", output);
            Assert.DoesNotContain("ECU      =", output);
        }

        // Without EDIABAS.INI both programs report the failed init and stop.
        [Fact]
        public void BothReportFailedInit()
        {
            // No WriteIni here, so Bin has no EDIABAS.INI and init fails before any ECU is read.
            var enumjobs = Run("EnumJobs.exe");
            Assert.StartsWith("init fail ", enumjobs);
            Assert.DoesNotContain("=== done ===", enumjobs);
            Assert.Contains("INIT FAILED", Run("WTest.exe"));
        }
    }
}
