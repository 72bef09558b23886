using System.Collections.Generic;
using System.Linq;
using Seagull.IntegrationUI.Builder.Main.Properties;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Converts the days of a month between the <see cref="MonthDays"/> flags of the editors and
    /// the day numbers a scheduled event integration stores: day n is bit n, and 32 (bit 32,
    /// <see cref="MonthDays.DayLast"/>) is the last day of the month.
    /// </summary>
    public static class TimeUnitsHelp
    {
        private const int LastDay = 32;

        /// <summary>
        /// The flag of one day number.
        /// </summary>
        public static MonthDays ConvertToMonthDays(this int day)
        {
            return day >= 1 && day <= LastDay ? (MonthDays)(1UL << day) : MonthDays.None;
        }

        /// <summary>
        /// The flags of the day numbers; numbers out of range are left out.
        /// </summary>
        public static MonthDays ConvertToMonthDays(IEnumerable<int> days)
        {
            MonthDays monthDays = MonthDays.None;
            foreach (int day in days ?? Enumerable.Empty<int>())
            {
                monthDays |= day.ConvertToMonthDays();
            }
            return monthDays;
        }

        /// <summary>
        /// The day numbers of the flags, in ascending order.
        /// </summary>
        public static int[] ConvertToIntegerDays(this MonthDays monthDays)
        {
            return Enumerable.Range(1, LastDay).Where(day => monthDays.HasFlag(day.ConvertToMonthDays())).ToArray();
        }

        /// <summary>
        /// The days as the editor shows them, e.g. "1, 15, Last".
        /// </summary>
        public static string ConvertToStringDays(MonthDays monthDays)
        {
            return string.Join(", ", monthDays.ConvertToIntegerDays()
                .Select(day => day == LastDay ? Resources.ScheduledEventIntegration_LastDay : day.ToString()));
        }
    }
}
