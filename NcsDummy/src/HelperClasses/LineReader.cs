using System.Collections.Generic;
using System.Text;

namespace NcsDummy.HelperClasses
{
    /// <summary>
    /// Splits a trace file into lines, one byte at a time. A keyword trace has function keywords at
    /// the line start, each followed by its parameter keywords indented with a tab; a nettodata
    /// trace has lines such as "0x00001000,0003,AA,BB,CC".
    /// </summary>
    public class LineReader
    {
        public enum Types { FunctionKeyword, ParameterKeyword, Nettodata }

        private readonly TabNewLineReader _tabnewlinereader = new TabNewLineReader();
        private readonly List<byte> _line = new List<byte>();

        /// <summary>
        /// The last whole line, without its line break.
        /// </summary>
        public string Buffer { get; private set; }

        public Types Type { get; private set; }

        /// <summary>
        /// True while a line has been begun and not yet ended by a line break.
        /// </summary>
        public bool Pending { get { return _line.Count > 0; } }

        /// <returns>True when the byte ends a line that is not blank.</returns>
        public bool Read(byte value)
        {
            if (_tabnewlinereader.Read(value) != TabNewLineReader.States.NewLine)
            {
                _line.Add(value);
                return false;
            }

            var line = Encoding.GetEncoding(437).GetString(_line.ToArray());
            _line.Clear();
            if (line.Trim().Length == 0) return false;

            Buffer = line;
            if (char.IsWhiteSpace(line[0])) Type = Types.ParameterKeyword;
            else if (line.Contains(",")) Type = Types.Nettodata;
            else Type = Types.FunctionKeyword;
            return true;
        }
    }
}
