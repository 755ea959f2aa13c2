/*
 * Collects module parameters and keeps the widest hex code, data, keyword and translation seen,
 * for column sizing. It counts unresolved and custom parameters and tells whether any parameter is
 * selected in only one of two traces. It can find a parameter by keyword, custom flag and data
 * content, or clone the whole set.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace NcsDummy.HelperClasses
{
    /// <summary>
    /// Provides a collection of <see cref="ModuleParameter"/> objects. The widths only grow as
    /// parameters are added.
    /// </summary>
    public class ModuleParameters : Collection<ModuleParameter>
    {
        /// <summary>
        /// Only InsertItem updates these widths, so removing a parameter leaves them as they were.
        /// </summary>
        private int _maxlengthhexcode = 0;
        private int _maxlengthecudata = 0;
        private int _maxlengthkeyword = 0;
        private int _maxlengthtranslation = 0;

        public int MaxLengthHexCode { get { return _maxlengthhexcode; } }
        public int MaxLengthEcuData { get { return _maxlengthecudata; } }
        public int MaxLengthKeyword { get { return _maxlengthkeyword; } }
        public int MaxLengthTranslation { get { return _maxlengthtranslation; } }

        /// <summary>
        /// Counted afresh by a scan on every call.
        /// </summary>
        public int UnresolvedCount { get { return this.Count(moduleparameter => moduleparameter.Unresolved); } }

        public int CustomCount { get { return this.Count(moduleparameter => moduleparameter.Custom); } }

        /// <summary>
        /// Gets a value indicating whether a parameter is selected in one trace and not in the other.
        /// </summary>
        public bool Differences { get { return this.Any(moduleparameter => moduleparameter.Selected != moduleparameter.Selected2); } }

        /// <summary>
        /// Data is compared by content. First throws InvalidOperationException when nothing
        /// matches, so check Contains before using this.
        /// </summary>
        public ModuleParameter this[string parameterkeyword, bool custom, EcuData ecudata] { get { return this.First(moduleparameter => moduleparameter.Keyword == parameterkeyword && moduleparameter.Custom == custom && moduleparameter.EcuData == ecudata); } }

        protected override void InsertItem(int index, ModuleParameter moduleparameter)
        {
            base.InsertItem(index, moduleparameter);

            if (moduleparameter.HexCode.StringLength > _maxlengthhexcode) _maxlengthhexcode = moduleparameter.HexCode.StringLength;
            if (moduleparameter.EcuData.StringLength > _maxlengthecudata) _maxlengthecudata = moduleparameter.EcuData.StringLength;
            // Keyword and Translation must not be null here, or reading Length throws.
            if (moduleparameter.Keyword.Length > _maxlengthkeyword) _maxlengthkeyword = moduleparameter.Keyword.Length;
            if (moduleparameter.Translation.Length > _maxlengthtranslation) _maxlengthtranslation = moduleparameter.Translation.Length;
        }

        public bool Contains(string parameterkeyword, bool custom, EcuData ecudata)
        {
            return this.Any(moduleparameter => moduleparameter.Keyword == parameterkeyword && moduleparameter.Custom == custom && moduleparameter.EcuData == ecudata);
        }

        /// <summary>
        /// With clean set, every parameter is cloned with its flags cleared.
        /// </summary>
        public object Clone(bool clean)
        {
            var moduleparameters = new ModuleParameters();
            // Adding each clone goes through InsertItem, so the new collection rebuilds its own
            // widths.
            foreach (var moduleparameter in this) moduleparameters.Add((ModuleParameter)moduleparameter.Clone(clean));
            return moduleparameters;
        }
    }
}
