using System;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// This class controls the schedule for an action or integration
    /// </summary>
    [Serializable()]
    [XmlRoot("DeploymentSchedule")]
    public class DeploymentSchedule
    {
        public DeploymentSchedule()
        {
            // Schedule is always created, so callers can read it whatever the scheduling method
            // is.
            this.DeploymentScheduleMethod = DeploymentScheduleMethod.Immediately;
            this.Schedule = new Schedule();
        }

        /// <summary>
        /// What method is used to perform scheduling
        /// </summary>
        [XmlElement]
        public DeploymentScheduleMethod DeploymentScheduleMethod
        {
            get;
            set;
        }

        /// <summary>
        /// What is the actual schedule
        /// </summary>
        [XmlElement]
        public Schedule Schedule
        {
            get;
            set;
        }
    }
}
