/*
 * Value type for one trace parameter: description, translation, a list of its values and two
 * selection flags. The values list is a reference, so copies of the struct share it while each
 * copy keeps its own flags. ToString(bool) and Clone describe and duplicate the element together
 * with its values.
 */
using System;
using System.Text;

namespace NcsDummy.HelperClasses
{
 public struct ValueTraceListElement : ICloneable
 {
  private string _description;
  private string _translation;
  private TraceList _values;
  private bool _selected;
  private bool _selected2;
  public ValueTraceListElement(string description, string translation)
  {
   _description = description;
   _translation = translation;
   _values = new TraceList();
   _selected = false;
   _selected2 = false;
  }
  public ValueTraceListElement(string description, string translation, bool selected, bool selected2)
  {
   _description = description;
   _translation = translation;
   _values = new TraceList();
   _selected = selected;
   _selected2 = selected2;
  }
  public ValueTraceListElement(string description, string translation, TraceList values)
  {
   _description = description;
   _translation = translation;
   _values = values;
   _selected = false;
   _selected2 = false;
  }
  public string Description
  {
   get
   {
    return _description;
   }
  }
  public string Translation
  {
   get
   {
    return _translation;
   }
  }
  public TraceList Values
  {
   get
   {
    return _values;
   }
  }
  public bool Selected
  {
   get
   {
    return _selected;
   }
   set
   {
    _selected = value;
   }
  }
  public bool Selected2
  {
   get
   {
    return _selected2;
   }
   set
   {
    _selected2 = value;
   }
  }
  public string ToString(bool changeendianness)
  {
   // Gives "A, (Count = 2: x, y)" for values x and y, or "A, (Count = 0)" with none; null when
   // description or values are missing.
   if (Description != null && Values != null)
    return string.Format("{0}, (Count = {1}{2})", Description, _values.Count, ValuesToString());
   return null;
  }
  private string ValuesToString()
  {
   if (Values != null && Values.Count > 0)
   {
    StringBuilder stringbuilder = new StringBuilder();
    stringbuilder.Append(":");
    for (int i = 0; i < Values.Count; i++)
    {
     if (i != 0) stringbuilder.Append(",");
     stringbuilder.Append(" ");
     stringbuilder.Append(Values[i].Description);
    }
    return stringbuilder.ToString();
   }
   return string.Empty;
  }
  public object Clone()
  {
   // Values are cloned through TraceList.Clone, and both flags reset to false through this
   // constructor.
   return new ValueTraceListElement(Description, Translation, (TraceList)Values.Clone());
  }
 }
}
