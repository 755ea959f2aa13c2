/*
 * Value type holding a trace entry's description and translation plus two independent selection
 * flags, with ToString showing only the description. Because it is a struct, setting a flag on a
 * copy read from a collection leaves the stored element unchanged.
 */
using System;

namespace NcsDummy.HelperClasses
{
 public struct TraceListElement : ICloneable
 {
  private string _description;
  private string _translation;
  private bool _selected;
  private bool _selected2;
  public TraceListElement(string description, string translation)
  {
   _description = description;
   _translation = translation;
   _selected = false;
   _selected2 = false;
  }
  public TraceListElement(string description, string translation, bool selected, bool selected2)
  {
   _description = description;
   _translation = translation;
   _selected = selected;
   _selected2 = selected2;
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
  public override string ToString()
  {
   return Description;
  }
  public object Clone()
  {
   // Only description and translation are carried over, so both selection flags are false in the
   // clone.
   return new TraceListElement(Description, Translation);
  }
 }
}
