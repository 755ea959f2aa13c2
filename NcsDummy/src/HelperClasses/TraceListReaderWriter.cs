/*
 * Reads a text trace into a list of parameter names, each with its values, and exports a
 * comparison of two traces. ReadCharacters walks the file byte by byte: TabNewLineReader spots
 * line ends and tabs while DescriptionReader gathers the text, and a line holding a tab is stored
 * as a value of the last name line. Write takes the second trace, keeps a clone in List2 and its
 * path in FileNameInput2, then calls the inherited Write with the export path. WriteList emits
 * only the names that differ between the traces or belong to just one of them, marking in two
 * columns which trace has each line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace NcsDummy.HelperClasses
{
    public class TraceListReaderWriter : ReaderWriterBase
    {
        private ValueTraceList _list;
        public ValueTraceList List { get { return _list; } }

        /// <summary>
        /// True until a read creates the list, and true again after Reset drops it.
        /// </summary>
        public override bool IsReset { get { return List == null; }  }


        private enum ReadStates
        {
            ParameterName,
            ParameterValue
        };


        public override void Reset()
        {
            _list = null;
        }

        protected override bool ReadCharacters(Stream stream) // Reads a trace and its subsequent lines and returns success.
        {
            int hexint;

            // Starts empty, so a value line that comes before any name line is stored under an
            // empty name.
            string parametername = String.Empty;
            ReadStates readstate = ReadStates.ParameterName;

            TabNewLineReader tnlr = new TabNewLineReader();
            DescriptionReader sr = new DescriptionReader();

            _list = new ValueTraceList();

            while ((hexint = stream.ReadByte()) > -1 || !sr.IsReset) // While there's something to read or a last line to store...
            {
                if (hexint == -1) hexint = 0xa; // the end of the stream ends the last line as a line break does
                TabNewLineReader.States tabnewlinereaderstate = tnlr.Read(hexint);
                switch (tabnewlinereaderstate) // Check what TabNewLine.Read returned...
                {
                    case TabNewLineReader.States.NewLine: // A new line was returned...                          
                        if (!sr.IsReset) // When there's something to store in the list...
                        {
                            // The call depends on whether a tab was seen since the last line
                            // break: with no tab the text becomes a new name and the current one,
                            // otherwise it is added as a value of that current name, so a line N
                            // followed by a tab-indented line adds N and then one value under N.
                            switch (readstate)
                            {
                                case ReadStates.ParameterName:
                                    parametername = sr.Description;
                                    List.Add(parametername, Translations[parametername, false]);
                                    break;
                                case ReadStates.ParameterValue:
                                    List.AddValue(parametername, sr.Description, Translations[sr.Description, true]);
                                    break;
                            }
                        }

                        // This runs on every line break, even on an empty line, and readstate
                        // returns to names, so a tab only affects the line it is on.
                        sr.Reset(); // Reset StringReader state.
                        readstate = ReadStates.ParameterName; // Reset.
                        break;
                    case TabNewLineReader.States.Tab: // A tab was returned...
                        readstate = ReadStates.ParameterValue; // Change read state...
                        break;
                }

                // Runs after the flush above, so a line-break byte reaches the freshly reset
                // reader.
                sr.Read(hexint); // Read string.
            }

            if (List.Count > 0) // When something was read, notify success!
                Log.AppendLine(String.Format("Successfully loaded {0} {1} from \"{2}\".", List.Count, ListName(List.Count).ToLower(), GetFileNameWithoutPath(FileNameInput)), LogSeverity.Info);
            else
                Log.AppendLine(String.Format("No {0} found in \"{1}\".", ListName(0).ToLower(), GetFileNameWithoutPath(FileNameInput)), LogSeverity.Warning);

            // Returns true even when nothing was found; an empty list only turns the log entry
            // into a Warning.
            return true;
        }

        protected string FileNameInput2 { get; set; }
        protected ValueTraceList List2 { get; set; }

        /// <summary>
        /// List must already hold the first trace from a read; List2 is a clone, so the removals
        /// WriteList makes go through List2 and not through traces2 directly.
        /// </summary>
        public bool Write(ValueTraceList traces2, string TraceFile2Path, string exportfilepath)
        {
            List2 = traces2.Clone() as ValueTraceList;
            FileNameInput2 = TraceFile2Path;
            return Write(exportfilepath);
        }

        protected override void WriteList(StringBuilder stringbuilder) // Sorts and appends the list's elements to the specified StringBuilder.
        {
            WriteListLine(stringbuilder, "1", "2", "PARAMETER NAME", "PARAMETER NAME TRANSLATION");
            WriteListLine(stringbuilder, String.Empty, String.Empty, "PARAMETER VALUE", "PARAMETER VALUE TRANSLATION", true);

            stringbuilder.AppendLine();

            // goal: Let the full list contain the elements that differ between both traces or are in just one trace or the other.
            ValueTraceList fulllist = new ValueTraceList();

            // Each name of the first trace is matched by description in the second; a matched name
            // is then removed from List2 whether or not it differs, which leaves only the
            // second-only names for the loop further down.
            foreach (ValueTraceListElement vtle in List) // Look in the full trace..
            {
                if (List2.Contains(vtle.Description)) // If this one is in trace 2 too...
                {
                    ValueTraceListElement vtle2 = List2[vtle.Description]; // Fetch the other one.

                    bool different = false;
                    // Values count as equal when the counts match and every value description of
                    // the first is found in the second; equal names are left out of the export
                    // entirely.
                    if (vtle.Values.Count != vtle2.Values.Count)
                        different = true;

                    if (!different)
                        foreach (TraceListElement tle in vtle.Values) // For each value of the first one...
                            if (!vtle2.Values.Contains(tle.Description)) // If they don't contain the identical description...
                            {
                                different = true;
                                break;
                            }

                    if (different) // When the values differ...
                    {
                        // Both Selected flags are true because the name is in both traces.
                        ValueTraceListElement fulllistelement = new ValueTraceListElement(vtle.Description, vtle.Translation, true, true);
                        // Example: values A and B in trace 1 and B and C in trace 2 give A marked
                        // for trace 1, B for both and C for trace 2, because B is removed from
                        // vtle2 before the leftovers are added.
                        foreach (TraceListElement tle in vtle.Values) // Search for unchanged ones.
                        {
                            bool Selected2 = false;
                            if (vtle2.Values.Contains(tle.Description)) // Fetch the second one...
                            {
                                TraceListElement tle2 = vtle2.Values[tle.Description];
                                Selected2 = true;
                                vtle2.Values.Remove(tle2); // And remove it...
                            }

                            fulllistelement.Values.Add(new TraceListElement(tle.Description, tle.Translation, true, Selected2));
                        }
                        foreach (TraceListElement tle2 in vtle2.Values) // Everything that remains is added now.
                        {
                            fulllistelement.Values.Add(new TraceListElement(tle2.Description, tle2.Translation, false, true));
                        }

                        fulllist.Add(fulllistelement);
                    }

                    List2.Remove(vtle2);
                }
                else // It's not in trace 2, so add it as is.
                {
                    // Present only in the first trace, so the name and all its values are marked
                    // for trace 1 alone.
                    ValueTraceListElement fulllistelement = new ValueTraceListElement(vtle.Description, vtle.Translation, true, false);
                    foreach (TraceListElement tle in vtle.Values)
                        fulllistelement.Values.Add(new TraceListElement(tle.Description, tle.Translation, true, false));

                    fulllist.Add(fulllistelement);
                }
            }
            // Whatever is still in List2 exists only in the second trace and is marked for trace 2
            // alone.
            foreach (ValueTraceListElement vtle in List2) // Everything that remains is added now.
            {
                ValueTraceListElement fulllistelement = new ValueTraceListElement(vtle.Description, vtle.Translation, false, true);
                foreach (TraceListElement tle in vtle.Values)
                    fulllistelement.Values.Add(new TraceListElement(tle.Description, tle.Translation, false, true));

                fulllist.Add(fulllistelement);
            }

            // With None the order is the first trace's order followed by the second-only names;
            // with Description the names, and the values under each, are sorted by description
            // text.
            switch (SortMode)
            {
                case ExportSorting.None:
                
                    foreach (ValueTraceListElement vtle in fulllist)
                    {
                        WriteListLine(stringbuilder, vtle.Selected ? "*" : String.Empty, vtle.Selected2 ? "*" : String.Empty, vtle.Description, vtle.Translation);

                        foreach (TraceListElement tle in vtle.Values)
                        {
                            WriteListLine(stringbuilder, tle.Selected ? "*" : String.Empty, tle.Selected2 ? "*" : String.Empty, tle.Description, tle.Translation, true);
                        }
                    }
                    break;

                case ExportSorting.Description:
                    foreach (ValueTraceListElement vtle in fulllist.OrderBy(le => le.Description))
                    {
                        WriteListLine(stringbuilder, vtle.Selected ? "*" : String.Empty, vtle.Selected2 ? "*" : String.Empty, vtle.Description, vtle.Translation);

                        foreach (TraceListElement tle in vtle.Values.OrderBy(le => le.Description))
                        {
                            WriteListLine(stringbuilder, tle.Selected ? "*" : String.Empty, tle.Selected2 ? "*" : String.Empty, tle.Description, tle.Translation, true);
                        }
                    }
                    break;
            }
            // Clears the second trace after writing, so a further export needs Write to be called
            // with a second trace again.
            List2 = null;
        }

        protected override void WriteSettings(StringBuilder stringbuilder)
        {
            base.WriteSettings(stringbuilder);

            // Both labels are padded to 12 characters so the colons line up.
            stringbuilder.AppendLine(String.Format("{0,-" + 12 + "} : \"{1}\"", "Trace file 1", FileNameInput));
            stringbuilder.AppendLine(String.Format("{0,-" + 12 + "} : \"{1}\"", "Trace file 2", FileNameInput2));
        }

        protected virtual void WriteListLine(StringBuilder stringbuilder, string trace, string trace2, string description, string translation)
        {
            WriteListLine(stringbuilder, trace, trace2, description, translation, false);
        }

        /// <summary>
        /// Writes the two marker columns, indents values by four spaces and pads the description to
        /// ColumnWidthDescription; the translation follows only when that width is above zero, and
        /// with width zero the description is written unpadded.
        /// </summary>
        protected virtual void WriteListLine(StringBuilder stringbuilder, string trace, string trace2, string description, string translation, bool sub)
        {
            if (ColumnWidthTrace > 0)
            {
                stringbuilder.Append(String.Format("{0,-" + ColumnWidthTrace + "}", trace));
                stringbuilder.Append(String.Format("{0,-" + ColumnWidthTrace + "}", trace2));
            }
            if (sub)
                stringbuilder.Append(String.Empty.PadRight(4));

            stringbuilder.Append(String.Format("{0,-" + ColumnWidthDescription + "}", description));
            if (ColumnWidthDescription > 0)
                stringbuilder.Append(translation);

            stringbuilder.AppendLine();
        }

        /// <summary>
        /// Fixed at four, wide enough for a "*" mark or the "1" and "2" headings plus spacing.
        /// </summary>
        protected virtual int ColumnWidthTrace { get { return 4; } }
        protected virtual int ColumnWidthDescription
        {
            get
            {
                // Reads both List and List2, so it relies on Write having set List2. The width is
                // the larger of the heading length (14 for names, 15 for values, chosen by
                // ListType) and the longest description in either trace, plus 3; e.g. a longest
                // description of 20 gives 23, and one of 10 with names gives 17.
                if (List != null && List.MaxLengthTranslation > 0)
                    return ((ListType == ListTypes.ParameterNames ? "PARAMETER NAME" : "PARAMETER VALUE").Length > Math.Max(this.List.MaxLengthDescription, this.List2.MaxLengthDescription) ? ListType == ListTypes.ParameterNames ? "PARAMETER NAME".Length : "PARAMETER VALUE".Length : Math.Max(this.List.MaxLengthDescription, this.List2.MaxLengthDescription)) + 3;

                return 0;
            }
        }
    }
}
