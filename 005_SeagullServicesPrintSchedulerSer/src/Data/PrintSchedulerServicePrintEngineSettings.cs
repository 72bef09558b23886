using System;
using System.Xml.Serialization;
using Seagull.Framework.Logging;
using Seagull.Services.PrintScheduler.Server.Properties;

namespace Seagull.Services.PrintScheduler.Server.Data
{
    /// <summary>
    /// Represents the settings of the print engines a running print scheduler service starts.
    /// </summary>
    [Serializable]
    [XmlRoot("PrintEngine")]
    public class PrintSchedulerServicePrintEngineSettings
    {
        private static Log _log = new Log();

        #region Default Values
        /// <summary>
        /// Initialized to the value specified in the config file's "NumberOfPrintEngines"
        /// attribute.
        /// </summary>
        private int _defaultNumberOfPrintEngines = 1;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="PrintSchedulerServicePrintEngineSettings"/>
        /// class.
        /// </summary>
        public PrintSchedulerServicePrintEngineSettings()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintSchedulerServicePrintEngineSettings"/>
        /// class.
        /// </summary>
        /// <param name="configSettings">The config service print engine settings.</param>
        public PrintSchedulerServicePrintEngineSettings(ConfigServicePrintEngineSettings configSettings)
        {
            // The config element's validator has already rejected counts below 1.
            _defaultNumberOfPrintEngines = configSettings.NumberOfPrintEngines;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the number of print engines the service runs to process jobs.
        /// </summary>
        /// <value>
        /// A 32-bit signed integer of at least 1. <b>Default = 1</b>
        /// </value>
        [XmlAttribute]
        public int NumberOfPrintEngines
        {
            set
            {
                // Counts below 1 are logged and replaced by the default before being stored.
                if (value < 1)
                {
                    _log.Warning(PrintingResources.Msg_InvalidNumberOfPrintEngines, value);
                    value = _defaultNumberOfPrintEngines;
                }

                ServiceSettings.SetDbValue(e => e.PrintEngineSetting_NumberOfPrintEngines, value);
            }
            get
            {
                try
                {
                    object defaultValue = _defaultNumberOfPrintEngines;
                    int value = (int)ServiceSettings.GetDbValue(e => e.PrintEngineSetting_NumberOfPrintEngines, defaultValue);

                    // A new row starts this column at 0, so a count never written reads back as
                    // the configured default.
                    return value < 1
                        ? _defaultNumberOfPrintEngines
                        : value;
                }
                catch
                {
                    return _defaultNumberOfPrintEngines;
                }
            }
        }
        #endregion
    }
}
