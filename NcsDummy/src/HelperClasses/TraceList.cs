/*
 * Keeps TraceListElement items in insertion order. As each one is inserted, it raises the recorded
 * longest description and translation lengths. Lookups and counts by description scan the whole
 * list.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;

namespace NcsDummy.HelperClasses
{
    public class TraceList : Collection<TraceListElement>, ICloneable
    {
        #region Gets
        private int _maxlengthdescription;
        public int MaxLengthDescription
        { get { return _maxlengthdescription; } }

        private int _maxlengthtranslation;
        public int MaxLengthTranslation
        { get { return _maxlengthtranslation; } }
        
        /// <summary>
        /// Returns the first element with exactly that description; Enumerable.First throws
        /// InvalidOperationException when none matches.
        /// </summary>
        public TraceListElement this[string description]
        { get { return this.First(le => le.Description == description); } }
        #endregion

        #region Additional functions
        public void Add(string description, string translation)
        { this.Add(description, translation, false); }

        public void Add(string description, string translation, bool selected)
        { this.Add(new TraceListElement(description, translation, selected, false)); }
        
        /// <summary>
        /// Every Add passes through here, so the maxima change only on insertion. A null
        /// translation is skipped in the length check.
        /// </summary>
        protected override void InsertItem(int index, TraceListElement item)
        {
            base.InsertItem(index, item);

            if (item.Description.Length > _maxlengthdescription)
            { _maxlengthdescription = item.Description.Length; }

            if (item.Translation != null && item.Translation.Length > _maxlengthtranslation)
            { _maxlengthtranslation = item.Translation.Length; }
        }

        public bool Contains(string description)
        { return this.CountElements(description) > 0; }

        /// <summary>
        /// Counts every element with that exact description, so duplicates are included.
        /// </summary>
        public int CountElements(string description)
        { return this.Count(le => le.Description == description); }

        public object Clone()
        {
            TraceList clonedlist = new TraceList();
            // Each element is cloned and re-added, so the copy works out its own maxima.
            foreach (TraceListElement tlle in this)
            { clonedlist.Add((TraceListElement)(tlle.Clone())); }
            return clonedlist;
        }
        #endregion
    }
}
