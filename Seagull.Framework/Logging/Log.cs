using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Seagull.Framework.Logging
{
	/// <summary>
	/// Writes log entries through NLog. Where they go (files, event log, method targets) is decided by the
	/// NLog configuration file and by <see cref="LoggerConfiguration"/>.
	/// </summary>
	public class Log
	{
		private readonly NLog.Logger _logger;

		/// <summary>
		/// Creates a log named after the class that creates it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Log()
		{
			Type caller = new StackFrame(1, false).GetMethod()?.DeclaringType;
			_logger = NLog.LogManager.GetLogger(caller != null ? caller.FullName : "Seagull");
		}

		/// <summary>Writes a trace entry.</summary>
		public void Trace(string format, params object[] args)
		{
			Write(LogLevel.Trace, null, format, args);
		}

		/// <summary>Writes an information entry.</summary>
		public void Info(string format, params object[] args)
		{
			Write(LogLevel.Info, null, format, args);
		}

		/// <summary>Writes a warning entry.</summary>
		public void Warning(string format, params object[] args)
		{
			Write(LogLevel.Warning, null, format, args);
		}

		/// <summary>Writes an error entry.</summary>
		public void Error(string format, params object[] args)
		{
			Write(LogLevel.Error, null, format, args);
		}

		/// <summary>
		/// Reports a broken assumption of the calling code: written as an error entry.
		/// </summary>
		public void Assert(string format, params object[] args)
		{
			Write(LogLevel.Error, null, "Assertion failed: " + format, args);
		}

		/// <summary>
		/// Writes an entry with extra properties, which layouts read as <c>${event-context:item=Name}</c>.
		/// </summary>
		public void Write(LogLevel level, IDictionary<string, object> properties, string format, params object[] args)
		{
			NLog.LogLevel nlogLevel = ToNLogLevel(level);
			if (!_logger.IsEnabled(nlogLevel))
			{
				return;
			}
			string message = args == null || args.Length == 0 ? format : string.Format(CultureInfo.CurrentCulture, format, args);
			NLog.LogEventInfo logEvent = new NLog.LogEventInfo(nlogLevel, _logger.Name, message);
			if (properties != null)
			{
				foreach (KeyValuePair<string, object> property in properties)
				{
					logEvent.Properties[property.Key] = property.Value;
				}
			}
			_logger.Log(logEvent);
		}

		/// <summary>
		/// Maps a level to the NLog level it is written at.
		/// </summary>
		internal static NLog.LogLevel ToNLogLevel(LogLevel level)
		{
			switch (level)
			{
				case LogLevel.Debug:
					return NLog.LogLevel.Debug;
				case LogLevel.Trace:
					return NLog.LogLevel.Trace;
				case LogLevel.Warning:
					return NLog.LogLevel.Warn;
				case LogLevel.Error:
					return NLog.LogLevel.Error;
				default:
					return NLog.LogLevel.Info;
			}
		}
	}
}
