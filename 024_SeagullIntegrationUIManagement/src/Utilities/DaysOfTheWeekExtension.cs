/*
 * Turns a DaysOfTheWeek flags value into the zero-based positions of its low seven set bits.
 */
using System;
using System.Collections.Generic;
using Seagull.Framework.Extensions;

namespace Seagull.IntegrationUI.Management.Utilities
{
    public static class DaysOfTheWeekExtension
    {
        public static List<Int32> ToNumberList(this DaysOfTheWeek value)
        {
            const int DAYS_PER_WEEK = 7;

            List<int> numbers = new List<int>();

            for (var i = 0; i < DAYS_PER_WEEK; i++)
            {
                // Bit i adds i: a value with bits 0 and 2 set gives [0, 2].
                if ((value & (DaysOfTheWeek)(1 << i)) != 0)
                {
                    numbers.Add(i);
                }
            }

            return numbers;
        }

        public static int ToNumber(this DaysOfTheWeek value)
        {
            var numberList = ToNumberList(value);

            // Returns the lowest set position; with none of the seven bits set, the list is empty
            // and indexing it throws ArgumentOutOfRangeException.
            return numberList[0];
        }

    }
}
