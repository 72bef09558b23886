using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Seagull.Performance.CounterDataSets
{
	/// <summary>
	/// Represents a thread safe collection of performance counter records.
	/// </summary>
	public class CounterDataSet : IDisposable
	{
		#region private variables

		private ulong _lastOccurrence;
		/// <summary>
		/// Rows stay in insertion order, so index 0 is always the oldest record. Trimming depends
		/// on this.
		/// </summary>
		private DataTable _dataRecords = new DataTable();
		private object _writeLock = new object();
		private long _lastValue;
		private bool disposed;
		private int _maxRecords = 100;

		#endregion

		/// <summary>
		/// Initializes a new instance of the CounterDataSet class with the specified name.
		/// </summary>
		/// <param name="name">
		/// The name to give this counter data set.
		/// </param>
		internal CounterDataSet(string name)
		{
			Name = name;

			DataColumn occurrenceColumn = _dataRecords.Columns.Add("Occurrence", typeof(ulong));
			occurrenceColumn.AllowDBNull = false;

			DataColumn valueColumn = _dataRecords.Columns.Add("Value", typeof(long));
			valueColumn.AllowDBNull = false;

			DataColumn dateAddedColumn = _dataRecords.Columns.Add("DateAdded", typeof(DateTime));
			dateAddedColumn.AllowDBNull = false;

			// Occurrence is the primary key, so adding a duplicate occurrence throws
			// ConstraintException.
			_dataRecords.PrimaryKey = new DataColumn[] { occurrenceColumn };
		}

		/// <summary>
		/// The finalizer passes false, so the table is disposed only through Dispose().
		/// </summary>
		~CounterDataSet()
		{
			this.Dispose(false);
		}

		/// <summary>
		/// Gets the name of the CounterDataSet object.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets the number of records in this counter data set.
		/// </summary>
		public int NumberOfRecords 
		{ 
			get
			{
				return _dataRecords.Rows.Count;
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of records to keep in this counter data set.
		/// </summary>
		public int MaxNumberOfRecordsToKeep
		{
			get
			{
				return _maxRecords;
			}

			set
			{
				if (value < 1)
				{
					throw new ArgumentException("The maximum number of records must be at least 1");
				}

				lock (_writeLock)
				{
					_maxRecords = value;

					// Lowering the limit drops the oldest rows at once. For example, going from
					// 100 rows to a limit of 60 removes rows 0 to 39.
					while (_dataRecords.Rows.Count > this._maxRecords)
					{
						_dataRecords.Rows.RemoveAt(0);
					}
				}
			}
		}

		/// <summary>
		/// Adds a counter record to this counter data set.
		/// </summary>
		/// <param name="value">
		/// The value of the counter record.
		/// </param>
		public bool AddRecord(long value)
		{
			DataRow row = null;

			lock (_writeLock)
			{
				// Keeps the count at MaxNumberOfRecordsToKeep. With the default of 100 and 100
				// rows, the oldest row is removed before the new one is added.
				if (_dataRecords.Rows.Count > this.MaxNumberOfRecordsToKeep - 1)
				{
					_dataRecords.Rows.RemoveAt(0);
				}

				// Occurrences start at 1 and keep rising after trimming, so they stop matching row
				// indexes once rows are removed. DateAdded uses local time.
				row = _dataRecords.Rows.Add(++_lastOccurrence, value, DateTime.Now);
			}

			// Rows.Add either returns the new row or throws.
			if (row != null)
			{
				_lastValue = value;
			}

			return (row != null);

		}

		/// <summary>
		/// Clears all the records in this counter data set.
		/// </summary>
		public void Clear()
		{
			lock (_writeLock)
			{
				_dataRecords.Clear();

				_lastValue = 0;
				// Resetting the occurrence makes numbering restart at 1 after Clear.
				_lastOccurrence = 0;
			}
		}

		/// <summary>
		/// Increments the counter by one.
		/// </summary>
		public bool Increment()
		{
			// Builds on the last added value, not on the last record still kept. After Clear it
			// starts from 0.
			lock (_writeLock)
			{
				return this.AddRecord(_lastValue + 1);
			}
		}

		/// <summary>
		/// Decrements the counter by one.
		/// </summary>
		public bool Decrement()
		{
			lock (_writeLock)
			{
				return this.AddRecord(_lastValue - 1);
			}
		}

		/// <summary>
		/// Gets the last added counter record.
		/// </summary>
		/// <returns></returns>
		public CounterRecord GetLastRecord()
		{
			// An empty set returns null.
			lock (_writeLock)
			{
				if (_dataRecords.Rows.Count > 0)
				{
					DataRow row = _dataRecords.Rows[_dataRecords.Rows.Count - 1];
					return new CounterRecord(row);
				}
			}

			return null;
		}

		/// <summary>
		/// Gets all the counter records in this counter).
		/// </summary>
		/// <returns>
		/// List of CounterRecords in the counter data set.
		/// </returns>
		public List<CounterRecord> GetAllRecords()
		{
			List<CounterRecord> records = new List<CounterRecord>();

			lock (_writeLock)
			{
				for (int i = 0; i < _dataRecords.Rows.Count; i++)
				{
					records.Add(new CounterRecord(_dataRecords.Rows[i]));
				}
			}

			return records;
		}

		/// <summary>
		/// Gets a subset of records in the counter data set.
		/// </summary>
		/// <param name="start">
		/// The starting occurrence
		/// </param>
		/// <returns>
		/// A List of CounterRecord objects that is a subset of the master list of records.
		/// </returns>
		public List<CounterRecord> GetRecordRange(int start)
		{
			// start is a row index, not an Occurrence number. The range runs from start to the
			// newest row.
			int stop = _dataRecords.Rows.Count;
			return this.GetRecordRange(start, stop);
		}

		/// <summary>
		/// Gets a subset of records in the counter data set.
		/// </summary>
		/// <param name="start">
		/// The starting occurrence
		/// </param>
		/// <param name="stop">
		/// The ending occurrence
		/// </param>
		/// <returns>
		/// A List of CounterRecord objects that is a subset of the master list of records.
		/// </returns>
		public List<CounterRecord> GetRecordRange(int start, int stop)
		{
			lock (_writeLock)
			{
				int count = _dataRecords.Rows.Count;

				// start must lie in 0..count-1 and stop in start+1..count, with stop excluded, so an
				// empty set always throws. With 5 rows, (1, 3) returns rows 1 and 2.
				if (start < 0 || start > count - 1)
				{
					throw new IndexOutOfRangeException("The start position is out of range for the data set.");
				}

				if (stop <= start || stop > count)
				{
					throw new IndexOutOfRangeException("The end position is either less than the start, or end is outside the range of the data set.");
				}

				List<CounterRecord> records = new List<CounterRecord>();

				for (int i = start; i < stop; i++)
				{
					records.Add(new CounterRecord(_dataRecords.Rows[i]));
				}

				return records;
			}
		}

		/// <summary>
		/// Gets all counter records in this counter data set since a specified occurrence.
		/// </summary>
		/// <param name="occurrence">
		/// The occurrence number of the counter data set.
		/// </param>
		/// <returns>
		/// A collection of CounterRecord objects that represents all of the counter records in the counter data set since the specified counter occurrence.
		/// </returns>
		public List<CounterRecord> GetRecordsSince(ulong occurrence)
		{
			List<CounterRecord> records = new List<CounterRecord>();

			// this is a linq query.
			var query = from p in _dataRecords.AsEnumerable() where (ulong)p["Occurrence"] > occurrence select p;

			// The filter uses Occurrence values, so it still works after trimming. Passing the
			// last Occurrence seen returns only newer records; passing 0 returns all.
			lock (_writeLock)
			{
				foreach (var result in query)
				{
					var record = new CounterRecord(result);
					records.Add(record);
				}
			}

			return records;
		}

		/// <summary>
		/// Gets all the counter records in this counter data set since a specified time of day.
		/// </summary>
		/// <param name="timeStamp">
		/// The datetime to get counter records from.
		/// </param>
		/// <returns>
		/// A collection of CounterRecord objects that represents all of the counter records in the counter data set since the specified timeStamp.
		/// </returns>
		public List<CounterRecord> GetRecordsSince(DateTime timeStamp)
		{
			List<CounterRecord> records = new List<CounterRecord>();

			// this is a Linq query
			var query = from p in _dataRecords.AsEnumerable() where (DateTime)p["DateAdded"] > timeStamp select p;

			// Only records strictly later than timeStamp are returned, so one added at exactly
			// timeStamp is left out. DateAdded holds local time, so timeStamp must be local time
			// too.
			lock (_writeLock)
			{
				foreach (var result in query)
				{
					var record = new CounterRecord(result);
					records.Add(record);
				}
			}

			return records;
		}

		#region IDsposable methods

		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					// free managed resources
					this._dataRecords.Dispose();
				}

				disposed = true;

			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
		
	}
}
