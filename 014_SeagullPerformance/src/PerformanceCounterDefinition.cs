using System;

namespace Seagull.Performance
{
	/// <summary>
	/// Represents the definition of a performance counter.
	/// </summary>
	public class PerformanceCounterDefinition
	{
		/// <summary>
		/// Initializes a new instance of the PerformanceCounterDefinition class with the specified name, help text, and counter type.
		/// </summary>
		/// <param name="counterName">
		/// The name of the performance counter.
		/// </param>
		/// <param name="counterHelp">
		///  The help text for the performance counter.
		/// </param>
		/// <param name="type">
		///  The counter type for the performance counter 
		/// </param>
		public PerformanceCounterDefinition(string counterName, string counterHelp, PerformanceCounterType type)
		{
			CounterName = counterName;
			CounterHelp = counterHelp;
			Type = type;
		}

		/// <summary>
		/// Initializes a new instance of the PerformanceCounterDefinition class with the specified name.
		/// </summary>
		/// <param name="counterName">
		/// The name of the performance counter.
		/// </param>
		public PerformanceCounterDefinition(string counterName)
		{
			// Only the name is set, so CounterHelp stays null and Type keeps the enum's default
			// value. InstallPerformanceCategory rejects a definition with no help text, so
			// CounterHelp must be set before installing.
			CounterName = counterName;
		}

		/// <summary>
		/// Gets or sets the performance counter name.
		/// </summary>
		public string CounterName { get; set; }

		/// <summary>
		/// Gets or sets the help text for the counter.
		/// </summary>
		public string CounterHelp { get; set; }

		/// <summary>
		/// Gets or sets the performance counter type.
		/// </summary>
		public PerformanceCounterType Type { get; set; }
	}
}
