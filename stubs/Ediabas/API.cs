// Stand-in for the EDIABAS runtime API: no car and no interface device here; jobs answer from text ECU descriptions.
using System;
using System.Collections.Generic;
using System.IO;

namespace Ediabas
{
    /// <summary>
    /// The members that EnumJobs and WTest call. apiInitExt reads EDIABAS.INI from the current folder; its EcuPath
    /// (relative to that folder) holds one text file per SGBD, "&lt;SGBD&gt;.txt": "[JOB]" section headers, each followed
    /// by "RESULT=value" lines that form the job's one result set. Jobs run at once, so apiState never shows busy (0).
    /// </summary>
    public static class API
    {
        #region " Fields "
        private const int ErrorNone = 0;
        private const int ErrorIniMissing = 1;
        private const int ErrorNotInitialised = 2;
        private const int ErrorSgbdMissing = 3;
        private const int ErrorJobMissing = 4;

        private const int StateReady = 1;
        private const int StateError = 3;

        private static string _ecupath;
        private static List<Dictionary<string, string>> _resultsets = new List<Dictionary<string, string>>();
        private static int _state = StateReady;
        private static int _errorcode;
        private static string _errortext = "";
        #endregion

        #region " Methods "
        /// <summary>
        /// In this stub the device, connection, application and reserved arguments are ignored and
        /// only EcuPath is taken from the ini, unlike EDIABAS, which uses the device and connection
        /// to choose the interface.
        /// </summary>
        public static bool apiInitExt(string device, string deviceconnection, string application, string reserved)
        {
            _ecupath = null;
            _resultsets.Clear();
            var inifolder = Directory.GetCurrentDirectory();
            var inifile = Path.Combine(inifolder, "EDIABAS.INI");
            if (!File.Exists(inifile))
            {
                return Fail(ErrorIniMissing, "EDIABAS.INI not found in " + inifolder);
            }
            var ecupath = ".";
            foreach (var line in File.ReadAllLines(inifile))
            {
                var pair = line.Split(new[] { '=' }, 2);
                if (pair.Length == 2 && pair[0].Trim().Equals("EcuPath", StringComparison.OrdinalIgnoreCase))
                {
                    ecupath = pair[1].Trim();
                }
            }
            // The ini is written with backslashes; they are turned into this system's separator.
            _ecupath = Path.GetFullPath(Path.Combine(inifolder, ecupath.Replace('\\', Path.DirectorySeparatorChar)));
            return Succeed();
        }

        public static void apiJob(string ecu, string job, string parameters, string results)
        {
            _resultsets.Clear();
            if (_ecupath == null)
            {
                Fail(ErrorNotInitialised, "not initialised");
                return;
            }
            var jobs = ReadDescription(ecu);
            if (jobs == null)
            {
                Fail(ErrorSgbdMissing, "ECU description not found: " + ecu);
                return;
            }
            if (job.Equals("_JOBS", StringComparison.OrdinalIgnoreCase))
            {
                foreach (var pair in jobs)
                {
                    _resultsets.Add(new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { "JOBNAME", pair.Key } });
                }
                Succeed();
                return;
            }
            foreach (var pair in jobs)
            {
                if (pair.Key.Equals(job, StringComparison.OrdinalIgnoreCase))
                {
                    _resultsets.Add(pair.Value);
                    Succeed();
                    return;
                }
            }
            Fail(ErrorJobMissing, "job not found: " + ecu + "." + job);
        }

        public static int apiState()
        {
            return _state;
        }

        public static bool apiResultSets(out ushort sets)
        {
            sets = (ushort)_resultsets.Count;
            return _state == StateReady;
        }

        /// <summary>
        /// In this stub the format argument is ignored and the stored text is returned as is,
        /// unlike EDIABAS, which formats the result with it.
        /// </summary>
        public static bool apiResultText(out string value, string result, ushort set, string format)
        {
            value = null;
            // Result sets are numbered from 1.
            return set >= 1 && set <= _resultsets.Count && _resultsets[set - 1].TryGetValue(result, out value);
        }

        public static int apiErrorCode()
        {
            return _errorcode;
        }

        public static string apiErrorText()
        {
            return _errortext;
        }

        public static void apiEnd()
        {
            _ecupath = null;
            _resultsets.Clear();
        }

        /// <summary>The jobs of the SGBD's description in file order, or null when there is no description.</summary>
        private static List<KeyValuePair<string, Dictionary<string, string>>> ReadDescription(string ecu)
        {
            if (!Directory.Exists(_ecupath))
            {
                return null;
            }
            foreach (var file in Directory.GetFiles(_ecupath, "*.txt"))
            {
                if (!Path.GetFileNameWithoutExtension(file).Equals(ecu, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                var jobs = new List<KeyValuePair<string, Dictionary<string, string>>>();
                foreach (var rawline in File.ReadAllLines(file))
                {
                    var line = rawline.Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        var job = new KeyValuePair<string, Dictionary<string, string>>(
                            line.Substring(1, line.Length - 2).Trim(), new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));
                        jobs.Add(job);
                        continue;
                    }
                    var pair = line.Split(new[] { '=' }, 2);
                    if (jobs.Count > 0 && pair.Length == 2)
                    {
                        jobs[jobs.Count - 1].Value[pair[0].Trim()] = pair[1].Trim();
                    }
                }
                return jobs;
            }
            return null;
        }

        private static bool Succeed()
        {
            _state = StateReady;
            _errorcode = ErrorNone;
            _errortext = "";
            return true;
        }

        private static bool Fail(int errorcode, string errortext)
        {
            _state = StateError;
            _errorcode = errorcode;
            _errortext = errortext;
            return false;
        }
        #endregion
    }
}
