/*
 * Reads a byte stream into a List by running each byte through a state machine, and writes that
 * List back out as a fixed-width text table. While reading, bytes go to the ElementStart mask
 * reader until it matches. Following bytes then go to ElementHexCode until a code is complete, and
 * then to a DescriptionReader until ElementEnd matches, when the element and its translation are
 * added. The three reader properties must be set before a read. The _list field is shared: a read
 * replaces it, writing and the column widths read it, and Reset clears it.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace NcsDummy.HelperClasses
{
    public class ListReaderWriter : ReaderWriterBase
    {
        /// <summary>
        /// Start lasts one byte and only resets the element readers. End is entered from
        /// Description on the same byte.
        /// </summary>
        private enum ReadStates { None, Start, HexCode, Description, End };

        /*this variable is set during the reading operation and is the resulting object when reading a stream
         * it also provides the object for writing to a file
         */
        private List _list;
        public List List
        { get { return _list; } }

        /// <summary>
        /// Start mask for entire hex string.
        /// </summary>
        public HexMaskReader ElementStart
        { get; set; }

        public HexCodeReader ElementHexCode
        { get; set; }

        /// <summary>
        /// End mask for entire hex string.
        /// </summary>
        public HexMaskReader ElementEnd
        { get; set; }

        #region Functions
        public override bool IsReset
        {
            get { return (List == null); }
        }

        public override void Reset()
        {
            _list = null;
        }

        protected override bool ReadCharacters(Stream stream)
        {
            int readchar;
            Hex start = new Hex();
            Hex hexcode = new Hex();
            string description = string.Empty;
            Hex end = new Hex();

            ReadStates readstate = ReadStates.None;
            DescriptionReader descriptionreader = new DescriptionReader();

            // Each read starts a fresh list and replaces any earlier result.
            _list = new List();
            //Read the file until the end of the stream is reached
            while ((readchar = stream.ReadByte()) > -1)
            {
                // The start mask sees every byte except those of a hex code. A new start match
                // while a description is being read therefore drops that element and begins a new
                // one.
                if (readstate != ReadStates.HexCode)
                {
                    HexMaskReader.States hexcodestate = ElementStart.Read(readchar);
                    if (hexcodestate == HexMaskReader.States.Match)
                    {
                        start = ElementStart.Hex;

                        //start hexcode reading if hexcode match is found
                        readstate = ReadStates.Start;
                    }
                }
                        
                switch (readstate)
                {
                    // The byte that completed the start match is used up here and never reaches
                    // the hex code reader, so the code begins with the next byte.
                    case ReadStates.Start:
                        ElementHexCode.Reset();
                        descriptionreader.Reset();
                        ElementEnd.Reset();

                        readstate = ReadStates.HexCode;
                        break;
                    case ReadStates.HexCode:
                        switch (ElementHexCode.Read(readchar))
                        {
                            // An invalid code drops the element; the next one needs a fresh start
                            // match.
                            case HexCodeReader.States.Invalid:
                                readstate = ReadStates.None;
                                break;
                            case HexCodeReader.States.Read:
                                hexcode = ElementHexCode.HexCode;

                                readstate = ReadStates.Description;
                                break;
                            case HexCodeReader.States.Reading:
                            default:
                                break;
                        }
                        break;
                    case ReadStates.Description:
                        //When the ENDMASK has been reached various criteria must be met to complete the read
                        HexMaskReader.States hexmaskstate = ElementEnd.Read(readchar);
                        if (hexmaskstate == HexMaskReader.States.Match)
                        { 
                            // An end match with nothing collected, while the description reader is
                            // still reset, yields no element.
                            if (!descriptionreader.IsReset)
                            {
                                end = ElementEnd.Hex;
                                description = descriptionreader.Description;
                                // The end mask bytes before its last one went to the description
                                // reader while the mask was still incomplete, so end.Length - 1
                                // characters are cut off. A two-byte end mask cuts one character;
                                // a one-byte mask cuts none.
                                description = description.Substring(0, description.Length - (end.Length - 1));

                                readstate = ReadStates.End;
                                goto case ReadStates.End;
                            }
                            else
                            { readstate = ReadStates.None; }
                        }
                        else //hexmaskstate != HexMaskReader.States.Match
                        {                            
                            DescriptionReader.States descriptioreaderstate = descriptionreader.Read(readchar);
                            if (descriptioreaderstate == DescriptionReader.States.Invalid)                            
                            { readstate = ReadStates.None; }
                            //there's no else because they are either building or complete already
                        }
                        break;
                    case ReadStates.End:
                        // The element is added on the byte that completes the end match, so a
                        // start match on the next byte or the end of the stream cannot lose it.
                        if (description != string.Empty)
                        {
                            // An element whose trimmed description is empty is not stored. The
                            // second indexer argument is false only for parameter-name lists.
                            List.Add(start, hexcode, description, Translations[description, ListType != ImportListType.ParameterName]);
                            
                            // Drops any partial start match built up from description bytes, so
                            // the next element needs the whole start mask again.
                            ElementStart.Reset();
                        }

                        readstate = ReadStates.None;
                        break;
                    default:
                        break;
                }                
            }

            if (List.Count > 0)
            { Log.AppendLine(string.Format("Successfully loaded {0} {1} from \"{2}\".",List.Count, ListName(List.Count).ToLower(), GetFileNameWithoutPath(FileNameInput)), LogSeverity.Info); }
            else
            { Log.AppendLine(string.Format("No {0} found in \"{1}\".", ListName(0).ToLower(), GetFileNameWithoutPath(FileNameInput)), LogSeverity.Warning); }

            // Returns true even when nothing was found; that case is only logged as a warning.
            return true;
        }

        protected override void WriteList(StringBuilder stringbuilder)
        {
            // The header row and a blank line are always written, so a missing list yields just
            // these two lines.
            WriteListLine(stringbuilder, "HEXCODE", ListType == ImportListType.ParameterName ? "PARAMETER NAME" : "PARAMETER VALUE", ListType == ImportListType.ParameterName ? "PARAMETER NAME TRANSLATION" : "PARAMETER VALUE TRANSLATION");

            stringbuilder.AppendLine();
            
            if (List == null) { return; }
            switch (SortMode)
            {
                case ExportSorting.None:
                    {
                        foreach (ListElement listelement in List)
                        { WriteListLine(stringbuilder, listelement.HexCode.ToString(), listelement.Description, listelement.Translation); }
                        break;
                    }
                case ExportSorting.Description:
                    {
                        foreach (ListElement listelement in List.OrderBy(le => le.Description))
                        { WriteListLine(stringbuilder, listelement.HexCode.ToString(), listelement.Description, listelement.Translation); }
                        break;
                    }
                case ExportSorting.HexCode:
                    {
                        // Orders by the text of ToString(true), so codes are compared as strings,
                        // not as numbers.
                        foreach (ListElement listelement in List.OrderBy(le => le.ToString(true)))
                        { WriteListLine(stringbuilder, listelement.HexCode.ToString(), listelement.Description, listelement.Translation); }
                        break;
                    }
                // Any other sort mode leaves only the header lines.
                default:
                    return;
            }


        }

        protected override void WriteSettings(StringBuilder stringbuilder)
        {
            base.WriteSettings(stringbuilder);
            // Adds a Chassis line, its label padded to 12 characters, after the base settings.
            stringbuilder.AppendLine(string.Format("{0,-" + 12 + "} : {1}", "Chassis", Chassis));
        }

        /// <summary>
        /// The hex code column is written only when its width is positive. The translation is
        /// appended only when the description column has a width, so without translations each line
        /// holds just the unpadded description.
        /// </summary>
        protected virtual void WriteListLine(StringBuilder stringbuilder, string hexcode, string description, string translation)
        {
            if (ColumnWidthHexCode > 0)
            { stringbuilder.Append(string.Format("{0,-" + ColumnWidthHexCode + "}", hexcode)); }
            stringbuilder.Append(string.Format("{0,-" + ColumnWidthDescription + "}", description));
            if (ColumnWidthDescription > 0) { stringbuilder.Append(translation); }
            stringbuilder.AppendLine();
        }

        protected virtual int ColumnWidthHexCode
        {
            get
            {
                // The default output mode has no hex code column.
                if (Mode == default(OutputMode))
                { return 0; }
                else
                {
                    // Each byte takes two hex digits and a space, minus the last space. A 2-byte
                    // code gives 5, below the header's 7, so the width is 7 + 3 = 10; a 4-byte
                    // code gives 11 and a width of 14. The length is that of the code the hex code
                    // reader last produced.
                    int columnwidth = "HEXCODE".Length > ((ElementHexCode.HexCode.Length * 3) - 1) ? "HEXCODE".Length : ((ElementHexCode.HexCode.Length * 3) - 1);
                    return columnwidth + 3;
                }
            }
        }

        protected virtual int ColumnWidthDescription
        {
            get
            {
                // Zero, and so no translation column, when nothing is loaded or no translation has
                // any length.
                if (List == null || List.MaxLengthTranslation == 0) { return 0; }
                // Takes the longer of the header and the longest description, plus three. A
                // parameter-name list whose longest description has 20 characters gets 23.
                int columnwidth = 
                    (ListType == ImportListType.ParameterName ? "PARAMETER NAME".Length : "PARAMETER VALUE".Length) > List.MaxLengthDescription ?
                    (ListType == ImportListType.ParameterName ? "PARAMETER NAME".Length : "PARAMETER VALUE".Length) : List.MaxLengthDescription;
                return columnwidth + 3;
            }
        }
        #endregion
    }     
}
