using System;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;
using Caliburn.Micro;
using Seagull.IntegrationUI.Management.Utilities;

namespace Seagull.IntegrationUI.Management.ViewModels
{
    /// <summary>
    /// The schedule options of the deployment dialogs: when and how often a deployment runs.
    /// It starts with the values of a new schedule (tomorrow at midnight, Sundays, every month,
    /// the first day and week of the month).
    /// </summary>
    public class DeploymentScheduleOptionsViewModel : Screen
    {
        private DeploymentScheduleMethod _deploymentScheduleMethod;

        public DeploymentScheduleOptionsViewModel()
        {
            var schedule = new Schedule();
            StartTime = schedule.StartTime;
            WeeksInterval = schedule.WeeksInterval;
            DayOfMonth = (MonthDays)schedule.DaysOfMonth[0];
            DaysOfWeek = schedule.DaysOfWeek;
            MonthsOfYear = schedule.MonthsOfYear;
            WeeksOfMonth = schedule.WeeksOfMonth;
            RunOnLastDayOfMonth = schedule.RunOnLastDayOfMonth;
        }

        /// <summary>
        /// The method; the view shows the options of the method chosen.
        /// </summary>
        public DeploymentScheduleMethod DeploymentScheduleMethod
        {
            get { return _deploymentScheduleMethod; }
            set
            {
                _deploymentScheduleMethod = value;
                NotifyOfPropertyChange(() => DeploymentScheduleMethod);
            }
        }

        public DateTime StartTime { get; set; }

        public int WeeksInterval { get; set; }

        /// <summary>
        /// The day of the month a monthly deployment runs on.
        /// </summary>
        public MonthDays DayOfMonth { get; set; }

        /// <summary>
        /// The day of the month as a schedule stores it.
        /// </summary>
        public int[] DaysOfMonth
        {
            get { return new[] { (int)DayOfMonth }; }
        }

        public DaysOfTheWeek DaysOfWeek { get; set; }

        public Months MonthsOfYear { get; set; }

        public WeeksOfTheMonth WeeksOfMonth { get; set; }

        public bool RunOnLastDayOfMonth { get; set; }
    }
}
