/*
 * Edits the logging and cache settings of the system data service. Read takes the Settings object
 * of the loaded options, the six properties read and write that object, and Save copies those six
 * values into the options handed to the client's save.
 */
using System.Diagnostics;
using Seagull.BtSystem;

namespace Seagull.Administration.Module.SystemDb.Models
{
    /// <summary>
    /// The message logging and cache settings of the system data service of this computer, kept
    /// in its options file.
    /// </summary>
    public class SystemDbSetupModel : StoredValuesModel, ISystemDbSetupModel
    {
        /// <summary>
        /// Used until Read replaces it. After Read it is the loaded options' own Settings object,
        /// not a copy, so the properties write straight into it.
        /// </summary>
        private DataServiceSettings _settings = new DataServiceSettings();

        public SystemDbSetupModel()
            : this(XmlDataService.LocalFileName)
        {
        }

        internal SystemDbSetupModel(string optionsFile)
            : base(new DataServiceClient(optionsFile), typeof(ISystemDbSetupModel))
        {
        }

        public bool LogToEventLog
        {
            get { return _settings.LogToEventLog; }
            set { _settings.LogToEventLog = value; }
        }

        public TraceLevel EventLogTraceLevel
        {
            get { return _settings.EventLogTraceLevel; }
            set { _settings.EventLogTraceLevel = value; }
        }

        public bool LogToSystemDb
        {
            get { return _settings.LogToSystemDb; }
            set { _settings.LogToSystemDb = value; }
        }

        public TraceLevel SystemDbTraceLevel
        {
            get { return _settings.SystemDbTraceLevel; }
            set { _settings.SystemDbTraceLevel = value; }
        }

        public bool IsCacheEnabled
        {
            get { return _settings.EnableCache; }
            set { _settings.EnableCache = value; }
        }

        public int CacheSize
        {
            get { return _settings.CacheSize; }
            set { _settings.CacheSize = value; }
        }

        /// <summary>
        /// Stores the values set; the other options stay as stored.
        /// </summary>
        public void Save()
        {
            // Captured in a local so the lambda writes this object's values even if Read swaps
            // _settings before the lambda runs. Values are copied one by one, so other members of
            // the stored settings are not touched.
            DataServiceSettings values = _settings;
            Client.SaveOptions(options =>
            {
                options.Settings.LogToEventLog = values.LogToEventLog;
                options.Settings.EventLogTraceLevel = values.EventLogTraceLevel;
                options.Settings.LogToSystemDb = values.LogToSystemDb;
                options.Settings.SystemDbTraceLevel = values.SystemDbTraceLevel;
                options.Settings.EnableCache = values.EnableCache;
                options.Settings.CacheSize = values.CacheSize;
            });
        }

        protected override void Read(XmlDataService options)
        {
            _settings = options.Settings;
        }
    }
}
