using System;
using System.Collections.Generic;

namespace Seagull.Framework.Logging
{
	/// <summary>
	/// One log entry as handed to a method target: each layout of the target, in single quotes, maps to its
	/// rendered text (for example <c>'${message}'</c>).
	/// </summary>
	public class LoggerEventArgs : EventArgs
	{
		/// <summary>
		/// Creates the event data.
		/// </summary>
		public LoggerEventArgs(Dictionary<string, string> fields)
		{
			Fields = fields;
		}

		/// <summary>
		/// Rendered layouts keyed by the quoted layout text.
		/// </summary>
		public Dictionary<string, string> Fields { get; private set; }
	}
}
