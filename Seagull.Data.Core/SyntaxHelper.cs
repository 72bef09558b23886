namespace Seagull.Data.Core
{
	/// <summary>
	/// The syntax a connection's SQL uses around names.
	/// </summary>
	public class SyntaxHelper
	{
		/// <summary>
		/// The text that opens a quoted name, such as "[" or "\""; null or empty when names are not quoted.
		/// </summary>
		public string BeginQuote { get; set; }

		/// <summary>
		/// The text that closes a quoted name.
		/// </summary>
		public string EndQuote { get; set; }
	}
}
