/*
 * Keeps list elements, each with a start Hex, a hex code, a description and a translation, and
 * tracks the longest start, description and translation ever inserted. Every insertion, including
 * those made by Add and Clone, runs through InsertItem, which raises these maxima; removals never
 * lower them. Lookups and counts match by description, by hex code or by start and hex code
 * together, and the unresolved views pick out entries with a "?" description or an empty hex code.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NcsDummy.HelperClasses
{
 public class List : Collection<ListElement>, ICloneable
 {
  private int _maxlengthstart;
  private int _maxlengthdescription;
  private int _maxlengthtranslation;
  public int MaxLengthStart
  {
   get
   {
    return _maxlengthstart;
   }
  }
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
  public ListElement this[string description]
  {
   get
   {
    // First throws InvalidOperationException when nothing matches, so check Contains before
    // indexing.
    return this.First(le => le.Description == description);
   }
  }
  public ListElement this[Hex hexcode]
  {
   get
   {
    return this.First(le => le.HexCode == hexcode);
   }
  }
  public void Add(Hex start, Hex hexcode, string description, string translation)
  {
   Add(start, hexcode, description, translation, false);
  }
  public void Add(Hex start, Hex hexcode, string description, string translation, bool selected)
  {
   Add(new ListElement(start, hexcode, description, translation, selected));
  }
  protected override void InsertItem(int index, ListElement item)
  {
   base.InsertItem(index, item);
   // Description must not be null because its length is read unguarded; a null Translation is
   // skipped.
   if (item.Start.Length > _maxlengthstart)
    _maxlengthstart = item.Start.Length;
   if (item.Description.Length > _maxlengthdescription)
    _maxlengthdescription = item.Description.Length;
   if (item.Translation != null && item.Translation.Length > _maxlengthtranslation)
    _maxlengthtranslation = item.Translation.Length;
  }
  public bool Contains(string description)
  {
   return (CountElements(description) > 0);
  }
  public bool Contains(Hex hexcode)
  {
   return (CountElements(hexcode) > 0);
  }
  public bool Contains(Hex start, Hex hexcode)
  {
   return (CountElements(start, hexcode) > 0);
  }
  public int CountElements(string description)
  {
   return this.Count(le => le.Description == description);
  }
  public int CountElements(Hex hexcode)
  {
   return this.Count(le => le.HexCode == hexcode);
  }
  public int CountElements(Hex start, Hex hexcode)
  {
   return this.Count(le => le.Start == start && le.HexCode == hexcode);
  }
  public List<Hex> DuplicateHexCodes
  {
   get
   {
    // Each hex code shared by two or more elements is returned once.
    IEnumerable<Hex> enumerable = this.GroupBy(le => le.HexCode).Where(legroup => legroup.Count() > 1).Select(legroup => legroup.Key);
    return enumerable.ToList();
   }
  }
  public List<Hex> UnresolvedHexCodes
  {
   get
   {
    IEnumerable<Hex> enumerable = this.Where(le => le.Description == "?").GroupBy(le => le.HexCode).Select(legroup => legroup.Key);
    return enumerable.ToList();
   }
  }
  public List<string> UnresolvedDescriptions
  {
   get
   {
    // Descriptions of elements with an empty hex code, each listed once.
    IEnumerable<string> enumerable = this.Where(le => le.HexCode.IsEmpty).GroupBy(le => le.Description).Select(legroup => legroup.Key);
    return enumerable.ToList();
   }
  }
  public object Clone()
  {
   // Elements are cloned one by one and re-inserted, so the copy rebuilds its maxima from its own
   // contents.
   List list = new List();
   foreach (ListElement element in this)
    list.Add((ListElement)element.Clone());
   return list;
  }
 }
}
