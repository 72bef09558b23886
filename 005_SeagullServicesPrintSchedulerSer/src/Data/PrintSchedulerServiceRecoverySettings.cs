using System;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Seagull.Framework.Logging;
using Seagull.Framework.Serialization;
using Seagull.Services.PrintScheduler.Server.Properties;

namespace Seagull.Services.PrintScheduler.Server.Data
{
    /// <summary>
    /// Represents a collection of settings that define the way a failed
    /// recovery should be handled.
    /// </summary>
    [Serializable]
    [XmlRoot("Recovery")]
    public class PrintSchedulerServiceRecoverySettings
    {
        /// <summary>
        /// One logger shared by every instance.
        /// </summary>
        private static Log _log = new Log();

        #region Default Values
        /// <summary>
        /// true if the service should try to stop and restart the BarTender Engines
        /// while running recovery; otherwise, false.
        /// </summary>
        private bool _defaultTerminateAndRestartUnresponsivePrintEngine = true;
        /// <summary>
        /// Initialized to the value specified in the seagullServices.config file's
        /// "TimeBeforeRestartMilliseconds" element.
        /// </summary>
        private int _defaultTimeBeforeRestartMilliseconds = 5 * 60 * 1000; // 5 * 60 * 1000  = 5 minutes;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="PrintSchedulerServiceRecoverySettings"/> class.
        /// </summary>
        public PrintSchedulerServiceRecoverySettings()
        { }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="PrintSchedulerServiceRecoverySettings"/> class.
        /// </summary>
        /// <param name="configSettings">The config service recovery settings.</param>
        public PrintSchedulerServiceRecoverySettings(ConfigServiceRecoverySettings configSettings)
        {
            //Overwrite the default with the configuration and output warnings where necessary.
            _defaultTerminateAndRestartUnresponsivePrintEngine = configSettings.TerminateAndRestartUnresponsivePrintEngine;
            // These copies become the fallback values for both getters, used when the database
            // cannot be read or holds an out-of-range value. The config element's validator has
            // already rejected times below -1.
            _defaultTimeBeforeRestartMilliseconds = configSettings.TimeBeforeRestartMilliseconds;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether the service should try to restart
        /// the BarTender Engines while running recovery.
        /// </summary>
        /// <value>
        /// <b>true</b> if the service should try to restart the BarTender Engines
        /// while running recovery; otherwise, <b>false</b>.
        /// </value>
        /// <remarks>
        /// <see cref="RecoverySettings.TerminateAndRestartUnresponsivePrintEngine"/>
        /// </remarks>
        [XmlAttribute]
        public bool TerminateAndRestartUnresponsivePrintEngine
        {
            set
            {
                // Written without a range check, because any bool is valid.
                ServiceSettings.SetDbValue(e => e.RecoverySetting_TerminateAndRestartUnresponsivePrintEngine, value);
            }
            get
            {
                try
                {
                    object defaultValue = _defaultTerminateAndRestartUnresponsivePrintEngine;
                    // The default is boxed as object for GetDbValue. If the stored value cannot be
                    // read or cast to bool, the catch below returns the configured default.
                    return (bool) ServiceSettings.GetDbValue(e => e.RecoverySetting_TerminateAndRestartUnresponsivePrintEngine, defaultValue);
                }
                catch
                {
                    return _defaultTerminateAndRestartUnresponsivePrintEngine;
                }
            }
        }

        /// <summary>
        /// Gets or sets the time, in milliseconds, to wait before restarting the
        /// BarTender Engines during recovery.
        /// </summary>
        /// <value>
        /// A 32-bit signed integer that specifies the time, in milliseconds, to wait
        /// before restarting the BarTender Engines during recovery. If set to -1 the
        /// wait will be indefinite. If set to 0 the engines will be terminated and
        /// restarted immediately. <b>Default = 5 * 60 * 1000  (5 minutes).</b>
        /// </value>
        /// <remarks>
        /// <see cref="RecoverySettings.TimeBeforeRestartMilliseconds"/>
        /// </remarks>
        [XmlAttribute]
        public int TimeBeforeRestartMilliseconds
        {
            set
            {
                // -1 is kept because it means wait indefinitely, and 0 means restart immediately.
                // Any other negative number is logged and replaced. For example, with a 300000
                // default, a value of -5 is stored as 300000.
                if (value < 0 && value != -1)
                {
                    // The warning shows both the rejected value and the value stored in its place.
                    _log.Warning(PrintingResources.Msg_InvalidBarTenderRecoveryTime, value, _defaultTimeBeforeRestartMilliseconds);
                    value = _defaultTimeBeforeRestartMilliseconds;
                }
                
                ServiceSettings.SetDbValue(e => e.RecoverySetting_TimeBeforeRestartMilliseconds, value);
            }
            get
            {
                try
                {
                    object defaultValue = _defaultTimeBeforeRestartMilliseconds;
                    int value = (int)ServiceSettings.GetDbValue(e => e.RecoverySetting_TimeBeforeRestartMilliseconds, defaultValue);
                    
                    // A new ServiceSettingsEntity starts this column at -2. Any row that never had
                    // the time written therefore reads back as the configured default rather than
                    // as an indefinite wait.
                    return value < -1 
                        ? _defaultTimeBeforeRestartMilliseconds 
                        : value;
                }
                catch
                {
                    return _defaultTimeBeforeRestartMilliseconds;
                }
            }
        }
        #endregion

        #region Convenience Methods
        /// <summary>
        /// Gets the Xml represented of the current instance. Inverse of PrintSchedulerServiceRecoverySettings.FromXml
        /// </summary>
        /// <returns>A Xml string.</returns>
        public string ToXml()
        {
            // The properties have no backing fields and read through to the database. The XML
            // therefore reflects the stored values, or the defaults when none are stored.
            return Serializer.ToString(this);
        }

        /// <summary>
        /// Converts an Xml string into a PrintSchedulerServiceRecoverySettings instance. Inverse of ToXml.
        /// </summary>
        /// <param name="xml">A string of tagged XML.</param>
        /// <returns>A instance of PrintSchedulerServiceRecoverySettings.</returns>
        public static PrintSchedulerServiceRecoverySettings FromXML(string xml)
        {
            // Null and empty input are rejected with ArgumentException before the serializer sees
            // them.
            if (string.IsNullOrEmpty(xml))
                throw new ArgumentException("The xml string must not be empty or null.");
            return Serializer.FromString<PrintSchedulerServiceRecoverySettings>(xml);
        }
        #endregion
    }
}
