/*
 * Merges a parsed trace with the parameters a module defines into one list, where each known
 * parameter and value keeps the module's start and hex code and unknown ones get empty codes.
 * ModuleParameters must be set before Read, which clones the module list into Unused and removes
 * each parameter the trace uses, so Unused ends with the parameters the trace never mentions. Read
 * then logs a summary, and the write overrides add unresolved and selected columns to the base
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;

namespace NcsDummy.HelperClasses
{
 public class TraceParametersReaderWriter : ValueListReaderWriter
 {
  private enum ReadStates { ParameterName, ParameterValue };
  private ValueTraceList _tracelist;
  public ValueTraceList TraceList
  {
   get
   {
    return _tracelist;
   }
  }
  public ModuleParametersReaderWriter ModuleParameters
  { get; set; }
  private ValueList _unused;
  public ValueList Unused
  {
   get
   {
    if (List == null) return null;
    return _unused;
   }
  }
  public override void Reset()
  {
   _unused = null;
   base.Reset();
  }
  protected override bool ReadCharacters(Stream stream)
  {
   // Stream parsing is not used here; the list is built from an already parsed trace list by
   // Read(traces, filename).
   throw new NotSupportedException();
  }
  public bool Read(ValueTraceList traces, string filename)
  {
   FileNameInput = filename;
   bool error = false;
   #region tracelist
   _list = new ValueList();
   // Working copy of the module parameters; matches are removed from it as the trace is walked.
   _unused = ModuleParameters.List.Clone() as ValueList;
   foreach (ValueTraceListElement vtle in traces)
   {
    #region is it in parameters?
    if (Unused.Contains(vtle.Description))
    {
     ValueListElement vle = _unused[vtle.Description];
     // A known parameter takes its start and hex code from the module definition.
     List.Add((Hex)vle.Start.Clone(), (Hex)vle.HexCode.Clone(), vle.Description, Translations[vle.Description, false]);
     #region it is, so check values
     foreach (TraceListElement tle in vtle.Values)
     {
      if (vle.Values.Contains(tle.Description))
      {
       ListElement le = vle.Values[tle.Description];
       // Values present in the trace are marked selected; removing them from the working copy
       // leaves only the values the trace did not set for the loop below.
       List.AddValue(vle.Description, (Hex)le.Start.Clone(), (Hex)le.HexCode.Clone(), le.Description, Translations[le.Description, true], true);
       #region remove item so we can show unused parameter values later
       vle.Values.Remove(le);
       #endregion
      }
      else
      #region trace contains unknown parameter values
      {
       // A value the module does not define is still listed as selected, but with empty start and
       // hex code.
       List.AddValue(vle.Description, new Hex(), new Hex(), tle.Description, Translations[tle.Description, true], true);
      }
      #endregion
     }
     #region remaining parameter values were not used
     // Module values the trace never mentioned are appended without passing a selected flag.
     foreach (ListElement le in vle.Values)
      List.AddValue(vle.Description, (Hex)le.Start.Clone(), (Hex)le.HexCode.Clone(), le.Description, Translations[le.Description, true]);
     #endregion
     #endregion
     #region remove item so we can show unused parameters later
     Unused.Remove(vle);
     #endregion
    }
    else
    #region no, so parameter is unknown to module
    {
     // A parameter the module lacks is listed with empty codes, and so is each of its values.
     List.Add(new Hex(), new Hex(), vtle.Description, Translations[vtle.Description, false]);
     foreach (TraceListElement tle in vtle.Values)
      List.AddValue(vtle.Description, new Hex(), new Hex(), tle.Description, Translations[tle.Description, true]);
    }
    #endregion
    #endregion
   }
   #endregion
   #region log
   {
    LogSeverity severity = LogSeverity.Info;
    string msg;
    if (List.Count == 0)
    {
     msg = string.Format("No {0} found in \"{1}\"", ListName(0).ToLower(), GetFileNameWithoutPath(FileNameInput));
     severity = LogSeverity.Warning;
    }
    else
     msg = string.Format("Successfully loaded {0} {1} from \"{2}\"", List.Count, ListName(List.Count).ToLower(), GetFileNameWithoutPath(FileNameInput));
    // Any anomaly makes the severity Error and adds the chassis hint; two kinds join with " and ",
    // e.g. 3 names and 2 values give "...anomalies: 3 unresolved <names> and 2 unresolved
    // <values>. Make sure chassis and module match those of the trace file."
    if (UnresolvedParameterNames.Count > 0 || UnresolvedParameterValues.Count > 0)
    {
     if (UnresolvedParameterNames.Count > 0 || UnresolvedParameterValues.Count > 0)
      severity = LogSeverity.Error;
     else
      severity = LogSeverity.Warning;
     msg += " but there were anomalies: ";
     Collection<string> msgs = new Collection<string>();
     if (UnresolvedParameterNames.Count > 0)
      msgs.Add(string.Format("{0} unresolved {1}", UnresolvedParameterNames.Count, ListName(UnresolvedParameterNames.Count, ListTypes.ParameterNames).ToLower()));
     if (UnresolvedParameterValues.Count > 0)
      msgs.Add(string.Format("{0} unresolved {1}", UnresolvedParameterValues.Count, ListName(UnresolvedParameterValues.Count, ListTypes.ParameterValues).ToLower()));
     for (int i = 0; i < msgs.Count; i++)
     {
      if (msgs.Count > 1)
      {
       if (i == msgs.Count - 1)
        msg += " and ";
       else if (i > 0)
        msg += ", ";
      }
      msg += msgs[i];
     }
     if (severity == LogSeverity.Error)
      msg += ". Make sure chassis and module match those of the trace file";
    }
    Log.AppendLine(msg + ".", severity);
    return error;
   }
   #endregion
  }
  protected override void WriteList(StringBuilder stringbuilder)
  {
   // Two header rows, the second passed as a sub row like the value lines, come before a blank
   // line and the base rows.
   WriteListLine(stringbuilder, "IDENTIFIER", "HEXCODE", "U", "S", "PARAMETER NAME", "PARAMETER NAME TRANSLATION");
   WriteListLine(stringbuilder, "IDENTIFIER", "HEXCODE", string.Empty, string.Empty, "PARAMETER VALUE", "PARAMETER VALUE TRANSLATION", true);
   stringbuilder.AppendLine();
   base.WriteList(stringbuilder);
  }
  protected override void WriteListLine(StringBuilder stringbuilder, ValueListElement vle)
  {
   // U shows "?" for an unresolved description; parameter rows leave S empty.
   WriteListLine(stringbuilder, vle.Start.ToString(), vle.HexCode.ToString(), vle.Description == "?" ? "?" : string.Empty, string.Empty, vle.Description, vle.Translation, false);
  }
  protected override void WriteListLine(StringBuilder stringbuilder, ValueListElement vle, ListElement le)
  {
   // Value rows also mark S with "*" when the value was selected from the trace.
   WriteListLine(stringbuilder, le.Start.ToString(), le.HexCode.ToString(), le.Description == "?" ? "?" : string.Empty, le.Selected ? "*" : string.Empty, le.Description, le.Translation, true);
  }
  protected void WriteListLine(StringBuilder stringbuilder, string start, string hexcode, string unresolved, string selected, string description, string translation)
  {
   WriteListLine(stringbuilder, start, hexcode, unresolved, selected, description, translation, false);
  }
  protected void WriteListLine(StringBuilder stringbuilder, string start, string hexcode, string unresolved, string selected, string description, string translation, bool sub)
  {
   // Each extra column is written left-aligned only when its width is positive, before the base
   // columns.
   if (ColumnWidthUnresolved > 0)
    stringbuilder.Append(string.Format("{0,-" + ColumnWidthUnresolved + "}", unresolved));
   if (ColumnWidthSelected > 0)
    stringbuilder.Append(string.Format("{0,-" + ColumnWidthSelected + "}", selected));
   WriteListLine(stringbuilder, start, hexcode, description, translation, sub);
  }
  protected virtual int ColumnWidthSelected
  {
   get
   {
    // Wider of header and mark plus three: 1 + 3 = 4.
    return ("S".Length > "*".Length ? "S".Length : "*".Length) + 3;
   }
  }
  protected override int ColumnWidthHexCode
  {
   get
   {
    // Fits the header, the widest parameter code and the widest value code plus four for value
    // rows, then adds three; codes of 2 and 1 bytes give max(7, 5, 11, 6) + 3 = 14. Mode 0 hides
    // the column.
    if (Mode != 0)
     return Max("HEXCODE".Length, ModuleParameters.ElementHexCode.HexCode.Length * 3 - 1, "HEXCODE".Length + 4, ModuleParameters.SubElementHexCode.HexCode.Length * 3 - 1 + 4) + 3;
    return 0;
   }
  }
  protected override int ColumnWidthStart
  {
   get
   {
    // Only in Debug mode; starts of at most 3 and 2 bytes give max(10, 8, 14, 9) + 3 = 17.
    if (Mode == ApplicationSettings.Modes.Debug)
     return Max("IDENTIFIER".Length, List.MaxLengthStart * 3 - 1, "IDENTIFIER".Length + 4, ModuleParameters.SubElementStart.MaxLength * 3 - 1 + 4) + 3;
    return 0;
   }
  }
 }
}
