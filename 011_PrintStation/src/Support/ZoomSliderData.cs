/*
 * Holds a zoom slider's range and four preset sizes, each derived by scaling Minimum by its own
 * multiplier; Maximum takes no part in them.
 */
namespace PrintStation.Support
{
    /// <summary>
    /// Zoom slider data that includes the minimum value, the maximum value, and the four sizes in between
    /// </summary>
    public class ZoomSliderData
    {
        public double Minimum
        {
            get;
            set;
        }

        public double Maximum
        {
            get;
            set;
        }

        public double SmallMultiplier
        {
            get;
            set;
        }

        public double MediumMultiplier
        {
            get;
            set;
        }

        public double LargeMultiplier
        {
            get;
            set;
        }

        public double ExtraLargeMultiplier
        {
            get;
            set;
        }

        /// <summary>
        /// For example, Minimum 50 and SmallMultiplier 1.5 give 75. Multipliers start at 0, so each
        /// preset reads 0 until its multiplier is assigned.
        /// </summary>
        public double Small
        {
            get
            {
                return Minimum * SmallMultiplier;
            }
        }

        public double Medium
        {
            get
            {
                return Minimum * MediumMultiplier;
            }
        }

        public double Large
        {
            get
            {
                return Minimum * LargeMultiplier;
            }
        }

        public double ExtraLarge
        {
            get
            {
                return Minimum * ExtraLargeMultiplier;
            }
        }
    }
}
