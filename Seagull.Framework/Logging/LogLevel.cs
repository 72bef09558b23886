namespace Seagull.Framework.Logging
{
	/// <summary>
	/// Severity of a log entry. Trace to Error carry the numbers of the integration action message levels;
	/// the names NLog renders for <c>${level}</c> parse back into this type.
	/// </summary>
	public enum LogLevel
	{
		/// <summary>Debugging detail, the lowest level.</summary>
		Debug = 0,
		/// <summary>Tracing detail.</summary>
		Trace = 1,
		/// <summary>Information.</summary>
		Info = 2,
		/// <summary>A message meant for the user; written as Info.</summary>
		Message = Info,
		/// <summary>Warning.</summary>
		Warning = 3,
		/// <summary>Warning, under the name NLog renders.</summary>
		Warn = Warning,
		/// <summary>Error.</summary>
		Error = 4,
	}
}
