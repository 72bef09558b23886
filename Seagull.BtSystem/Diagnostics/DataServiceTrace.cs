using System;
using System.Diagnostics;
using System.Text;

namespace Seagull.BtSystem.Diagnostics
{
	/// <summary>
	/// Trace output of the system data service. Entries go to the "BtSystem" trace source, which
	/// the service's .config file routes (event log, file, ...); the message number and category
	/// lead every entry.
	/// </summary>
	public static class DataServiceTrace
	{
		public const string CategoryBtSystemService = "BtSystem Service";

		private static readonly TraceSource _source = new TraceSource("BtSystem", SourceLevels.Warning);

		public static void TraceError(MsgNum msgNum, string category, Exception ex)
		{
			Write(TraceEventType.Error, msgNum, category, null, ex);
		}

		public static void TraceError(MsgNum msgNum, string category, string message, Exception ex)
		{
			Write(TraceEventType.Error, msgNum, category, message, ex);
		}

		/// <summary>
		/// For failures of the database itself, where a trace sink that logs into the system
		/// database must not be tried; the entry carries no category.
		/// </summary>
		public static void TraceErrorNoDb(MsgNum msgNum, string message, Exception ex)
		{
			Write(TraceEventType.Error, msgNum, null, message, ex);
		}

		public static void TraceWarning(MsgNum msgNum, string category, Exception ex)
		{
			Write(TraceEventType.Warning, msgNum, category, null, ex);
		}

		public static void TraceVerbose(MsgNum msgNum, string category, string message)
		{
			Write(TraceEventType.Verbose, msgNum, category, message, null);
		}

		public static void TraceVerbose(MsgNum msgNum, string category, string message, Exception ex)
		{
			Write(TraceEventType.Verbose, msgNum, category, message, ex);
		}

		/// <summary>
		/// The messages of the exception and of all its inner exceptions, one per line.
		/// </summary>
		public static string ExceptionCompositeMessage(Exception ex)
		{
			StringBuilder text = new StringBuilder();
			for (Exception e = ex; e != null; e = e.InnerException)
			{
				if (text.Length > 0)
					text.AppendLine();
				text.Append(e.Message);
			}
			return text.ToString();
		}

		private static void Write(TraceEventType type, MsgNum msgNum, string category, string message, Exception ex)
		{
			StringBuilder text = new StringBuilder();
			if (category != null)
				text.Append(category).Append(": ");
			text.Append(message);
			if (ex != null)
				text.Append(ExceptionCompositeMessage(ex));
			_source.TraceEvent(type, (int)msgNum, text.ToString());
		}
	}
}
