/*
 * Keeps a running mean of every value passed to UpdateValue and stores that mean, rounded to a
 * whole number, in the system counter through the base writer; increment, decrement and add calls
 * do nothing.
 */
using System;
using System.Diagnostics;

namespace Seagull.Performance.SystemCounters
{
	/// <summary>
	/// AveragePerformanceCounterWriter class that is used to update average counter values.
	/// </summary>
	public class AveragePerformanceCounterWriter : PerformanceCounterWriter
	{
		#region Member Variables
		private Boolean _disposed;
		private Double _averageValue;
		private Int64 _count;
		#endregion

		internal AveragePerformanceCounterWriter(PerformanceCounter counter, PerformanceCounterDefinition definition) : base(counter, definition)
		{
		}

		public override void IncrementBy(Int64 value)
		{
			// no op
		}

		public override void Decrement()
		{
			// no op
		}


		public override void Increment()
		{
			// no op
		}

		public override void UpdateValue(Int64 value)
		{
			if (_disposed)
				throw new ObjectDisposedException("Average Performance counter has been disposed.");

			// Prefix ++ raises the count before dividing: mean 4 over 2 values, then 7, gives (8 +
			// 7) / 3 = 5.
			_averageValue = ((_averageValue * _count) + value) / ++_count;
			base.UpdateValue(Convert.ToInt64(_averageValue));
		}

		public override void UpdateValue(Double value)
		{
			if (_disposed)
				throw new ObjectDisposedException("Average Performance counter has been disposed.");

			_averageValue = ((_averageValue * _count) + value) / ++_count;
			base.UpdateValue(Convert.ToInt64(_averageValue));
		}

		protected override void Dispose(bool disposing)
		{
			// Lets a repeated Dispose skip the base, which already closed the counter.
			if (_disposed)
				return;

			base.Dispose(disposing);

			_disposed = true;
		}
	}
}
