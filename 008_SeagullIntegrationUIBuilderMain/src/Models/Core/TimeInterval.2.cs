/*
 * Holds a time interval as a whole-number value plus a unit and converts between that pair and a
 * millisecond count. The millisecond constructor picks the largest unit that divides the count
 * exactly. TimeIntervalMilliseconds converts back to milliseconds. ChangeTimeIntervalUnit
 * re-expresses the interval in another unit by going through milliseconds, which can lose
 * precision. Equality and hashing compare value and unit, so 60 seconds and 1 minute are not
 * equal.
 */
using Seagull.IntegrationUI.Builder.Main.Utilities;
using System;

namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
    public class TimeInterval
    {
        #region Constructors

        public TimeInterval(int timeIntervalValue, TimeUnit timeUnit)
        {
            TimeIntervalValue = timeIntervalValue;
            TimeIntervalUnit = timeUnit;
        }
        
        /// <summary>
        /// Tries millisecond, second, minute and hour in turn. Each check asks whether the count is
        /// not an exact multiple of the next larger unit. For 90000, 90000/1000*1000 equals 90000,
        /// so seconds are possible. 90000/60000*60000 is 60000, so the result is 90 Second. For
        /// 7200000 the result is 2 Hour, and for 1500 it is 1500 Millisecond.
        /// </summary>
        public TimeInterval(int timeIntervalMilliseconds)
        {
            // Zero is handled first because it divides evenly by every unit and would otherwise
            // become 0 Hour.
            if (timeIntervalMilliseconds == 0)
            {
                TimeIntervalValue = 0;
                TimeIntervalUnit = Utilities.TimeUnit.Millisecond;
            }
            else if (timeIntervalMilliseconds != timeIntervalMilliseconds / 1000 * 1000)
            {
                TimeIntervalValue = timeIntervalMilliseconds;
                TimeIntervalUnit = Utilities.TimeUnit.Millisecond;
            }
            else if (timeIntervalMilliseconds != timeIntervalMilliseconds / 60000 * 60000)
            {
                TimeIntervalValue = timeIntervalMilliseconds / 1000;
                TimeIntervalUnit = Utilities.TimeUnit.Second;
            }
            else if (timeIntervalMilliseconds != timeIntervalMilliseconds / 3600000 * 3600000)
            {
                TimeIntervalValue = timeIntervalMilliseconds / 60000;
                TimeIntervalUnit = Utilities.TimeUnit.Minute;
            }
            else
            {
                TimeIntervalValue = timeIntervalMilliseconds / 3600000;
                TimeIntervalUnit = Utilities.TimeUnit.Hour;
            }
        }

        #endregion Constructors

        #region Properties

        public int TimeIntervalValue { get; private set; }

        public TimeUnit TimeIntervalUnit { get; private set; }

        /// <summary>
        /// The product is ordinary int arithmetic, so it only fits in int for Hour values up to
        /// 596.
        /// </summary>
        public int TimeIntervalMilliseconds
        {
            get
            {
                switch (TimeIntervalUnit)
                {
                    case TimeUnit.Second:
                        return TimeIntervalValue * 1000;
                    case TimeUnit.Minute:
                        return TimeIntervalValue * 60000;
                    case TimeUnit.Hour:
                        return TimeIntervalValue * 3600000;
                    // An unknown unit falls through to the millisecond case and returns the stored
                    // value unchanged.
                    default:
                    case TimeUnit.Millisecond:
                        return TimeIntervalValue;
                }
            }
        }

        #endregion Properties

        #region Methods

        public void ChangeTimeIntervalUnit(TimeUnit newTimeIntervalUnit)
        {
            if (TimeIntervalUnit == newTimeIntervalUnit)
                return;

            // Milliseconds are read before the unit changes because TimeIntervalMilliseconds
            // depends on the current unit. Coarser units round down but never go below 1. For
            // example, 90 Second becomes 1 Minute, or 1 Hour from 90000/3600000 = 0, and 0
            // Millisecond becomes 1 Second.
            int milliseconds = TimeIntervalMilliseconds;
            TimeIntervalUnit = newTimeIntervalUnit;
            switch (TimeIntervalUnit)
            {
                case TimeUnit.Millisecond:
                    TimeIntervalValue = (milliseconds);
                    break;
                case TimeUnit.Second:
                    TimeIntervalValue = Math.Max(1, milliseconds / 1000);
                    break;
                case TimeUnit.Minute:
                    TimeIntervalValue = Math.Max(1, milliseconds / 60000);
                    break;
                case TimeUnit.Hour:
                    TimeIntervalValue = Math.Max(1, milliseconds / 3600000);
                    break;
            }
        }

        #endregion Methods

        #region Object and Operator Overloads

        public override bool Equals(object obj)
        {
            if (!(obj is TimeInterval))
                return false;

            // TimeInterval defines no == operator, so this is a reference-identity shortcut.
            if (this == obj)
                return true;

            return (this.TimeIntervalValue == (obj as TimeInterval).TimeIntervalValue) &&
                   (this.TimeIntervalUnit == (obj as TimeInterval).TimeIntervalUnit);
        }

        public override int GetHashCode()
        {
            // The hash is built from the same value and unit that Equals compares, so equal
            // instances hash equally.
            return string.Format("{0} {1}", this.TimeIntervalValue, this.TimeIntervalUnit).GetHashCode();
        }
        #endregion Object and Operator Overloads

    }
}
