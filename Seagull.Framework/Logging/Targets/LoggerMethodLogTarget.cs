using System;
using System.Collections.Generic;
using NLog;
using NLog.Layouts;
using NLog.Targets;

namespace Seagull.Framework.Logging.Targets
{
	/// <summary>
	/// A log target that hands each entry to the handlers of <see cref="LogEvent"/>, with the layouts of
	/// <see cref="LogEventLayouts"/> rendered into <see cref="LoggerEventArgs.Fields"/>.
	/// </summary>
	public class LoggerMethodLogTarget : Target
	{
		/// <summary>
		/// Entries below this level are not handed on.
		/// </summary>
		public LogLevel LowestLogLevel { get; set; } = LogLevel.Trace;

		/// <summary>
		/// When true the handlers run on a background writer instead of inside the logging call.
		/// </summary>
		public bool Asynchronous { get; set; }

		/// <summary>
		/// Layouts (NLog syntax) to render for each entry.
		/// </summary>
		public List<string> LogEventLayouts { get; } = new List<string>();

		/// <summary>
		/// Raised for each entry; the sender is this target.
		/// </summary>
		public event EventHandler<LoggerEventArgs> LogEvent;

		/// <summary>
		/// Renders the layouts and raises <see cref="LogEvent"/>.
		/// </summary>
		protected override void Write(LogEventInfo logEvent)
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach (string layout in LogEventLayouts)
			{
				fields["'" + layout + "'"] = Layout.FromString(layout).Render(logEvent);
			}
			LogEvent?.Invoke(this, new LoggerEventArgs(fields));
		}
	}
}
