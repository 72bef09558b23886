namespace Seagull.Data.TextFileClient
{
	/// <summary>
	/// What separates the fields of a text file's records.
	/// </summary>
	public enum DelimitationType
	{
		/// <summary>
		/// Commas, with no field in quotes.
		/// </summary>
		Commas,

		/// <summary>
		/// Tabs.
		/// </summary>
		Tabs,

		/// <summary>
		/// Commas, with fields in double quotes (a comma in quotes is part of the field).
		/// </summary>
		QuotesAndCommas,

		/// <summary>
		/// Another character, given apart.
		/// </summary>
		Consecutive
	}
}
