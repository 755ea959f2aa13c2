/*
 * Holds a chassis's keywords and, as each one is inserted, records the longest hex-code string,
 * description and translation seen so far, so the widths are known without scanning the list
 * again. Lookups by description or hex code scan the list in order and use the first match.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace NcsDummy
{
	/// <summary>
	/// The function or parameter keywords of a chassis. The widths only grow as keywords are added.
	/// </summary>
	public class Keywords : Collection<Keyword>
	{
		#region Private Fields

		private int _maxlengthhexcode = 0;
		private int _maxlengthdescription = 0;
		private int _maxlengthtranslation = 0;

		#endregion Private Fields

		#region Properties

		public int MaxLengthHexCode { get { return _maxlengthhexcode; } }

		public int MaxLengthDescription { get { return _maxlengthdescription; } }

		public int MaxLengthTranslation { get { return _maxlengthtranslation; } }

		/// <summary>
		/// First throws InvalidOperationException when nothing matches, so check with Contains
		/// beforehand; with duplicates the earliest inserted keyword wins.
		/// </summary>
		public Keyword this[string keyword] { get { return this.First(item => item.Description == keyword); } }

		public Keyword this[HexCode hexcode] { get { return this.First(item => item.HexCode == hexcode); } }

		#endregion Properties

		#region Methods

		protected override void InsertItem(int index, Keyword keyword)
		{
			base.InsertItem(index, keyword);

			// Only Add and Insert reach here; an item replaced through the int indexer or removed
			// leaves the widths unchanged.
			if (keyword.HexCode.StringLength > _maxlengthhexcode) _maxlengthhexcode = keyword.HexCode.StringLength;
			if (keyword.Description.Length > _maxlengthdescription) _maxlengthdescription = keyword.Description.Length;
			// A null translation is skipped and so counts as width zero.
			if (keyword.Translation != null && keyword.Translation.Length > _maxlengthtranslation) _maxlengthtranslation = keyword.Translation.Length;
		}

		public bool Contains(string keyword)
		{
			return this.Any(item => item.Description == keyword);
		}

		public bool Contains(HexCode hexcode)
		{
			return this.Any(item => item.HexCode == hexcode);
		}

		#endregion Methods
	}
}
