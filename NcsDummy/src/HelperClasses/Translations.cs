/*
 * Keeps keyword and translation pairs in an ordered list that allows duplicate keywords; lookups
 * use the first pair whose keyword matches.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace NcsDummy.HelperClasses
{
    public class Translations : Collection<TranslationElement>
    {
        #region " Properties "
        /// <summary>
        /// Upper- or lowercases the first match's translation per keywordtype, and returns an empty
        /// string when that translation is null.
        /// </summary>
        public string this[string keyword, KeywordTypes keywordtype] { get { var translation = this.FirstOrDefault(item => item.Keyword == keyword).Translation; return translation != null ? keywordtype == KeywordTypes.UpperCase ? translation.ToUpper() : translation.ToLower() : string.Empty; } }
        /// <summary>
        /// Returns the first match's translation unchanged, with no case change or empty-string
        /// fallback.
        /// </summary>
        public string this[string keyword] { get { return this.FirstOrDefault(translation => translation.Keyword == keyword).Translation; } }
        #endregion

        #region " Methods "
        public void Add(string keyword, string translation)
        {
            Add(new TranslationElement(keyword, translation));
        }

        public bool Contains(string keyword)
        {
            // Counts every element with the keyword, so duplicates still give true.
            return CountElements(keyword) > 0;
        }

        public int CountElements(string keyword)
        {
            return this.Count(translation => translation.Keyword == keyword);
        }
        #endregion
    }
}
