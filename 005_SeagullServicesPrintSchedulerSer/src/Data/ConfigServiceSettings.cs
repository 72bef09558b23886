/*
 * Groups the service's five settings elements (Scheduler, Cache, PrintEngine, Recovery and
 * Console) into one configuration section. Each element is reached through a typed property that
 * indexes the section by its element name. The Cache and Recovery children feed the constructors
 * of PrintSchedulerServiceCacheSettings and PrintSchedulerServiceRecoverySettings, whose copies
 * then act as fallbacks for database reads.
 */
using System.Configuration;

namespace Seagull.Services.PrintScheduler.Server.Data
{
    public class ConfigServiceSettings : ConfigurationSection
    {
        private const string CacheString = "Cache";
        private const string PrintEngineString = "PrintEngine";
        private const string RecoveryString = "Recovery";
        private const string ConsoleOptionsString = "Console";
        private const string SchedulerString = "Scheduler";

        /// <summary>
        /// None of these properties is marked required, so an element missing from the file still
        /// comes back as an instance holding its declared defaults.
        /// </summary>
        [ConfigurationProperty(SchedulerString)]
        public ConfigServiceSchedulerSettings Scheduler
        {
            get { return (ConfigServiceSchedulerSettings) this[SchedulerString]; }
            set { this[SchedulerString] = value; }
        }

        [ConfigurationProperty(CacheString)]
        public ConfigServiceCacheSettings Cache
        {
            get { return (ConfigServiceCacheSettings) this[CacheString]; }
            set { this[CacheString] = value; }
        }

        [ConfigurationProperty(PrintEngineString)]
        public ConfigServicePrintEngineSettings PrintEngine
        {
            get { return (ConfigServicePrintEngineSettings) this[PrintEngineString]; }
            set { this[PrintEngineString] = value; }
        }

        [ConfigurationProperty(RecoveryString)]
        public ConfigServiceRecoverySettings Recovery
        {
            get { return (ConfigServiceRecoverySettings) this[RecoveryString]; }
            set { this[RecoveryString] = value; }
        }

        /// <summary>
        /// Exposed as ConsoleOptions but stored under the element name "Console".
        /// </summary>
        [ConfigurationProperty(ConsoleOptionsString)]
        public ConfigServiceConsoleSettings ConsoleOptions
        {
            get { return (ConfigServiceConsoleSettings) this[ConsoleOptionsString]; }
            set { this[ConsoleOptionsString] = value; }
        }
    }
}
