/*
 * Asks scheduled event triggers for the next event time after a given moment. Every schedule
 * starts from the same Monday at 8:30, so each expected time falls at 8:30 on the day its rules
 * pick. The cases cover alternate weeks, the last weekday of a month, month days beyond the
 * month's length, repeats within a day, and a one-time schedule already past.
 */
using System;
using BarTender.Services.Integrations.Integrations;
using Xunit;

namespace BarTender.Services.Integrations.Tests
{
	/// <summary>
	/// The times a scheduled event trigger names: its days of the week, weeks and months, and the repeats
	/// of each start.
	/// </summary>
	public class ScheduleTests
	{
		/// <summary>
		/// A Monday.
		/// </summary>
		private static readonly DateTime Start = new DateTime(2024, 1, 1, 8, 30, 0);

		private static DateTime? Next(ScheduledEventIntegration schedule, string from)
		{
			// StartTime is set on every call, so each schedule counts its weeks and repeats from
			// the same Monday at 8:30.
			schedule.StartTime = Start;
			return schedule.GetNextEventTime(DateTime.Parse(from));
		}

		[Fact]
		public void WeeklyMonthlyAndRepeatedSchedules()
		{
			// From Monday at 9:00, that day's 8:30 has passed, so Wednesday comes next. From
			// Thursday, the following week is skipped by the interval of 2, so the next event
			// falls on the Monday two weeks after the start.
			var everyOtherWeek = new ScheduledEventIntegration { ScheduleMethod = ScheduleMethod.Weekly, DaysOfWeek = DaysOfTheWeek.Monday | DaysOfTheWeek.Wednesday, WeeksInterval = 2 };
			Assert.Equal(new DateTime(2024, 1, 3, 8, 30, 0), Next(everyOtherWeek, "2024-01-01 09:00"));
			Assert.Equal(new DateTime(2024, 1, 15, 8, 30, 0), Next(everyOtherWeek, "2024-01-04 00:00"));

			// The next event is the last Friday of the month asked from.
			var lastFriday = new ScheduledEventIntegration { ScheduleMethod = ScheduleMethod.MonthlyDayOfWeek, DaysOfWeek = DaysOfTheWeek.Friday, WeeksOfMonth = WeeksOfTheMonth.Last };
			Assert.Equal(new DateTime(2024, 2, 23, 8, 30, 0), Next(lastFriday, "2024-02-01 00:00"));

			// Day 31 with RunOnLastDayOfMonth falls back to each month's last day, and only
			// February and April are allowed. From mid-January the next event is the end of
			// February, and from March it is the 30th of April.
			var lastDays = new ScheduledEventIntegration { ScheduleMethod = ScheduleMethod.Monthly, DaysOfMonth = new[] { 31 }, RunOnLastDayOfMonth = true, MonthsOfYear = Months.February | Months.April };
			Assert.Equal(new DateTime(2024, 2, 29, 8, 30, 0), Next(lastDays, "2024-01-15 00:00"));
			Assert.Equal(new DateTime(2024, 4, 30, 8, 30, 0), Next(lastDays, "2024-03-01 00:00"));

			// The repeats come at 9:30 and 10:30, 60 and 120 minutes after 8:30. A third at 11:30
			// would fall outside the 150 minutes, so after 10:31 the next event is the following
			// day at 8:30.
			var hourly = new ScheduledEventIntegration { ScheduleMethod = ScheduleMethod.Daily, RepeatEvery = TimeSpan.FromHours(1), RepeatDuration = TimeSpan.FromMinutes(150) };
			Assert.Equal(new DateTime(2024, 1, 5, 10, 30, 0), Next(hourly, "2024-01-05 10:00"));
			Assert.Equal(new DateTime(2024, 1, 6, 8, 30, 0), Next(hourly, "2024-01-05 10:31"));

			// A one-time schedule asked from after its start has no next event and gives null.
			Assert.Null(Next(new ScheduledEventIntegration { ScheduleMethod = ScheduleMethod.OneTime }, "2024-01-02 00:00"));
		}
	}
}
