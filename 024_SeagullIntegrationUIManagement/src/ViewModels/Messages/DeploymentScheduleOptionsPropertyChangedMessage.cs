/*
 * Carries an optional start date and start time, both null by default, as a message published
 * through the event aggregator when deployment schedule options change.
 */
using System;

namespace Seagull.IntegrationUI.Management.ViewModels.Messages
{
    public class DeploymentScheduleOptionsPropertyChangedMessage
    {
        public DeploymentScheduleOptionsPropertyChangedMessage(DateTime? startDate = null, DateTime? startTime = null)
        {
            StartDate = startDate;
            StartTime = startTime;
        }

        public DateTime? StartDate { get; set; }
        public DateTime? StartTime { get; set; }
    }
}
