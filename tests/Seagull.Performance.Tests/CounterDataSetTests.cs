/*
 * Checks the named counter data sets kept by a static manager: one set per name, records that pair
 * a value with a rising occurrence number, a cap that drops the oldest records, and queries by
 * index, occurrence and time. The manager is shared by the whole process, so each test uses a
 * fresh GUID name and never meets another test's set. Increment and Decrement add a new record
 * derived from the last value rather than changing an existing one.
 */
using System;
using System.Linq;
using Seagull.Performance.CounterDataSets;
using Xunit;

namespace Seagull.Performance.Tests
{
	public class CounterDataSetTests
	{
		[Fact]
		public void ManagerKeepsOneSetPerNameAndRecordsTheValuesAdded()
		{
			string name = Guid.NewGuid().ToString();
			CounterDataSet set = CounterDataSetManager.CreateNewCounterDataSet(name);
			// Creating a set under a name already in use returns the same instance.
			Assert.Same(set, CounterDataSetManager.CreateNewCounterDataSet(name));

			set.AddRecord(5);
			set.Increment();
			set.Decrement();

			// Trace: AddRecord(5) gives 5, Increment adds 6, Decrement adds 5 again, at
			// occurrences 1, 2 and 3.
			Assert.Equal(new long[] { 5, 6, 5 }, set.GetAllRecords().Select(r => r.Value));
			Assert.Equal(3UL, set.GetLastRecord().Occurrence);
			// The occurrence overload returns only later records, so after occurrence 1 come the
			// values 6 and 5.
			Assert.Equal(new long[] { 6, 5 }, set.GetRecordsSince(1UL).Select(r => r.Value));
			Assert.Same(set, CounterDataSetManager.GetCounterDataSet(name));
		}

		[Fact]
		public void RemovedOrUnknownSetsCannotBeFetched()
		{
			string name = Guid.NewGuid().ToString();
			CounterDataSetManager.CreateNewCounterDataSet(name).AddRecord(1);
			CounterDataSetManager.RemoveCounterDataSet(name);
			// Removing a name twice does not throw.
			CounterDataSetManager.RemoveCounterDataSet(name);

			// A missing name throws a plain Exception, and creating that name again starts an
			// empty set.
			Assert.Throws<Exception>(() => CounterDataSetManager.GetCounterDataSet(name));
			Assert.Equal(0, CounterDataSetManager.CreateNewCounterDataSet(name).NumberOfRecords);
		}

		[Fact]
		public void OldestRecordsAreDroppedButOccurrencesKeepRising()
		{
			CounterDataSet set = CounterDataSetManager.CreateNewCounterDataSet(Guid.NewGuid().ToString());
			set.MaxNumberOfRecordsToKeep = 3;
			// With a cap of 3, adding 1 to 5 keeps the values 3, 4 and 5 at occurrences 3, 4 and
			// 5.
			for (long value = 1; value <= 5; value++)
				set.AddRecord(value);

			Assert.Equal(new long[] { 3, 4, 5 }, set.GetAllRecords().Select(r => r.Value));
			// GetRecordRange takes an index into the records kept, not an occurrence: index 1
			// starts at occurrence 4.
			Assert.Equal(new ulong[] { 4, 5 }, set.GetRecordRange(1).Select(r => r.Occurrence));
			Assert.Equal(new ulong[] { 5 }, set.GetRecordsSince(4UL).Select(r => r.Occurrence));

			// Lowering the cap keeps only the newest record, and a cap of zero is refused.
			set.MaxNumberOfRecordsToKeep = 1;
			Assert.Equal(5, set.GetLastRecord().Value);
			Assert.Throws<ArgumentException>(() => set.MaxNumberOfRecordsToKeep = 0);
		}

		[Fact]
		public void RangesOutsideTheSetThrow()
		{
			CounterDataSet set = CounterDataSetManager.CreateNewCounterDataSet(Guid.NewGuid().ToString());
			// On an empty set any range throws, while GetLastRecord returns null.
			Assert.Throws<IndexOutOfRangeException>(() => set.GetRecordRange(0));
			Assert.Null(set.GetLastRecord());

			set.AddRecord(1);
			set.AddRecord(2);
			// With two records, both argument pairs are rejected with IndexOutOfRangeException
			// rather than returning an empty result.
			Assert.Throws<IndexOutOfRangeException>(() => set.GetRecordRange(1, 1));
			Assert.Throws<IndexOutOfRangeException>(() => set.GetRecordRange(0, 3));
		}

		[Fact]
		public void ClearRestartsNumberingAndCounting()
		{
			CounterDataSet set = CounterDataSetManager.CreateNewCounterDataSet(Guid.NewGuid().ToString());
			set.AddRecord(10);
			// Clear resets the occurrence number and the running value, so the following Increment
			// records value 1 at occurrence 1.
			set.Clear();
			set.Increment();

			CounterRecord record = set.GetLastRecord();
			Assert.Equal(1UL, record.Occurrence);
			Assert.Equal(1, record.Value);
			// The time overload finds nothing newer than a minute from now.
			Assert.Empty(set.GetRecordsSince(DateTime.Now.AddMinutes(1)));
		}
	}
}
