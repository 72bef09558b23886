/*
 * Writes a counter value as a 64-bit integer at offset 0 of the shared memory view held by the
 * base class; UpdateValue overwrites it, while the other methods read the current value and write
 * back the changed one.
 */
using System;
using System.IO.MemoryMappedFiles;

namespace Seagull.Performance.SharedMemoryCounters
{
	/// <summary>
	/// MemoryPerformammceCounter class used to update the performance counter value.
	/// </summary>
	public class MemoryPerformanceCounterWriter : MemoryPerformanceCounter, IPerformanceCounterWriter
	{
		internal MemoryPerformanceCounterWriter(String group, String name, MemoryMappedViewAccessor memoryMappedViewer)
			: base(group, name, memoryMappedViewer)
		{
		}

		public virtual void UpdateValue(long value)
		{
			_sharedMemoryViewer.Write(0, value);
		}

		public virtual void UpdateValue(double value)
		{
			// Rounds to the nearest long (2.5 becomes 2) and routes through the virtual long
			// overload.
			UpdateValue(Convert.ToInt64(value));
		}

		public virtual void Increment()
		{
			long current = _sharedMemoryViewer.ReadInt64(0);
			_sharedMemoryViewer.Write(0, ++current);
		}

		public virtual void Decrement()
		{
			long current = _sharedMemoryViewer.ReadInt64(0);
			_sharedMemoryViewer.Write(0, --current);
		}

		public virtual void IncrementBy(Int64 value)
		{
			long current = _sharedMemoryViewer.ReadInt64(0);
			_sharedMemoryViewer.Write(0, current + value);
		}
	}
}
