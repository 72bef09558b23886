namespace Seagull.BtSystem.Support
{
	/// <summary>
	/// How a suite program is offered for the licensed edition.
	/// </summary>
	public enum ApplicationVisiblity
	{
		/// <summary>The edition does not include the program.</summary>
		HIDDEN,
		/// <summary>The program runs as a trial.</summary>
		TEST,
		/// <summary>The edition includes the program.</summary>
		VISIBLE,

		Hide = HIDDEN,
		ReadOnly = TEST,
		Show = VISIBLE,
	}
}
