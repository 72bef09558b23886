using System;
using System.Xml.Serialization;

namespace Seagull.Services.PrintScheduler.Server.Data
{
    /// <summary>
    /// Represents the settings of the scheduler that hands jobs to the print engines. The service
    /// has one way of scheduling, so none of the configured values is read.
    /// </summary>
    [Serializable]
    [XmlRoot("Scheduler")]
    public class PrintSchedulerSchedulerSettings
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="PrintSchedulerSchedulerSettings"/> class.
        /// </summary>
        public PrintSchedulerSchedulerSettings()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintSchedulerSchedulerSettings"/> class.
        /// </summary>
        /// <param name="configSettings">The config service scheduler settings.</param>
        public PrintSchedulerSchedulerSettings(ConfigServiceSchedulerSettings configSettings)
        { }
        #endregion
    }
}
