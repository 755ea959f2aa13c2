namespace NcsDummy
{
	/// <summary>
	/// What a data block of an NCS Expert file holds (see BlockReader); a module function takes
	/// its type from the same block.
	/// </summary>
	public enum Types
	{
		Unknown,
		Keyword,
		Group6,
		Group7,
		Group8,
		Unoccupied,
		Property,
		Function,
		Parameter,
		ParameterContinuation
	}

	/// <summary>
	/// The lists the program reads and exports.
	/// </summary>
	public enum ListTypes
	{
		FunctionKeywords,
		ParameterKeywords,
		ModuleFunctions,
		TraceFunctions,
		TraceFunctions2,
		TraceDifferences
	}

	public enum ExportSorting
	{
		None,
		Keyword,
		HexCode
	}

	public enum ExportTypes
	{
		TextFile
	}

	/// <summary>
	/// Names used when counting the entries of a list in the log.
	/// </summary>
	public enum TypeNames
	{
		Group,
		Unoccupied,
		Parameter,
		Property,
		Function
	}

	/// <summary>
	/// Function keywords translate in upper case, parameter keywords in lower case.
	/// </summary>
	public enum KeywordTypes
	{
		Function,
		Parameter,
		UpperCase = Function
	}
}
