namespace Seagull.BtSystem.Support
{
	/// <summary>
	/// Settings the system data code shares within a process.
	/// </summary>
	public class Settings
	{
		private static readonly Settings _current = new Settings();

		public static Settings CurrentSettings
		{
			get { return _current; }
		}

		/// <summary>
		/// Seconds a database command may run; 30, as ADO.NET's own default.
		/// </summary>
		public int DbCommandTimeout { get; set; } = 30;
	}
}
