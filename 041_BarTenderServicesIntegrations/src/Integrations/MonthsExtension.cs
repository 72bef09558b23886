namespace BarTender.Services.Integrations.Integrations
{
    using System.Collections.Generic;

    /// <summary>
    /// Extension methods for the Months enumeration.
    /// </summary>
    public static class MonthsExtension
    {
        /// <summary>
        /// Gets the individual month numbers from a supplied bitmask.
        /// </summary>
        /// <param name="value">Represents the Months bitmask.</param>
        /// <returns>Returns a list of the month numbers encoded as the bitmask.</returns>
        public static List<int> ToNumberList(this Months value)
        {
            // Bit i maps to month i + 1, so a mask with bits 0 and 11 set yields [1, 12]. Bits
            // above 11 are ignored, and an empty mask gives an empty list.
            int monthCount = 12;
            var returnValue = new List<int>();
            for (int i = 0; i < monthCount; i++)
            {
                if ((value & ((Months)(1 << i))) != 0)
                {
                    returnValue.Add(i + 1);
                }
            }

            return returnValue;
        }
    }
}
