/*
 * Checks counter groups backed by a named shared memory file: one group is created and holds the
 * writers, a second is opened under the same name with the same definitions and holds the readers,
 * and the values written through the first are read through the second. The nested using blocks
 * keep the creating group open for as long as the readers are used. Average counters get their own
 * writer type, and reading one gives the mean of the values supplied.
 */
using System;
using System.Collections.Generic;
using Seagull.Performance.SharedMemoryCounters;
using Xunit;

namespace Seagull.Performance.Tests
{
	public class SharedMemoryCounterTests
	{
		/// <summary>
		/// One plain count and one average, enough to cover both writer kinds.
		/// </summary>
		private static readonly PerformanceCounterDefinition Jobs = new PerformanceCounterDefinition("Jobs", "Jobs queued", PerformanceCounterType.NumberOfItems);
		private static readonly PerformanceCounterDefinition RunTime = new PerformanceCounterDefinition("Run Time", "Mean run time", PerformanceCounterType.Average);

		[Fact]
		public void WritersInOneGroupAreReadThroughAnotherOpenedByName()
		{
			// A dashless GUID names the shared file, so no two tests or runs share one.
			string name = Guid.NewGuid().ToString("N");
			var definitions = new List<PerformanceCounterDefinition> { Jobs, RunTime };
			using (MemoryPerformanceCounterGroup writers = MemoryPerformanceManager.CreateMemoryPerformanceCounterGroup(name, definitions))
			using (MemoryPerformanceCounterGroup readers = MemoryPerformanceManager.OpenMemoryPerformanceCounterGroup(name, definitions))
			{
				MemoryPerformanceCounterWriter jobs = writers.GetMemoryPerformanceCounterWriter(Jobs);
				// Trace: set to 2, plus 1 is 3, plus 10 is 13, minus 1 is 12, the value read
				// below.
				jobs.UpdateValue(2L);
				jobs.Increment();
				jobs.IncrementBy(10);
				jobs.Decrement();

				MemoryPerformanceCounterWriter runTime = writers.GetMemoryPerformanceCounterWriter(RunTime);
				Assert.IsType<MemoryAveragePerformanceCounterWriter>(runTime);
				// The reader below expects 20, the mean of 10, 20 and 30.
				runTime.UpdateValue(10L);
				runTime.UpdateValue(20L);
				runTime.Increment();
				runTime.UpdateValue(30.0);

				Assert.Equal(12f, readers.GetMemoryPerformanceCounterReader(Jobs).NextValue());
				Assert.Equal(20f, readers.GetMemoryPerformanceCounterReader(RunTime).NextValue());
				// Each group hands out only the side it was made for and returns null for the
				// other, rather than throwing.
				Assert.Null(readers.GetMemoryPerformanceCounterWriter(Jobs));
				Assert.Null(writers.GetMemoryPerformanceCounterReader(Jobs));
				Assert.Equal(2, readers.GetAllCounters().Count);
			}
		}

		[Fact]
		public void GroupsNeedANameCountersAndAnExistingFileToOpen()
		{
			var definitions = new List<PerformanceCounterDefinition> { Jobs };
			// An empty name, an empty definition list, and opening a name no group created all
			// fail; the last two fail with PerformanceException.
			Assert.Throws<ArgumentException>(() => MemoryPerformanceManager.CreateMemoryPerformanceCounterGroup("", definitions));
			Assert.Throws<PerformanceException>(() => MemoryPerformanceManager.CreateMemoryPerformanceCounterGroup("empty", new List<PerformanceCounterDefinition>()));
			Assert.Throws<PerformanceException>(() => MemoryPerformanceManager.OpenMemoryPerformanceCounterGroup(Guid.NewGuid().ToString("N"), definitions));
		}
	}
}
