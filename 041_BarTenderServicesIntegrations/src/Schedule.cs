using BarTender.Services.Integrations.Integrations;
using System;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// Describes how Windows calculates the deployment's next run time.
    /// </summary>
    [Serializable]
    [XmlRoot("Schedule")]
    public class Schedule
    {
        public Schedule()
        {
            // No property here has a DefaultValue attribute, so every value, including these
            // defaults, is always written.
            this.DaysOfMonth = new int[] { 1 };
            this.DaysOfWeek = DaysOfTheWeek.Sunday;
            this.MonthsOfYear = Months.AllMonths;
            this.WeeksInterval = 1;
            this.WeeksOfMonth = WeeksOfTheMonth.First;
            this.RunOnLastDayOfMonth = false;

            // AddDays handles month and year rollover. For example, an instance created at 15:30
            // on 31 December starts at 00:00 on 1 January.
            DateTime next = DateTime.Now.AddDays(1);

            // Trim off time:
            this.StartTime = new DateTime(next.Year, next.Month, next.Day, 0, 0, 0);
        }

        /// <summary>
        /// Gets the date and time when the Windows service schedules the deployment
        /// </summary>
        [XmlAttribute]
        public DateTime StartTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a bitmask that represents the days of the week to run the deployment
        /// </summary>
        [XmlAttribute]
        public DaysOfTheWeek DaysOfWeek
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a bitmask that represents the months to run the deployment.
        /// </summary>
        [XmlAttribute]
        public Months MonthsOfYear
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets an array of integers that represent the days of the month to run the deployment
        /// </summary>
        [XmlArray]
        public int[] DaysOfMonth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the number of weeks between runs. By default, WeeksInterval is set to 1,
        /// which runs the deployment every week
        /// </summary>
        [XmlAttribute]
        public int WeeksInterval
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a bitmask that represents the weeks of the month to run the deployment
        /// </summary>
        [XmlAttribute]
        public WeeksOfTheMonth WeeksOfMonth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the deployment should run on the last day of the month.
        /// </summary>
        [XmlAttribute]
        public Boolean RunOnLastDayOfMonth
        {
            get;
            set;
        }
    }
}
