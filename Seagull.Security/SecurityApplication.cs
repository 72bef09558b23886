namespace Seagull.Security
{
	/// <summary>
	/// The applications whose rights the security settings hold. The value is the number of the
	/// application's ApplicationRights entry in SecuritySettings.xml.
	/// </summary>
	public enum SecurityApplication : uint
	{
		Dispatcher = 1,
		Vault = 2,
		CheckIn = 3,
		PrintStation = 4,
		BarTender = 5,
		Integration = 6,
		AdministrationConsole = 7,
		HistoryExplorer = 8,
		/// <summary>Rights to move library files into each workflow state; the bit is the state's ID.</summary>
		FileState = 11,
		Security = 14,
	}
}
