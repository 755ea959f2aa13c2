/*
 * Holds parameters read from a trace, each with its own list of values, and keeps running maxima
 * for the lengths of parameter and value descriptions and translations. Maxima grow when an
 * element is inserted, taking its values' maxima too, and when AddValue appends a value through a
 * parameter, since changes made directly on an element's Values are not seen here. Nothing lowers
 * them on removal.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace NcsDummy.HelperClasses
{
 public class ValueTraceList : Collection<ValueTraceListElement>, ICloneable
 {
  private int _maxlengthdescription;
  private int _maxlengthtranslation;
  private int _maxlengthvaluedescription;
  private int _maxlengthvaluetranslation;
  public int MaxLengthDescription
  {
   get
   {
    return _maxlengthdescription;
   }
  }
  public int MaxLengthTranslation
  {
   get
   {
    return _maxlengthtranslation;
   }
  }
  public int MaxLengthValueDescription
  {
   get
   {
    return _maxlengthvaluedescription;
   }
  }
  public int MaxLengthValueTranslation
  {
   get
   {
    return _maxlengthvaluetranslation;
   }
  }
  public ValueTraceListElement this[string description]
  {
   get
   {
    // Throws InvalidOperationException when the description is absent, which AddValue also hits
    // for an unknown parameter.
    return this.First(le => le.Description == description);
   }
  }
  public void Add(string description, string translation)
  {
   Add(new ValueTraceListElement(description, translation, new TraceList()));
  }
  public void Add(string description, string translation, bool selected)
  {
   // Passes selected as the first flag and false as the second, with an empty value list.
   Add(new ValueTraceListElement(description, translation, selected, false));
  }
  public void Add(string description, string translation, TraceList values)
  {
   Add(new ValueTraceListElement(description, translation, values));
  }
  protected override void InsertItem(int index, ValueTraceListElement item)
  {
   base.InsertItem(index, item);
   if (item.Description.Length > _maxlengthdescription)
    _maxlengthdescription = item.Description.Length;
   if (item.Translation != null && item.Translation.Length > _maxlengthtranslation)
    _maxlengthtranslation = item.Translation.Length;
   if (item.Values.MaxLengthDescription > _maxlengthvaluedescription)
    _maxlengthvaluedescription = item.Values.MaxLengthDescription;
   if (item.Values.MaxLengthTranslation > _maxlengthvaluetranslation)
    _maxlengthvaluetranslation = item.Values.MaxLengthTranslation;
  }
  public void AddValue(string description, string valuedescription, string valuetranslation)
  {
   // Values is a reference shared with the stored struct, so adding through the indexer's copy
   // reaches the stored list.
   this[description].Values.Add(valuedescription, valuetranslation);
   if (valuedescription.Length > _maxlengthvaluedescription)
    _maxlengthvaluedescription = valuedescription.Length;
   if (valuetranslation != null && valuetranslation.Length > _maxlengthvaluetranslation)
    _maxlengthvaluetranslation = valuetranslation.Length;
  }
  public bool Contains(string description)
  {
   return (CountElements(description) > 0);
  }
  public int CountElements(string description)
  {
   return this.Count(le => le.Description == description);
  }
  public object Clone()
  {
   // Each element is cloned with its value list and re-inserted, rebuilding the maxima; selection
   // flags are not carried over.
   ValueTraceList traces = new ValueTraceList();
   foreach (ValueTraceListElement element in this)
    traces.Add((ValueTraceListElement)element.Clone());
   return traces;
  }
 }
}
