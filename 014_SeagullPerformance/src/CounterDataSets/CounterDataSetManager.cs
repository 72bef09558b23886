using System;
using System.Collections.Generic;
using System.Threading;
using Seagull.Framework.Threading;

namespace Seagull.Performance.CounterDataSets
{
	/// <summary>
	/// Class to manager the counter data set in memory.
	/// </summary>
	public static class CounterDataSetManager
	{
		private static Dictionary<string, CounterDataSet> _counters;
		private static ReaderWriterLockSlim _readWriterLock;

		/// <summary>
		/// Static constructor
		/// </summary>
		static CounterDataSetManager()
		{
			_counters = new Dictionary<string, CounterDataSet>();
			_readWriterLock = new ReaderWriterLockSlim();
		}

		/// <summary>
		/// Creates a new collection of counter data.
		/// </summary>
		/// <param name="counterName">
		/// the name of the counter data set
		/// </param>
		/// <returns>
		/// The new counter data set.
		/// </returns>
		public static CounterDataSet CreateNewCounterDataSet(string counterName)
		{
			// The check and the add share one write lock, so two callers with the same name get
			// the same instance. An existing set is returned, not replaced.
			using (_readWriterLock.ObtainWriteLock())
			{
				if (!_counters.ContainsKey(counterName))
				{
					CounterDataSet counterDataSet = new CounterDataSet(counterName);
					_counters.Add(counterName, counterDataSet);
				}

				return _counters[counterName];
			}
		}

		/// <summary>
		/// Obtains and existing CounterDataSet.
		/// </summary>
		/// <param name="counterName">
		/// The counter name
		/// </param>
		/// <returns>
		/// CounterDataSet object that matcher the counter name.
		/// </returns>
		public static CounterDataSet GetCounterDataSet(string counterName)
		{
			// A name that was never created, or was already removed, throws a plain Exception, not
			// a PerformanceException.
			using (_readWriterLock.ObtainReadLock())
			{
				if (_counters.ContainsKey(counterName))
				{
					return _counters[counterName];
				}
				else
				{
					var msg = String.Format("Performance counter {0} has not been created.", counterName);
					throw new Exception(msg);
				}
			}
		}

		/// <summary>
		/// Removes a CounterDataSet.
		/// </summary>
		/// <param name="counterName">
		/// Name of the counter data set to remove
		/// </param>		
		public static void RemoveCounterDataSet(string counterName)
		{
			// The existence check runs under an upgradeable read lock. The write lock is taken
			// only when there is something to remove.
			using (_readWriterLock.ObtainUpgradeableReadLock())
			{
				if (_counters.ContainsKey(counterName))
				{
					using (_readWriterLock.ObtainWriteLock())
					{
						// The set is disposed before it leaves the dictionary, so callers still
						// holding it keep a disposed instance.
						_counters[counterName].Dispose();
						_counters.Remove(counterName);
					}
				}
			}
		}
	}
}
