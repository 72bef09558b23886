using System;
using System.Linq;
using System.Diagnostics;

namespace Seagull.Performance.SystemCounters
{
	/// <summary>
	/// Represents a single instance of a system performance counter for reading values from the counter.
	/// </summary>
	public class PerformanceCounterReader : IDisposable, IPerformanceCounterReader
	{
		#region Member Variables

		private PerformanceCounter _counter;

		private Boolean disposed;
		#endregion

		/// <summary>
		/// Initializes a new instance of the PerformanceCounterReader that is linked to the specfied PerformanceCounter to interface with.
		/// </summary>
		/// <param name="counter">
		/// The underlying PerformanceCounter to use with the counter reader.
		/// </param>
		internal PerformanceCounterReader(PerformanceCounter counter)
		{
			// The reader owns the counter and closes it on Dispose.
			_counter = counter;
		}

		/// <summary>
		/// Retrieves a new performance counter sample.
		/// </summary>
		/// <returns>
		/// The next performance counter sample value.
		/// </returns>
		public CounterSample NextSample()
		{
			if (disposed)
				throw new ObjectDisposedException("This performance counter reader has been disposed.");

			// This is a raw sample. Pass two samples to CounterSample.Calculate to get a computed
			// value.
			return _counter.NextSample();
		}

		/// <summary>
		/// Gets a new performance counter value.
		/// </summary>
		/// <returns>
		/// The next performance counter value.
		/// </returns>
		public float NextValue()
		{
			if (disposed)
				throw new ObjectDisposedException("This performance counter reader has been disposed.");

			// For calculated types such as RateOfCountsPerSecond32, the first call returns 0
			// because a value needs two samples. Callers read at intervals.
			return _counter.NextValue();
		}
		#region Idisposable Member
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposed)
				return;

			if (disposing)
				_counter.Close();

			disposed = true;
		}

		#endregion
	}
}
