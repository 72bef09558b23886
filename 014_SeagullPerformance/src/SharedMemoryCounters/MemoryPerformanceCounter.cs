using System;
using System.IO.MemoryMappedFiles;

namespace Seagull.Performance.SharedMemoryCounters
{
	/// <summary>
	/// Base class of the memory performance counter.
	/// </summary>
	public class MemoryPerformanceCounter : IDisposable
	{
		#region Member Variables
		protected MemoryMappedViewAccessor _sharedMemoryViewer;
		private Boolean _disposed;
		#endregion
		/// <summary>
		/// Initializes a new instance of the MemoryPerformanceCounter class with the specified name.
		/// </summary>
		/// <param name="group">
		/// The name of the performance counter group the counter belongs to.
		/// </param>
		/// <param name="name">
		/// The name of the performance counter.
		/// </param>
		/// <param name="memoryMappedViewer">
		/// The MemoryMappedViewAccessor to use to access the counter value in the shared memory file.
		/// </param>
		internal MemoryPerformanceCounter(String group, String name, MemoryMappedViewAccessor memoryMappedViewer)
		{
			// The counter owns the view accessor and disposes it. Every subclass reads and writes
			// the value at offset 0 of this view, so each counter needs its own view.
			Name = name;
			Group = group;
			_sharedMemoryViewer = memoryMappedViewer;
		}

		/// <summary>
		/// Gets the value of the <see cref="Name"/> property.
		/// </summary>
		public String Name { get; private set; }
		public String Group { get; private set; }

		private int Offset { get; set; }


		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The view is released only on the disposing path; this class has no finalizer. A second
		/// call does nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (_disposed)
				return;
			
			if (disposing)
				_sharedMemoryViewer.Dispose();

			_disposed = true;
		}
	}
}
