/*
 * Holds elements that each carry a start code, a hex code, a description, an optional translation
 * and a nested list of values, and keeps running maximum string lengths for both levels as
 * elements and values are added. Elements are looked up by description, by hex code, or by start
 * plus hex code, always taking the first match. Reports list duplicate hex codes and unresolved
 * entries (description "?" or an empty hex code), and the same for nested values keyed by the
 * owning element. Each report is built lazily and cached on first read, and in this class only the
 * two duplicate reports can be reset.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NcsDummy.HelperClasses
{
    public class ValueList : Collection<ValueListElement>, ICloneable
    {
        #region Properties

        /// <summary>
        /// Running maxima of element Start, Description and Translation lengths. They only ever
        /// grow, because removing or replacing items does not touch them.
        /// </summary>
        private int _maxlengthstart = 0;
        public int MaxLengthStart { get { return _maxlengthstart; } }
        private int _maxlengthdescription = 0;
        public int MaxLengthDescription { get { return _maxlengthdescription; } }
        private int _maxlengthtranslation = 0;
        public int MaxLengthTranslation { get { return _maxlengthtranslation; } }

        /// <summary>
        /// Same maxima for the nested values of all elements, fed both from each inserted element's
        /// own Values maxima and from AddValue.
        /// </summary>
        private int _maxlengthvaluestart = 0;
        public int MaxLengthValueStart { get { return _maxlengthvaluestart; } }
        private int _maxlengthvaluedescription = 0;
        public int MaxLengthValueDescription { get { return _maxlengthvaluedescription; } }
        private int _maxlengthvaluetranslation = 0;
        public int MaxLengthValueTranslation { get { return _maxlengthvaluetranslation; } }

        #endregion

        /// <summary>
        /// Each indexer returns the first matching element and throws InvalidOperationException
        /// from First when none matches. When there are duplicates, the later ones cannot be
        /// reached this way.
        /// </summary>
        public ValueListElement this[string description] { get { return this.First(le => le.Description == description); } }
        public ValueListElement this[Hex hexcode] { get { return this.First(le => le.HexCode == hexcode); } }
        public ValueListElement this[Hex start, Hex hexcode] { get { return this.First(le => le.Start == start && le.HexCode == hexcode); } }

        /// <summary>
        /// Starts the element with an empty nested value list.
        /// </summary>
        public void Add(Hex start, Hex hexcode, string description, string translation)
        {
            Add(start, hexcode, description, translation, new NcsDummy.HelperClasses.List());
        }

        public void Add(Hex start, Hex hexcode, string description, string translation, List values)
        {
            this.Add(new ValueListElement(start, hexcode, description, translation, values));
        }

        /// <summary>
        /// Every Add, including the Collection Add used by the overloads and by Clone, ends here,
        /// so this is where the maxima are kept. The item is stored before its lengths are read.
        /// Description must be non-null, while Translation may be null. Example: inserting an
        /// element with a 12-character description into a list whose maximum is 8 raises
        /// MaxLengthDescription to 12.
        /// </summary>
        protected override void InsertItem(int index, ValueListElement item)
        {
            base.InsertItem(index, item);

            if (item.Start.Length > _maxlengthstart)
            {
                _maxlengthstart = item.Start.Length;
            }
            if (item.Description.Length > _maxlengthdescription)
            {
                _maxlengthdescription = item.Description.Length;
            }
            if (item.Translation != null && item.Translation.Length > _maxlengthtranslation)
            {
                _maxlengthtranslation = item.Translation.Length;
            }

            // Takes the nested list's own maxima, so elements that already carry values are
            // counted.
            if (item.Values.MaxLengthStart > _maxlengthvaluestart)
            {
                _maxlengthvaluestart = item.Values.MaxLengthStart;
            }
            if (item.Values.MaxLengthDescription > _maxlengthvaluedescription)
            {
                _maxlengthvaluedescription = item.Values.MaxLengthDescription;
            }
            if (item.Values.MaxLengthTranslation > _maxlengthvaluetranslation)
            {
                _maxlengthvaluetranslation = item.Values.MaxLengthTranslation;
            }
        }

        /// <summary>
        /// Appends a value under the first element matching start and hex code, throwing if there
        /// is none. The value maxima are raised here because the nested Add does not pass through
        /// this list's InsertItem. Cached reports are not cleared.
        /// </summary>
        public void AddValue(Hex start, Hex hexcode, Hex valuestart, Hex valuehexcode, string valuedescription, string valuetranslation)
        {
            this[start, hexcode].Values.Add(valuestart, valuehexcode, valuedescription, valuetranslation);

            if (valuestart.Length > _maxlengthvaluestart)
            {
                _maxlengthvaluestart = valuestart.Length;
            }
            if (valuedescription.Length > _maxlengthvaluedescription)
            {
                _maxlengthvaluedescription = valuedescription.Length;
            }
            if (valuetranslation != null && valuetranslation.Length > _maxlengthvaluetranslation)
            {
                _maxlengthvaluetranslation = valuetranslation.Length;
            }
        }

        /// <summary>
        /// Adds an unselected value under the first element with this description.
        /// </summary>
        public void AddValue(string description, Hex valuestart, Hex valuehexcode, string valuedescription, string valuetranslation)
        {
            AddValue(description, valuestart, valuehexcode, valuedescription, valuetranslation, false);
        }

        /// <summary>
        /// Works like the hex-keyed AddValue but finds the element by description and passes the
        /// selected flag on. valuedescription must be non-null.
        /// </summary>
        public void AddValue(string description, Hex valuestart, Hex valuehexcode, string valuedescription, string valuetranslation, bool selected)
        {
            this[description].Values.Add(valuestart, valuehexcode, valuedescription, valuetranslation, selected);

            if (valuestart.Length > _maxlengthvaluestart)
            {
                _maxlengthvaluestart = valuestart.Length;
            }
            if (valuedescription.Length > _maxlengthvaluedescription)
            {
                _maxlengthvaluedescription = valuedescription.Length;
            }
            if (valuetranslation != null && valuetranslation.Length > _maxlengthvaluetranslation)
            {
                _maxlengthvaluetranslation = valuetranslation.Length;
            }
        }

        /// <summary>
        /// Each Contains counts matches over all elements, so it is true when one or more match.
        /// </summary>
        public bool Contains(string description)
        {
            return CountElements(description) > 0;
        }

        public bool Contains(Hex hexcode)
        {
            return CountElements(hexcode) > 0;
        }

        public bool Contains(Hex start, Hex hexcode)
        {
            return CountElements(start, hexcode) > 0;
        }

        public int CountElements(string description)
        {
            return this.Count(le => le.Description == description);
        }

        public int CountElements(Hex hexcode)
        {
            return this.Count(le => le.HexCode == hexcode);
        }

        /// <summary>
        /// Example: two elements with the same start and hex code give 2 here, and that hex code
        /// then also appears in DuplicateHexCodes.
        /// </summary>
        public int CountElements(Hex start, Hex hexcode)
        {
            return this.Count(le => le.Start == start && le.HexCode == hexcode);
        }

        #region DuplicateHexCodes / UnresolvedHexCodes / UnresolvedDescriptions

        /// <summary>
        /// Cache for DuplicateHexCodes, where null means not yet built. Adding elements does not
        /// clear it, so it is reset with RefetchDuplicateHexCodes after changes.
        /// </summary>
        private List<Hex> _duplicatehexcodes = null;

        public void RefetchDuplicateHexCodes()
        {
            _duplicatehexcodes = null;
        }

        /// <summary>
        /// Clears only the outer dictionary; the per-element lists it is rebuilt from come from
        /// each nested list's own DuplicateHexCodes.
        /// </summary>
        public void RefetchDuplicateValueHexCodes()
        {
            _duplicatevaluehexcodes = null;
        }

        public List<Hex> DuplicateHexCodes
        {
            get
            {
                if (_duplicatehexcodes == null)
                {
                    // Groups by HexCode using Hex equality and hash code, and keeps each key seen
                    // more than once in order of first appearance. Example: hex codes A, B, A give
                    // [A].
                    var dupcodes =
                            from vle in this
                            group vle by vle.HexCode into vlegroup
                            where vlegroup.Count() > 1
                            select vlegroup.Key;

                    _duplicatehexcodes = dupcodes.ToList();
                }
                return _duplicatehexcodes;
            }
        }

        #region unresolved

        private List<Hex> _unresolvedhexcodes = null;
        private List<string> _unresolveddescriptions = null;

        public List<Hex> UnresolvedHexCodes
        {
            get
            {
                if (_unresolvedhexcodes == null)
                {
                    // An element whose description is "?" counts as unresolved, and grouping
                    // yields each such hex code once.
                    var unreshex =
                            from vle in
                                from vle in this
                                where vle.Description == "?"
                                select vle
                            group vle by vle.HexCode into vlegroup
                            select vlegroup.Key;

                    _unresolvedhexcodes = unreshex.ToList();
                }
                return _unresolvedhexcodes;
            }
        }

        public List<string> UnresolvedDescriptions
        {
            get
            {
                if (_unresolveddescriptions == null)
                {
                    // Elements with an empty hex code are unresolved, and each of their
                    // descriptions is listed once.
                    var unresdesc =
                            from vle in
                                from vle in this
                                where vle.HexCode.IsEmpty
                                select vle
                            group vle by vle.Description into vlegroup
                            select vlegroup.Key;

                    _unresolveddescriptions = unresdesc.ToList();
                }
                return _unresolveddescriptions;
            }
        }

        #endregion

        #region unresolved

        /// <summary>
        /// Nested-value reports, keyed by the owning element's hex code or description, each null
        /// until first read.
        /// </summary>
        private Dictionary<Hex, List<Hex>> _duplicatevaluehexcodes = null;
        private Dictionary<Hex, List<Hex>> _unresolvedvaluehexcodes = null;
        private Dictionary<string, List<string>> _unresolvedvaluedescriptions = null;

        public Dictionary<Hex, List<Hex>> DuplicateValueHexCodes
        {
            get 
            {
                if (_duplicatevaluehexcodes == null)
                {
                    Dictionary<Hex, List<Hex>> duplicatevaluehexcodes = new Dictionary<Hex, List<Hex>>();

                    // Collects, per element, the hex codes duplicated inside its own values.
                    foreach (ValueListElement le in this)
                    {
                        List<Hex> duplicates = le.Values.DuplicateHexCodes;
                        if (duplicates.Count > 0)
                        {
                            // Elements that share a hex code share one entry.
                            List<Hex> listed;
                            // Example: elements sharing hex code H whose values duplicate X and Y
                            // end up as H mapped to [X, Y]. The list first stored is the one the
                            // nested list returned, so later merges append to that same object.
                            if (duplicatevaluehexcodes.TryGetValue(le.HexCode, out listed)) listed.AddRange(duplicates);
                            else duplicatevaluehexcodes.Add(le.HexCode, duplicates);
                        }
                    }

                    _duplicatevaluehexcodes = duplicatevaluehexcodes;
                }
                return _duplicatevaluehexcodes;
            }
        }

        public Dictionary<Hex, List<Hex>> UnresolvedValueHexCodes
        {
            get
            {
                if (_unresolvedvaluehexcodes == null)
                {
                    Dictionary<Hex, List<Hex>> unresolvedvaluehexcodes = new Dictionary<Hex, List<Hex>>();

                    foreach (ValueListElement le in this)
                    {
                        // Uses each element's nested UnresolvedHexCodes.
                        List<Hex> unresolved = le.Values.UnresolvedHexCodes;
                        if (unresolved.Count > 0)
                        {
                            List<Hex> listed;
                            // Elements with the same hex code are merged into one entry by
                            // appending.
                            if (unresolvedvaluehexcodes.TryGetValue(le.HexCode, out listed)) listed.AddRange(unresolved);
                            else unresolvedvaluehexcodes.Add(le.HexCode, unresolved);
                        }
                    }

                    _unresolvedvaluehexcodes = unresolvedvaluehexcodes;
                }
                return _unresolvedvaluehexcodes;
            }
        }

        public Dictionary<string, List<string>> UnresolvedValueDescriptions
        {
            get
            {
                if (_unresolvedvaluedescriptions == null)
                {
                    Dictionary<string, List<string>> unresolvedvaluedescriptions = new Dictionary<string, List<string>>();

                    foreach (ValueListElement le in this)
                    {
                        List<string> unresolved = le.Values.UnresolvedDescriptions;
                        if (unresolved.Count > 0)
                        {
                            // Elements that share a description share one entry.
                            List<string> listed;
                            // Because this is keyed by description, two elements with the same
                            // description but different hex codes end up in one entry.
                            if (unresolvedvaluedescriptions.TryGetValue(le.Description, out listed)) listed.AddRange(unresolved);
                            else unresolvedvaluedescriptions.Add(le.Description, unresolved);
                        }
                    }

                    _unresolvedvaluedescriptions = unresolvedvaluedescriptions;
                }
                return _unresolvedvaluedescriptions;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Builds a new list by adding a clone of each element, so the maxima are recomputed
        /// through InsertItem and every report cache starts empty and is rebuilt on first read.
        /// </summary>
        public object Clone()
        {
            ValueList newvl = new ValueList();

            foreach (ValueListElement le in this)
            {
                newvl.Add((ValueListElement)le.Clone());
            }

            return newvl;
        }
    }
}
