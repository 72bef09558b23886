using Seagull.Services.Integration.Contracts.Messaging;

namespace Seagull.Services.Integration.Client.Messaging
{
	/// <summary>
	/// Converts log level names to message severities.
	/// </summary>
	public static class AutomationMessageSeverityLevelHelper
	{
		/// <summary>
		/// The severity of a log level name as the logger writes it (Trace, Debug, Info, Warn, Error,
		/// Fatal) or as a severity is named; any case. Unknown names are errors.
		/// </summary>
		public static AutomationMessageSeverityLevelContract FromString(string level)
		{
			switch ((level ?? string.Empty).Trim().ToLowerInvariant())
			{
				case "trace":
				case "debug":
					return AutomationMessageSeverityLevelContract.Trace;
				case "info":
				case "information":
					return AutomationMessageSeverityLevelContract.Information;
				case "warn":
				case "warning":
					return AutomationMessageSeverityLevelContract.Warning;
				default:
					return AutomationMessageSeverityLevelContract.Error;
			}
		}
	}
}
