namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    // Make a flags that will combine monthly days. One that has value 1 must not be used.
    // Because it may mean January 1st one day every a year.
    [System.Flags]
    public enum MonthDays : ulong
    {
        None    = 0,
        /// <summary>
        /// Day n uses bit n, so bit 0 stays unused and each day maps directly to its own bit
        /// position.
        /// </summary>
        Day01   = 1 << 1,
        Day02   = 1 << 2,
        Day03   = 1 << 3,
        Day04   = 1 << 4,
        Day05   = 1 << 5,
        Day06   = 1 << 6,
        Day07   = 1 << 7,
        Day08   = 1 << 8,
        Day09   = 1 << 9,
        Day10   = 1 << 10,
        Day11   = 1 << 11,
        Day12   = 1 << 12,
        Day13   = 1 << 13,
        Day14   = 1 << 14,
        Day15   = 1 << 15,
        Day16   = 1 << 16,
        Day17   = 1 << 17,
        Day18   = 1 << 18,
        Day19   = 1 << 19,
        Day20   = 1 << 20,
        Day21   = 1 << 21,
        Day22   = 1 << 22,
        Day23   = 1 << 23,
        Day24   = 1 << 24,
        Day25   = 1 << 25,
        Day26   = 1 << 26,
        Day27   = 1 << 27,
        Day28   = 1 << 28,
        Day29   = 1 << 29,
        Day30   = 1 << 30,
        /// <summary>
        /// From bit 31 on, the shift must be done on 1UL. With an int, 1 &lt;&lt; 31 is negative
        /// and 1 &lt;&lt; 32 equals 1.
        /// </summary>
        Day31   = 1UL << 31,
        DayLast = 1UL << 32,
        AllDays = 1UL << 33
    }
}
