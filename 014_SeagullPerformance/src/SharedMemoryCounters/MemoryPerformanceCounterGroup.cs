using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.MemoryMappedFiles;

namespace Seagull.Performance.SharedMemoryCounters
{
    /// <summary>
    /// MemoryPerformanceCounterGroup contains one or more MemoryPerformanceCounters.
    /// </summary>
    public class MemoryPerformanceCounterGroup : IDisposable
    {
        #region Member variables
        
        private MemoryMappedFile _memoryFile;            
        private Boolean _disposed;                        
        /// <summary>
        /// Keyed by counter name. It holds readers and writers alike, so the typed getters return
        /// null when the stored counter is of the other kind.
        /// </summary>
        private Dictionary<String, MemoryPerformanceCounter> _performanceWriters = new Dictionary<string, MemoryPerformanceCounter>();
        #endregion
        /// <summary>
        /// Initializes a new instance of the MemoryPerformanceCounterGroup class.
        /// </summary>
        /// <param name="groupName">
        /// The name to givethis performance counter group.
        /// </param>
        /// <param name="sharedFile">
        /// The MemoryMappedFile to use to store the performance counter values in.
        /// </param>
        internal MemoryPerformanceCounterGroup(string groupName, MemoryMappedFile sharedFile)
        {
            GroupName = groupName;
            _memoryFile = sharedFile;
        }

        /// <summary>
        /// Gets the name of the performance counter.
        /// </summary>
        public String GroupName { get; private set; }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key, so each counter name can be
        /// added only once per group.
        /// </summary>
        internal void AddCounter(MemoryPerformanceCounter counter)
        {
            _performanceWriters.Add(counter.Name, counter);
        }

        /// <summary>
        /// Gets a MemoryPerformanceCounterWriter from the specified PerformanceCounterDefinition.
        /// </summary>
        /// <param name="counterDefinition">
        /// The definition of the performance counter to get.
        /// </param>
        /// <returns>
        /// a MemoryPerformanceCounterWriter from the specified PerformanceCounterDefinition or null if the performance counter is not found in this group.
        /// </returns>
        public MemoryPerformanceCounterWriter GetMemoryPerformanceCounterWriter(PerformanceCounterDefinition counterDefinition)
        {
            // Returns null when the name is unknown, and also when the stored counter is not a
            // writer, because the 'as' cast fails. MemoryAveragePerformanceCounterWriter derives
            // from the writer class, so it is returned here too.
            if (_performanceWriters.ContainsKey(counterDefinition.CounterName))
                return _performanceWriters[counterDefinition.CounterName] as MemoryPerformanceCounterWriter;

            return null;
        }

        /// <summary>
        /// Gets a MemoryPerformanceCounterReader from the specified PerformanceCounterDefinition.
        /// </summary>
        /// <param name="counterDefinition">
        /// The PerformanceCounterDefiniton used to obtain a MemoryPerformanceCounterReader object.
        /// </param>
        /// <returns>
        /// a MemoryPerformanceCounterReader from the specified PerformanceCounterDefinition or null if the performance counter is not found in this group.
        /// </returns>
        public MemoryPerformanceCounterReader GetMemoryPerformanceCounterReader(PerformanceCounterDefinition counterDefinition)
        {
            // A writer stored under this name also gives null, since the writer classes do not
            // derive from the reader class.
            if (_performanceWriters.ContainsKey(counterDefinition.CounterName))
                return _performanceWriters[counterDefinition.CounterName] as MemoryPerformanceCounterReader;

            return null;
        }

        /// <summary>
        /// Gets all of the MemoryPerformanceCounter objects.
        /// </summary>
        /// <returns>
        /// A list of MemoryPerformanceCounter objects that represent all of the reader and writer objects in this group.
        /// </returns>
        /// <remarks>
        /// This list of objects can either be of all MemoryPerformanceCounterReader objects or a combonation of
        /// reader and writer objects.  It is at the developers discretion as to how the objects can be used.
        /// </remarks>
        public List<MemoryPerformanceCounter> GetAllCounters()
        {
            // Returns a copy, so counters added later do not appear in a list already returned.
            return _performanceWriters.Values.ToList();
        }

        /// <summary>
        /// Gets the instance MemoryMappedFile object that is mapped to the shared memory file.
        /// </summary>
        public MemoryMappedFile MapFile
        {
            get
            {
                // Callers get the group's own instance, which is disposed together with the group.
                return _memoryFile;
            }
        }

        #region IDisposable Methods
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the MemoryPerformanceCounterGroup nad releases all objects and memory associated with this objects.
        /// </summary>
        /// <param name="disposing">
        /// true to release instance memory and variables or false to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            // Only the mapped file is released here. Each counter keeps its own view accessor and
            // must be disposed on its own.
            if (disposing && _memoryFile != null)
                _memoryFile.Dispose();

            _disposed = true;
        }
        #endregion
    }
}
