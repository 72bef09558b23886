/*
 * Holds a duration as a value plus a TimeUnit. The millisecond and TimeSpan constructors always
 * normalize to the largest unit that divides exactly, while the value-and-unit constructor does so
 * only on request. Total milliseconds, seconds and the TimeSpan are rebuilt from the stored pair.
 * ChangeTimeIntervalUnit re-expresses the duration in another unit with truncation. Equality
 * compares the stored pair, not the duration.
 */
using System;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
	public class TimeInterval
	{
		public TimeInterval(long timeIntervalMilliseconds)
		{
			TimeIntervalValue = timeIntervalMilliseconds;
			TimeIntervalUnit = TimeUnit.Millisecond;

			// For example, 7,200,000 ms becomes 7200 s, then 120 min, then 2 h; 90,000 ms stops at
			// 90 s because 90 is not a multiple of 60.
			ConvertToLargerUnit();
		}

		/// <summary>
		/// The long cast drops any fractional milliseconds before normalization.
		/// </summary>
		public TimeInterval(TimeSpan interval)
			:this((long)interval.TotalMilliseconds)
		{
		}

		/// <summary>
		/// Constructs a TimeInterval with specified value amd time unit. 
		/// </summary>
		/// <param name="timeIntervalValue">TimeIntervalValue</param>
		/// <param name="timeUnit">TimeUnit</param>
		/// <param name="convertToLargerUnit">Optional parameter to specify if the TimeInterval should be converted to the largest unit possible.  Defaults to false.</param>
		public TimeInterval(long timeIntervalValue, TimeUnit timeUnit, bool convertToLargerUnit = false)
		{
			TimeIntervalValue = timeIntervalValue;
			TimeIntervalUnit = timeUnit;

			if (convertToLargerUnit)
				ConvertToLargerUnit();
		}

		/// <summary>
		/// Converts the TimeInterval to the largest unit possible without losing any precision.
		/// </summary>
		private void ConvertToLargerUnit(TimeUnit targetUnit = TimeUnit.None)
		{
			// Zero is left in its given unit; without this return, 0 divides evenly at every step
			// and would end as 0 Day.
			if (TimeIntervalValue == 0)
				return;

			// The steps are chained, so each one runs only if the value is already in that unit or
			// the previous step moved it there. The climb stops at the first remainder, and a
			// value given in Minute starts climbing from Minute.
			if (TimeIntervalUnit == TimeUnit.Millisecond)
			{
				if (0 == TimeIntervalValue%1000)
				{
					TimeIntervalValue = TimeIntervalValue/1000;
					TimeIntervalUnit = TimeUnit.Second;
				}
				else
				{
					return;
				}
			}

			if (TimeIntervalUnit == TimeUnit.Second)
			{
				if (0 == TimeIntervalValue%60)
				{
					TimeIntervalValue = TimeIntervalValue/60;

					TimeIntervalUnit = TimeUnit.Minute;
				}
				else
				{
					return;
				}
			}

			if (TimeIntervalUnit == TimeUnit.Minute)
			{
				if (0 == TimeIntervalValue%60)
				{
					TimeIntervalValue = TimeIntervalValue/60;
					TimeIntervalUnit = TimeUnit.Hour;
				}
				else
				{
					return;
				}
			}

			// Day is the largest unit reached: 48 hours becomes 2 days, while 36 hours stays as
			// hours.
			if (TimeIntervalUnit == TimeUnit.Hour && 0 == TimeIntervalValue%24)
			{
				TimeIntervalValue = TimeIntervalValue/24;
				TimeIntervalUnit = TimeUnit.Day;
			}
		}

		public long TimeIntervalValue { get; private set; }
		public TimeUnit TimeIntervalUnit { get; private set; }
		public long TimeIntervalMilliseconds
		{
			get
			{
				// Units not listed, including None, fall through to the default and are read as
				// milliseconds.
				switch (TimeIntervalUnit)
				{
					case  TimeUnit.Second:
						return TimeIntervalValue * 1000 ;
					case TimeUnit.Minute:
						return TimeIntervalValue * 60 * 1000 ;
					case TimeUnit.Hour:
				        return TimeIntervalValue * 3600 * 1000;
                    case TimeUnit.Day:
                        return TimeIntervalValue * 24 * 1000 * 3600;
					default:
					case TimeUnit.Millisecond:
						return TimeIntervalValue;
				}
			}
		}

		/// <summary>
		/// Integer division truncates, so 1500 ms yields 1.
		/// </summary>
		public long TimeIntervalSeconds
		{
			get { return TimeIntervalMilliseconds/1000; }
		}

		public TimeSpan Value
		{
			get { return TimeSpan.FromMilliseconds(TimeIntervalMilliseconds); }
		}

		/// <summary>
		/// The conversion goes through total milliseconds and truncates, so it can lose precision:
		/// 90 s converted to Minute gives 1, and converting back gives 60 s.
		/// </summary>
		public void ChangeTimeIntervalUnit(TimeUnit newTimeIntervalUnit)
		{
			if (TimeIntervalUnit == newTimeIntervalUnit)
				return;

			long currentTimeIntervalValueMilliseconds = TimeIntervalMilliseconds;

			TimeIntervalUnit = newTimeIntervalUnit;

            switch (TimeIntervalUnit)
			{
				case TimeUnit.Millisecond:
					TimeIntervalValue = currentTimeIntervalValueMilliseconds;
					break;
				case TimeUnit.Second:
					// Math.Max forces a minimum of 1, so 500 ms converted to Second becomes 1
					// rather than 0, and a zero interval also becomes 1.
					TimeIntervalValue = Math.Max(1, currentTimeIntervalValueMilliseconds/1000);
					break;
				case TimeUnit.Minute:
					TimeIntervalValue = Math.Max(1, currentTimeIntervalValueMilliseconds/(60*1000));
					break;
				case TimeUnit.Hour:
					TimeIntervalValue = Math.Max(1, currentTimeIntervalValueMilliseconds/(60*60*1000));
					break;
                case TimeUnit.Day:
                    TimeIntervalValue = Math.Max(1, currentTimeIntervalValueMilliseconds / (24 * 60 * 60 * 1000));
			        break;

			}

			
		}

		public override bool Equals(object obj)
		{
			if(!(obj is TimeInterval))
				return false;
			
			if(ReferenceEquals(this, obj))
				return true;

			// The raw value and unit are compared, so 60 seconds and 1 minute are unequal even
			// though both are the same length of time.
			return TimeIntervalValue == (obj as TimeInterval).TimeIntervalValue &&
			 TimeIntervalUnit == (obj as TimeInterval).TimeIntervalUnit;
		}

		public override int GetHashCode()
		{
			// The hash is built from the same two fields Equals compares, which keeps equal
			// instances hashing alike.
			return string.Format("{0} {1}", TimeIntervalValue, TimeIntervalUnit).GetHashCode();
		}
	}
}
