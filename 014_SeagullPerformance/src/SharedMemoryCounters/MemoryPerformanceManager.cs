using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;

namespace Seagull.Performance.SharedMemoryCounters
{
	/// <summary>
	/// Performance manager that keeps counter values in a named shared memory file, so that one
	/// process writes them and others read them.
	/// </summary>
	public static class MemoryPerformanceManager
	{
		/// <summary>
		/// Each counter value is a long at its own offset of the shared file.
		/// </summary>
		private const int CounterSize = sizeof(Int64);

		/// <summary>
		/// Creates the shared memory file of a counter group and a writer for each definition.
		/// </summary>
		/// <param name="groupName">
		/// The name of the group, which is also the name of the shared memory file.
		/// </param>
		/// <param name="counterDefinitionList">
		/// The counters of the group, in the order their values are kept in the file.
		/// </param>
		/// <returns>
		/// A group that holds a writer for each counter; an Average counter gets a MemoryAveragePerformanceCounterWriter.
		/// </returns>
		public static MemoryPerformanceCounterGroup CreateMemoryPerformanceCounterGroup(String groupName, List<PerformanceCounterDefinition> counterDefinitionList)
		{
			MemoryMappedFile file = MemoryMappedFile.CreateOrOpen(GetMapName(groupName), GetCapacity(counterDefinitionList));
			return BuildGroup(groupName, file, counterDefinitionList, (definition, view) => definition.Type == PerformanceCounterType.Average
				? new MemoryAveragePerformanceCounterWriter(groupName, definition.CounterName, view)
				: new MemoryPerformanceCounterWriter(groupName, definition.CounterName, view));
		}

		/// <summary>
		/// Opens the shared memory file of an existing counter group and a reader for each definition.
		/// </summary>
		/// <param name="groupName">
		/// The name the group was created with.
		/// </param>
		/// <param name="counterDefinitionList">
		/// The counters of the group, in the order they were created.
		/// </param>
		/// <returns>
		/// A group that holds a reader for each counter.
		/// </returns>
		public static MemoryPerformanceCounterGroup OpenMemoryPerformanceCounterGroup(String groupName, List<PerformanceCounterDefinition> counterDefinitionList)
		{
			MemoryMappedFile file;
			try
			{
				file = MemoryMappedFile.OpenExisting(GetMapName(groupName), MemoryMappedFileRights.ReadWrite);
			}
			catch (Exception exception)
			{
				throw new PerformanceException(String.Format("Counter group {0} does not exist.  It must be created first before you are able to use it.", groupName), exception);
			}

			return BuildGroup(groupName, file, counterDefinitionList, (definition, view) => new MemoryPerformanceCounterReader(groupName, definition.CounterName, view));
		}

		private static MemoryPerformanceCounterGroup BuildGroup(String groupName, MemoryMappedFile file, List<PerformanceCounterDefinition> counterDefinitionList,
			Func<PerformanceCounterDefinition, MemoryMappedViewAccessor, MemoryPerformanceCounter> createCounter)
		{
			MemoryPerformanceCounterGroup group = new MemoryPerformanceCounterGroup(groupName, file);
			for (int index = 0; index < counterDefinitionList.Count; index++)
				group.AddCounter(createCounter(counterDefinitionList[index], file.CreateViewAccessor(index * CounterSize, CounterSize)));

			return group;
		}

		private static String GetMapName(String groupName)
		{
			if (String.IsNullOrEmpty(groupName))
				throw new ArgumentException("Group name must not be empty or null.");

			return groupName;
		}

		private static long GetCapacity(List<PerformanceCounterDefinition> counterDefinitionList)
		{
			if (counterDefinitionList == null || counterDefinitionList.Count == 0)
				throw new PerformanceException("A counter group needs at least one counter definition.");

			return counterDefinitionList.Count * CounterSize;
		}
	}
}
