using System;
using System.IO.MemoryMappedFiles;

namespace Seagull.Performance.SharedMemoryCounters
{
	/// <summary>
	/// MemoryPerformanceCounterReader class used to get teh performance counter value.
	/// </summary>
	public class MemoryPerformanceCounterReader : MemoryPerformanceCounter, IPerformanceCounterReader
	{
		internal MemoryPerformanceCounterReader(String group, String name, MemoryMappedViewAccessor memoryMappedViewer)
			: base(group, name, memoryMappedViewer)
		{
		}

		/// <summary>
		/// Gets the value for the last read of the counter value.
		/// </summary>
		/// <returns>
		/// Returns the last read value.
		/// </returns>
		public float NextValue()
		{
			// The stored long is returned as a float, which is exact only up to 2^24. For example,
			// 16777217 reads back as 16777216.
			return (float)_sharedMemoryViewer.ReadInt64(0);
		}
	}
}
