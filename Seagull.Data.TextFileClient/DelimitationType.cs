namespace Seagull.Data.TextFileClient
{
	/// <summary>
	/// What separates the fields of a text file's records.
	/// </summary>
	public enum DelimitationType
	{
		Comma,
		Tab,
		SpaceBar,
		/// <summary>
		/// Another character, given apart.
		/// </summary>
		Custom
	}
}
