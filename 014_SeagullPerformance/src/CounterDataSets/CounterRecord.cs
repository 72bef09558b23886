using System;
using System.Linq;
using System.Data;

namespace Seagull.Performance.CounterDataSets
{
	/// <summary>
	/// Represetns a data point in a counter record set.
	/// </summary>
	public class CounterRecord
	{
		/// <summary>
		/// Initializes a new instance of the CounterRecord class with the specified value.
		/// </summary>
		/// <param name="value">
		/// The counter value.
		/// </param>
		public CounterRecord(long value)
		{
			// Occurrence stays 0 and AddedData stays DateTime.MinValue; only the internal
			// constructors fill them in.
			Value = value;
		}

		/// <summary>
		/// Initializes a new instance of the CounterRecord class with the specified occurrence, value and data added parameters.
		/// </summary>
		/// <param name="occurrence">
		/// The occurrence number in the counter data set at the time this counter record was created.
		/// </param>
		/// <param name="value">
		/// The counter value.
		/// </param>
		/// <param name="addedDate">
		/// The date and time the counter record was created.
		/// </param>
		internal CounterRecord(ulong occurrence, long value, DateTime addedDate)
		{
			Occurrence = occurrence;
			Value = value;
			AddedData = addedDate;
		}

		/// <summary>
		/// Initializes a new instance of the CounterRecord class with the specified data row.
		/// </summary>
		/// <param name="rowData">
		/// The data row object from a counter data set, that contains the counter information.
		/// </param>
		internal CounterRecord(DataRow rowData)
		{
			// A null row gives a zeroed record: occurrence 0, value 0 and DateTime.MinValue.
			if (rowData == null)
			{
				Occurrence = 0;
				Value = 0;
				AddedData = DateTime.MinValue;
			}
			else
			{
				// The DataRow indexer throws ArgumentException for a missing column, which also
				// gives the zeroed record. The unboxing casts need the exact column types
				// CounterDataSet defines: ulong, long and DateTime.
				try
				{
					Occurrence = (ulong)rowData["Occurrence"];
					Value = (long)rowData["Value"];
					AddedData = (DateTime)rowData["DateAdded"];
				}
				catch (System.ArgumentException)
				{
					Occurrence = 0;
					Value = 0;
					AddedData = DateTime.MinValue;
				}
			}
		}

		/// <summary>
		/// Gets the number of the occurrence of this performance counter.  This represents the available order in which the 
		/// performance counter was added to the counter data set it belongs to.
		/// </summary>
		public ulong Occurrence { get; private set; }

		/// <summary>
		/// Gets or sets the counter value.
		/// </summary>
		public long Value { get; set; }

		/// <summary>
		/// Gets the date that the counter data was added to the counter data set.
		/// </summary>
		public DateTime AddedData { get; private set; }
	}
}
