using System;
using System.Diagnostics;

namespace Seagull.Performance.SystemCounters
{
	/// <summary>
	/// Performance counter class that handles the writing of performance count values.
	/// </summary>
	public class PerformanceCounterWriter : IDisposable, IPerformanceCounterWriter
	{
		#region Member Variables

		private PerformanceCounter _counter;
		private Boolean _disposed;
		#endregion
		
		/// <summary>
		/// Initializes a new instance of the PerformanceCounterWriter class with the specified performance counter 
		/// and definition.
		/// </summary>
		internal PerformanceCounterWriter(PerformanceCounter counter, PerformanceCounterDefinition definition)
		{
			_counter = counter;
			// Setting RawValue resets the system counter to 0 each time a writer is created,
			// including values written by other writers. It also opens the counter, so a counter
			// that cannot be written fails here.
			_counter.RawValue = 0;
			Definition = definition;
		}

		/// <summary>
		/// Gets the preformance counter category.
		/// </summary>
		public string Category
		{
			get
			{
				return _counter.CategoryName;
			}
		}

		/// <summary>
		/// Gets the performance counter definition that created this writer.
		/// </summary>
		public PerformanceCounterDefinition Definition { get; private set; }

		/// <summary>
		/// Decrements the performance counter value by one.
		/// </summary>
		public virtual void Decrement()
		{
			// PerformanceCounter's Increment, Decrement and IncrementBy change the value
			// atomically. Setting RawValue does not.
			_counter.Decrement();
		}

		/// <summary>
		/// Increments the performance counter by one.
		/// </summary>
		public virtual void Increment()
		{
			_counter.Increment();
		}

		/// <summary>
		/// Increments the performance counter by the specified amount.
		/// </summary>
		/// <param name="value">
		/// the amount to increment the performance counter by.
		/// </param>
		public virtual void IncrementBy(Int64 value)
		{
			_counter.IncrementBy(value);
		}

		public virtual void UpdateValue(Int64 value)
		{
			_counter.RawValue = value;
		}

		public virtual void UpdateValue(Double value)
		{
			// Rounds to the nearest integer, ties to even. A double outside the long range throws
			// OverflowException.
			_counter.RawValue = Convert.ToInt64(value);
		}
		#region Idisposable Member
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes the PerformanceCounter and releases all resources.
		/// </summary>
		/// <param name="disposing">
		/// True to release managed instance variables or false to only release unmanaged resources.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			if (_disposed)
				return;

			// Close releases the underlying PerformanceCounter. Repeated Dispose calls are
			// ignored.
			if (disposing)
				_counter.Close();

			_disposed = true;
		}

		#endregion



	}
}
