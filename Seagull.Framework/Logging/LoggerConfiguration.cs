using System.Collections.Generic;
using NLog.Config;
using NLog.Targets;
using NLog.Targets.Wrappers;
using Seagull.Framework.Logging.Targets;

namespace Seagull.Framework.Logging
{
	/// <summary>
	/// The logging configuration: what the NLog configuration file says, plus the targets added in code.
	/// </summary>
	public class LoggerConfiguration
	{
		/// <summary>
		/// Targets to add to the configuration read from the file when <see cref="Initialize"/> runs.
		/// </summary>
		public List<Target> Targets { get; } = new List<Target>();

		/// <summary>
		/// Reads the configuration file, adds <see cref="Targets"/> (each receiving every logger from its
		/// lowest level up) and makes the result the active configuration.
		/// </summary>
		public void Initialize()
		{
			LoggingConfiguration config = NLog.LogManager.Configuration ?? new LoggingConfiguration();
			foreach (Target target in Targets)
			{
				NLog.LogLevel minLevel = NLog.LogLevel.Trace;
				Target written = target;
				LoggerMethodLogTarget methodTarget = target as LoggerMethodLogTarget;
				if (methodTarget != null)
				{
					minLevel = Log.ToNLogLevel(methodTarget.LowestLogLevel);
					if (methodTarget.Asynchronous)
					{
						written = new AsyncTargetWrapper(target.Name + "_async", target);
					}
				}
				config.AddTarget(written.Name ?? target.Name, written);
				config.LoggingRules.Add(new LoggingRule("*", minLevel, written));
			}
			NLog.LogManager.Configuration = config;
		}
	}
}
