using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Data;
using System.Text;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace NcsDummy.HelperClasses
{
    /// <summary>
    /// Parses module bytes with a small state machine: an element start mask, then its hexcode,
    /// then optional sub element start and value hexcodes, each resolved against ParameterNames or
    /// ParameterValues and their translations.
    /// </summary>
    public class ModuleParametersReaderWriter : ValueListReaderWriter
    {
        public HexMaskReader ElementStart { get; set; } // Declares the start sequence of a resolved list module element.
        public HexCodeReader ElementHexCode { get; set; } // Declares the reader responsible for the hexcode of a resolved list module element.
        public HexMaskReader SubElementStart { get; set; } // Declares the start sequence of a resolved list module element parameter.
        public HexCodeReader SubElementHexCode { get; set; } // Declares the reader responsible for the value of of a resolved list module element parameter.

        public bool HasDuplicatesDiscarded { get { return _hasduplicatesdiscarded; } }
        
        public List ParameterNames { get; set; }
        public List ParameterValues { get; set; }

        private bool _hasduplicatesdiscarded = false;


        // Enums

        private enum ReadStates // An enumeration to support switching between different read states.
        {
            None,
            Start,
            HexCode,
            End,
            SubStart,
            SubHexCode,
            SubEnd
        };



        // Methods

        public override void Reset()
        {
            _hasduplicatesdiscarded = false;

            base.Reset();

            
        }

        /// <summary>
        /// Returns null when no list has been read, so callers that read Count must run after
        /// ReadCharacters.
        /// </summary>
        public List<Hex> DuplicateParameterNames // Gets the module's duplicate hexcodes.
        {
            get
            {
                if (List != null)
                    return List.DuplicateHexCodes;

                return null;
            }
        }
        public Dictionary<Hex, List<Hex>> DuplicateParameterValues // Gets an dictionary containing the value hexcodes and their corresponding duplicates for each element in the list.
        {
            get
            {
                if (List != null)
                    return List.DuplicateValueHexCodes;
                
                return null;
            }
        }

        /// <summary>
        /// Always returns true; an empty or anomalous result is reported only through the log
        /// severity.
        /// </summary>
        protected override bool ReadCharacters(Stream stream) // Reads a module, identifies its readable bits and stores these.
        {
            int hexint;
            ReadStates readstate = ReadStates.None;

            Hex start = new Hex();
            Hex substart = new Hex();

            Hex hexcode = new Hex();
            Hex subhexcode = new Hex();

            _list = new ValueList();

            while ((hexint = stream.ReadByte()) > -1)
            {
                // While a hexcode reader is mid-capture, start masks are not fed, so hexcode bytes
                // that look like a start sequence cannot restart the element.
                switch (readstate) // When not reading hexcode parameters...
                {
                    case ReadStates.HexCode:
                    case ReadStates.SubHexCode:
                        // Do nothing...
                        break;
                    default:

                        // Check for matches with contained things...

                        HexMaskReader.States mask1 = ElementStart.Read(hexint); // Test this byte with the element start and store the return value.
                        if(mask1 == HexMaskReader.States.Match)
                        {
                            start = ElementStart.Hex;
                            readstate = ReadStates.Start;
                        }

                        // Sub element starts are only looked for once some element hexcode has
                        // been captured; before the first element, sub start bytes are ignored.
                        if (!hexcode.IsEmpty) // That means, if we've just been capturing a hexcode...!
                        {
                            HexMaskReader.States mask2 = SubElementStart.Read(hexint); // Test this byte with the sub element start.
                            if(mask2 == HexMaskReader.States.Match)
                            {
                                substart = SubElementStart.Hex;
                                readstate = ReadStates.SubStart;
                            }
                            
                        }
                    
                        break;
                }


                // The state set above is acted on for the same byte, so Start and SubStart consume
                // the matching byte without feeding it to a hexcode reader; capture begins on the
                // following byte.
                switch (readstate)
                {
                    case ReadStates.Start:
                        // The sub readers are reset too, so a partly matched sub start from the
                        // previous element cannot complete inside this one.
                        ElementHexCode.Reset(); // Reset element hexcode state.
                        SubElementStart.Reset(); // Reset sub hexcode state.
                        SubElementHexCode.Reset();

                        readstate = ReadStates.HexCode; // Change read state...
                        break;
                    case ReadStates.HexCode:

                        HexCodeReader.States hexcodereaderstate = ElementHexCode.Read(hexint);
                        switch (hexcodereaderstate) // Check the return of ElementHexCode.Read...
                        {
                            case HexCodeReader.States.Invalid: // That means, if ElementHexCode has invalidated itself...
                                readstate = ReadStates.None; // Reset the state.
                                break;
                            case HexCodeReader.States.Read: // That means, ElementHexCode has read itself...
                                hexcode = ElementHexCode.HexCode; // Store its value.
                                readstate = ReadStates.End; // Change state.
                                break;
                            // If its valid but reads nothing (yet), we just continue reading and see what happens.
                        }

                        if (readstate == ReadStates.End) goto case ReadStates.End;
                        break;
                    // End is handled on the byte that completed the hexcode, so a start on the
                    // next byte cannot overwrite it before the element is stored.
                    case ReadStates.End:
                        string description;
                        // Unknown hexcodes get the description "?", which WriteListLine later
                        // shows in the U column and which is also the key looked up in
                        // Translations.
                        if (!ParameterNames.Contains(hexcode))
                        {
                            description = "?";
                        }
                        else
                        {
                            ListElement le = this.ParameterNames[hexcode];
                            description = le.Description;
                        }
                        var translation = Translations[description, false];
                        this.List.Add(start, hexcode, description, translation);
                        ElementStart.Reset();
                        readstate = ReadStates.None;
                        break;
                    case ReadStates.SubStart:
                        SubElementHexCode.Reset();

                        // Outside debug mode a sub element is accepted only if its start equals
                        // the start of the first value already stored for this element, or if the
                        // element has no values yet, so the first value fixes the expected start.
                        if (Mode != ApplicationSettings.Modes.Debug) // When not reading in debug mode...
                        {
                            if (List.Contains(start, hexcode)) // When the current hexcode preceded by the current start is listed...
                            {
                                ValueListElement vle = List[start, hexcode];
                                if (vle.Values.Count > 0) // When the current hexcode has any preceding start sequence listed (which means, it has at least one sub element)...
                                {

                                    if (substart == vle.Values[0].Start) // When there is at least one sub element listed and it is preceded by the corrent start...
                                        readstate = ReadStates.SubHexCode; // This is it!
                                    else
                                        readstate = ReadStates.None; // Let's see the next one!									
                                }
                                else // The current hexcode has no preceding start sequence listed, which means, it has no sub element at all...
                                    readstate = ReadStates.SubHexCode; // This is it!
                            }
                            else // Let's see the next one!
                            {
                                readstate = ReadStates.None;
                            }
                        }
                        else // When reading in debug mode, just fetch anything!
                            readstate = ReadStates.SubHexCode;

                        break;
                    case ReadStates.SubHexCode:

                        HexCodeReader.States hexcodereaderstate2 = SubElementHexCode.Read(hexint);
                        switch (hexcodereaderstate2) // Check the return of SubHexCode.Read...
                        {
                            case HexCodeReader.States.Invalid: // That means, if SubHexCode has invalidated itself...
                                readstate = ReadStates.None; // Reset the state.
                                break;
                            case HexCodeReader.States.Read: // That means, SubHexCode has read itself...
                                subhexcode = SubElementHexCode.HexCode; // Store its value.
                                readstate = ReadStates.SubEnd; // Change state.
                                break;
                            // If its valid but reads nothing (yet), we just continue reading and see what happens.
                        }

                        if (readstate == ReadStates.SubEnd) goto case ReadStates.SubEnd;
                        break;
                    case ReadStates.SubEnd:

                        // Try to resolve H.
                        string subdescription;
                        if (!ParameterValues.Contains(subhexcode))
                        {
                            subdescription = "?";
                        }
                        else
                        {
                            ListElement le = ParameterValues[subhexcode];
                            subdescription = le.Description;
                        }
                        var subtranslation = Translations[subdescription, true];
                        this.List.AddValue(start, hexcode, substart, subhexcode, subdescription, subtranslation);

                        SubElementStart.Reset();
                        readstate = ReadStates.None;
                        break;
                }
            }
			
            // Duplicates are only pruned outside debug mode, so debug output keeps every entry
            // read.
            if (Mode != ApplicationSettings.Modes.Debug) // When not reading in debug mode...
                if (DuplicateParameterNames.Count > 0 || DuplicateParameterValues.Count > 0) // If duplicate hexcodes are present...
                    DiscardTrueDuplicatesFromList(); // Try to discard true duplicate entries from the list.

            LogSeverity severity = LogSeverity.Info;
			
            string message;
            if (this.List.Count == 0)
            {
                message = String.Format("No {0} found in \"{1}\"", ListName(0).ToLower(), GetFileNameWithoutPath(FileNameInput));
                severity = LogSeverity.Warning;
            }
            else
            {
                message = String.Format("Successfully loaded {0} {1} from \"{2}\"", List.Count, ListName(List.Count).ToLower(), GetFileNameWithoutPath(FileNameInput));
            }

            // Check for weird identifier changes;
            var invalidStart = false;
            foreach (ValueListElement vle in List)
            {
                for (int i = 0; i < vle.Values.Count - 1; i++)
                {
                    ListElement le = vle.Values[i];
                    if (le.Start != vle.Values[i + 1].Start)
                    {
                        invalidStart = true;
                        break;
                    }
                }
                if (invalidStart) break;
            }

            // Write result
            int countUnresolvedNames = UnresolvedParameterNames.Count;
            int countUnresolvedValues = UnresolvedParameterValues.Count;
            int countDuplicateNames = DuplicateParameterNames.Count;
            int countDuplicateValues = DuplicateParameterValues.Count;

            // Unresolved entries or mixed starts make the result an error, while duplicates alone
            // only raise it to a warning.
            if (countUnresolvedNames > 0 || countUnresolvedValues > 0 || countDuplicateNames > 0 || countDuplicateValues > 0 || invalidStart)
            {
                if (countUnresolvedNames > 0 || countUnresolvedValues > 0 || invalidStart)
                    severity = LogSeverity.Error;
                else
                    severity = LogSeverity.Warning;

                message += " but there were anomalies: ";
                Collection<String> anomalies = new Collection<String>();
                if (invalidStart)
                    anomalies.Add("suspicious identifier changes");
                if (countUnresolvedNames > 0)
                    anomalies.Add(String.Format("{0} unresolved {1}", countUnresolvedNames, ListName(countUnresolvedNames, ListTypes.ParameterNames).ToLower()));
                if (countUnresolvedValues > 0)
                {
                    // Unresolved and duplicate values are counted per value, not per element: two
                    // elements with 3 and 2 such values report 5.
                    int uvCount = 0;
                    foreach (KeyValuePair<Hex, List<Hex>> kvp in UnresolvedParameterValues)
                        uvCount += kvp.Value.Count;

                    anomalies.Add(String.Format("{0} unresolved {1}", uvCount, ListName(uvCount, ListTypes.ParameterValues).ToLower()));
                }
                if (countDuplicateNames > 0)
                    anomalies.Add(String.Format("{0} duplicate {1}", countDuplicateNames, ListName(countDuplicateNames, ListTypes.ParameterNames).ToLower()));
                if (countDuplicateValues > 0)
                {
                    int dvCount = 0;
                    foreach (KeyValuePair<Hex, List<Hex>> kvp in DuplicateParameterValues)
                        dvCount += kvp.Value.Count;

                    anomalies.Add(String.Format("{0} duplicate {1}", dvCount, ListName(dvCount, ListTypes.ParameterValues).ToLower()));
                }
                // Joins anomalies as "a", "a and b", or "a, b and c".
                for (int i = 0; i < anomalies.Count; i++)
                {
                    if (anomalies.Count > 1)
                    {
                        if (i == anomalies.Count - 1)
                            message += " and ";
                        else if (i > 0)
                            message += ", ";
                    }
                    message += anomalies[i];
                }
            }

            message += ".";

            Log.AppendLine(message, severity);
            return true;
        }

        /// <summary>
        /// A hexcode group is removed only when every adjacent pair in it has the same description
        /// and the same values in the same order; values duplicated within one element keep only
        /// their first occurrence.
        /// </summary>
        private void DiscardTrueDuplicatesFromList() // Discards true duplicate entries from the list.
        {
            Collection<Hex> trueduplicates = new Collection<Hex>();
            foreach (Hex hexcode in DuplicateParameterNames) // Check each hexcode duplicate in its own group against each other.
            {
                List<ValueListElement> dgroup = List.Where(vle => vle.HexCode == hexcode).ToList();
                bool istrueduplicate = true;
                for (int i = 0; i < dgroup.Count - 1; i++)
                {
                    if (!CompareValueListElementsForTrueDuplicates(dgroup[i], dgroup[i + 1]))
                    {
                        istrueduplicate = false;
                        break;
                    }
                }

                if (istrueduplicate)
                {
                    trueduplicates.Add((Hex)hexcode.Clone());
                }
            }

            foreach (KeyValuePair<Hex, List<Hex>> kvp in DuplicateParameterValues)
               
                foreach (ValueListElement vle in List.Where(vle => vle.HexCode == kvp.Key))
                    foreach (Hex valuehexcode in kvp.Value) // For each value that has duplicated hexcodes...
                    {
                        int count = vle.Values.CountElements(valuehexcode); // Store the amount of elements with this value.
                        int i = 0;
                        // Walks backwards so RemoveAt does not shift indices yet to be visited,
                        // and stops after count - 1 removals so the earliest occurrence stays:
                        // with 3 copies, the last 2 go.
                        for (int x = vle.Values.Count - 1; x >= 0 && i < count - 1; x--)
                        {
                            ListElement le = vle.Values[x];
                            if (le.HexCode == valuehexcode)
                            {
                                vle.Values.RemoveAt(x);
                                _hasduplicatesdiscarded = true;
                                i++;

                                // Refreshed after each removal so DuplicateParameterValues
                                // reflects the list as it shrinks.
                                List.RefetchDuplicateValueHexCodes();
                            }
                        }

                    }

            if (trueduplicates.Count > 0)
            {
                for (int i = List.Count - 1; i >= 0; i--)
                {
                    ValueListElement vle = List[i];
                    // The second check stops removal once a refetch shows the hexcode is no longer
                    // duplicated, so exactly one element of each true duplicate group survives.
                    if (trueduplicates.Contains(vle.HexCode) && DuplicateParameterNames.Contains(vle.HexCode))
                    {
                        List.RemoveAt(i);
                        _hasduplicatesdiscarded = true;

                        List.RefetchDuplicateHexCodes();
                    }
                }                
            }
        }

        private bool CompareValueListElementsForTrueDuplicates(ValueListElement vle1, ValueListElement vle2)
        {
            if (vle1.Description == vle2.Description && vle1.Values != null && vle2.Values != null && vle1.Values.Count == vle2.Values.Count)
            {
                for (int i = 0; i < vle1.Values.Count; i++)
                {
                    ListElement le1 = vle1.Values[i];
                    if (le1.HexCode == vle2.Values[i].HexCode)
                    {
                        ListElement le2 = vle1.Values[i];
                        if (le1.Description == vle2.Values[i].Description)
                        {
                            continue;
                        }
                    }

                    return false;
                }

                return true;
            }
            return false;
        }
        /// <summary>
        /// Writes two header lines, one for element rows and one for indented value rows, before
        /// the rows themselves.
        /// </summary>
        protected override void WriteList(StringBuilder stringbuilder)
        {
            WriteListLine(stringbuilder, "IDENTIFIER", "HEXCODE", "U", "D", "PARAMETER NAME", "PARAMETER NAME TRANSLATION");
            WriteListLine(stringbuilder, "IDENTIFIER", "HEXCODE", String.Empty, String.Empty, "PARAMETER VALUE", "PARAMETER VALUE TRANSLATION", true);

            stringbuilder.AppendLine();

            base.WriteList(stringbuilder);			
        }


        protected override void WriteListLine(StringBuilder stringbuilder, ValueListElement vle)
        {
            string duplicate = String.Empty;
            if (DuplicateParameterNames.Contains(vle.HexCode))
                duplicate = "#";

            WriteListLine(stringbuilder, vle.Start.ToString(), vle.HexCode.ToString(), vle.Description == "?" ? "?" : String.Empty, duplicate, vle.Description, vle.Translation, false);
        }

        protected override void WriteListLine(StringBuilder stringbuilder, ValueListElement vle, ListElement le)
        {
            string duplicate = String.Empty;
            if (DuplicateParameterValues.ContainsKey(vle.HexCode) && DuplicateParameterValues[vle.HexCode].Contains(le.HexCode))
                duplicate = "#";

            WriteListLine(stringbuilder, le.Start.ToString(), le.HexCode.ToString(), le.Description == "?" ? "?" : String.Empty, duplicate, le.Description, le.Translation, true);
        }

        protected void WriteListLine(StringBuilder stringbuilder, string start, string hexcode, string unresolved, string duplicate, string description, string translation) // Appends a preformatted list line to the specified StringBuilder.
        {
            WriteListLine(stringbuilder, start, hexcode, unresolved, duplicate, description, translation, false);
        }

        protected void WriteListLine(StringBuilder stringbuilder, string start, string hexcode, string unresolved, string duplicate, string description, string translation, bool sub) // Appends a preformatted list line to the specified StringBuilder.
        {
            if (ColumnWidthUnresolved > 0)
                stringbuilder.Append(String.Format("{0,-" + ColumnWidthUnresolved + "}", unresolved));
            if (ColumnWidthDuplicates > 0)
                stringbuilder.Append(String.Format("{0,-" + ColumnWidthDuplicates + "}", duplicate));
            
            WriteListLine(stringbuilder, start, hexcode, description, translation, sub);
        }

        /// <summary>
        /// The D column only appears when there are duplicates: width is 1 + 3 = 4, otherwise 0.
        /// </summary>
        protected virtual int ColumnWidthDuplicates
        {
            get
            {
                if (DuplicateParameterNames.Count > 0 || DuplicateParameterValues.Count > 0)
                    return ("D".Length > "#".Length ? "D".Length : "#".Length) + 3;

                return 0;
            }
        }

        /// <summary>
        /// Wide enough for the element hexcode or the sub hexcode shown as "xx " groups (n bytes
        /// take n * 3 - 1 characters) plus the 4-space sub indent, then 3 spaces of padding; for 2
        /// bytes that is max(7, 5, 11, 9) + 3 = 14.
        /// </summary>
        protected override int ColumnWidthHexCode
        {
            get
            {
                if (Mode != ApplicationSettings.Modes.Raw) // When not reading in raw mode...
                    return Max(
                        "HEXCODE".Length,
                        ElementHexCode.HexCode.Length * 3 - 1,
                        ("HEXCODE").Length + 4,
                        (SubElementHexCode.HexCode.Length * 3 - 1 + 4)
                    ) + 3;

                return 0;
            }
        }

        /// <summary>
        /// The identifier column is only written in debug mode; elsewhere its width is 0 and it is
        /// left out.
        /// </summary>
        protected override int ColumnWidthStart
        {
            get
            {
                if (Mode == ApplicationSettings.Modes.Debug)
                    return Max(
                        "IDENTIFIER".Length,
                        (List.MaxLengthStart * 3 - 1),
                        ("IDENTIFIER".Length + 4),
                        (SubElementStart.MaxLength * 3 - 1 + 4)
                    ) + 3;

                return 0;
            }
        }
    }
}
