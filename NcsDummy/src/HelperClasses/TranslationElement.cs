namespace NcsDummy.HelperClasses
{
    /// <summary>
    /// A keyword and its translation, one line of the translations file.
    /// </summary>
    public struct TranslationElement
    {
        private string _keyword;
        private string _translation;

        public TranslationElement(string keyword, string translation)
        {
            _keyword = keyword;
            _translation = translation;
        }

        public string Keyword { get { return _keyword; } }

        public string Translation { get { return _translation; } }
    }
}
