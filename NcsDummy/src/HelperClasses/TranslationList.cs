/*
 * Looks up translations by keyword, with a two-argument indexer that upper-cases parameter name
 * translations, lower-cases value (sub) translations and turns a null translation into an empty
 * string.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace NcsDummy.HelperClasses
{
 public class TranslationList : Collection<TranslationElement>
 {
  public string this[string description, bool sub]
  {
   get
   {
    string translation = this.FirstOrDefault(le => le.Keyword == description).Translation;
    if (translation == null) return string.Empty;
    if (sub == false) return translation.ToUpper();
    return translation.ToLower();
   }
  }
  public string this[string description]
  {
   get
   {
    // Returns the stored translation unchanged, null included.
    return this.FirstOrDefault(le => le.Keyword == description).Translation;
   }
  }
  public void Add(string description, string translation)
  {
   Add(new TranslationElement(description, translation));
  }
  public bool Contains(string description)
  {
   return (CountElements(description) > 0);
  }
  public int CountElements(string description)
  {
   return this.Count(le => le.Keyword == description);
  }
 }
}
