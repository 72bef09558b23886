using System;

namespace Seagull.Data.Formatting
{
	/// <summary>
	/// A calendar offset: years, months and days, then hours, minutes and seconds. Adding it to a
	/// date moves the date forward by each part in that order; subtracting moves it back.
	/// </summary>
	[Serializable]
	public class DateTimeDelta
	{
		public int Years { get; set; }

		public int Months { get; set; }

		public int Days { get; set; }

		public int Hours { get; set; }

		public int Minutes { get; set; }

		public int Seconds { get; set; }

		public static DateTime operator +(DateTime date, DateTimeDelta delta)
		{
			if (delta == null)
			{
				return date;
			}

			return date.AddYears(delta.Years).AddMonths(delta.Months).AddDays(delta.Days)
				.AddHours(delta.Hours).AddMinutes(delta.Minutes).AddSeconds(delta.Seconds);
		}

		public static DateTime operator -(DateTime date, DateTimeDelta delta)
		{
			if (delta == null)
			{
				return date;
			}

			return date.AddSeconds(-delta.Seconds).AddMinutes(-delta.Minutes).AddHours(-delta.Hours)
				.AddDays(-delta.Days).AddMonths(-delta.Months).AddYears(-delta.Years);
		}
	}
}
