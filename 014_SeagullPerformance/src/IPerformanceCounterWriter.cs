using System;

namespace Seagull.Performance
{
	/// <summary>
	/// Writes the value of a performance counter.
	/// </summary>
	public interface IPerformanceCounterWriter
	{
		void UpdateValue(Int64 value);

		void UpdateValue(Double value);

		void Increment();

		void Decrement();

		void IncrementBy(Int64 value);
	}
}
