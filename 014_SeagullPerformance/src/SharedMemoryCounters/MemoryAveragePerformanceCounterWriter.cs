using System;
using System.IO.MemoryMappedFiles;

namespace Seagull.Performance.SharedMemoryCounters
{
	/// <summary>
	/// MemoryAveragePerformanceCounterWriter class uses to update a performance counter value using the 
	/// average calculation.
	/// </summary>
	public class MemoryAveragePerformanceCounterWriter : MemoryPerformanceCounterWriter
	{
		#region Member Variables
		private Boolean _disposed;
		private Double _averageValue;
		/// <summary>
		/// The averaging state belongs to this writer instance. Two writers on the same shared
		/// value each write the mean of their own updates.
		/// </summary>
		private Int64 _count;
		#endregion

		internal MemoryAveragePerformanceCounterWriter(String group, String name, MemoryMappedViewAccessor memoryMappedViewer)
			: base(group, name, memoryMappedViewer)
		{
		}

		/// <summary>
		/// This method is not supported for an average performance counter.
		/// </summary>
		/// <param name="value"></param>		
		public override void IncrementBy(Int64 value)
		{
			// no op
		}

		/// <summary>
		/// Increment, Decrement and IncrementBy do nothing, so the stored average changes only
		/// through UpdateValue.
		/// </summary>
		public override void Decrement()
		{
			// no op
		}


		public override void Increment()
		{
			// no op
		}

		/// <summary>
		/// Updates the performance counter value.
		/// </summary>
		/// <param name="value">
		/// The new value that is to be calculated as an average.
		/// </param>
		public override void UpdateValue(Int64 value)
		{
			if (_disposed)
				throw new ObjectDisposedException("Average Performance counter has been disposed.");

			// Running mean. C# evaluates left to right, so the product uses the old count before
			// ++_count. After 10 and 20 the mean is 15; adding 30 gives (15*2+30)/3 = 20. Only the
			// rounded mean is written, while _averageValue keeps the exact one.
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
			if (_disposed)
				return;

			base.Dispose(disposing);

			_disposed = true;
		}
	}
}
