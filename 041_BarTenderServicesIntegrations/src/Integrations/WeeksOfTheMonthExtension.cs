using System.Collections.Generic;

namespace BarTender.Services.Integrations.Integrations
{
    public static class WeeksOfTheMonthExtension
    {
        /// <summary>
        /// Bits 0 to 5 map to weeks 1 to 6 in ascending order; bits 0 and 2 give [1, 3]. Last is
        /// resolved to totalWeeksInMonth.
        /// </summary>
        public static List<int> ToNumberList(this WeeksOfTheMonth value, int totalWeeksInMonth)
        {
            var weeksOfTheMonthList = new List<int>();

            // Add a number of each of the weeks that represent this WeeksOfTheMonth flags value.
            for (int index = 0; index < 6; index++)
            {
                if ((value & (WeeksOfTheMonth)(1 << index)) > 0)
                {
                    weeksOfTheMonthList.Add(index + 1);
                }
            }

            // Add the actual number of weeks for the LAST week flag.
            if (value.HasFlag(WeeksOfTheMonth.Last) &&
                !weeksOfTheMonthList.Contains(totalWeeksInMonth))
            {
                // Skipped when that week is already listed, so no week appears twice.
                weeksOfTheMonthList.Add(totalWeeksInMonth);
            }

            return weeksOfTheMonthList;
        }

        public static int ToNumber(this WeeksOfTheMonth value)
        {
            // Returns the first listed week, using a 6-week month. With no flags set the list is
            // empty and indexing throws.
            return value.ToNumberList(6)[0];
        }
    }
}
