using System.IO;
using System.Text.RegularExpressions;

namespace NcsDummy.HelperClasses
{
    /// <summary>
    /// Reads the path to a trace file and the chassis and module from its name.
    /// </summary>
    public class TraceFilePathReader
    {
        /// <summary>
        /// Both stay null until a file name matches, and keep the last match across later reads.
        /// </summary>
        private string _chassis = null;
        private string _module = null;

        /// <summary>
        /// The chassis to which the module belongs.
        /// </summary>
        public string Chassis { get { return _chassis; } }

        /// <summary>
        /// The module that committed plausibility.
        /// </summary>
        public string Module { get { return _module; } }

        public bool TraceFile2 { get; set; }

        public string Read(string tracefilepath)
        {
            // An empty or missing path logs an error and returns null instead of the path.
            if (!string.IsNullOrEmpty(tracefilepath) && File.Exists(tracefilepath))
            {
                Log.AppendLine($"Selected path to trace file{(TraceFile2 ? " 2" : string.Empty)} \"{tracefilepath}\".", LogSeverity.Info);

                // attach the chassis and module from the TRC file name (enables the dropping of the TRC/MAN onto this program)
                var regex = new Regex(@"(?<chassis>[0-9A-Z]+)-(?<module>.*\.C[0-9A-F][0-9A-F])-.+\.(TRC|MAN)");
                // Upper-casing lets the pattern match lower-case names; e.g. "e46-ab.c0a-x.trc"
                // gives chassis "E46" and module "AB.C0A".
                var match = regex.Match(Path.GetFileName(tracefilepath).ToUpper());
                // A path that exists but does not match is still returned, leaving chassis and
                // module unchanged.
                if (match.Success)
                {
                    _chassis = match.Groups["chassis"].Value;
                    _module = match.Groups["module"].Value;
                }
                return tracefilepath;
            }
            else
            {
                Log.AppendLine("Please select a valid path to a trace file.", LogSeverity.Error);
                return null;
            }
        }
    }
}
