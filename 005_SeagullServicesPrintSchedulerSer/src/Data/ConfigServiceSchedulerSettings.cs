/*
 * Binds the Scheduler element's optional UseLegacyScheduler attribute, which is false unless set.
 */
using System.Configuration;

namespace Seagull.Services.PrintScheduler.Server.Data
{
    public class ConfigServiceSchedulerSettings : ConfigurationElement
    {
        private const string UseLegacySchedulerString = "UseLegacyScheduler";

        /// <summary>
        /// The attribute key is "UseLegacyScheduler" although the property is named
        /// UseLegacyScheduling, and config files must use the key.
        /// </summary>
        [ConfigurationProperty(UseLegacySchedulerString, DefaultValue = "false", IsRequired = false)]
        public bool UseLegacyScheduling
        {
            get { return (bool) this[UseLegacySchedulerString]; }
            set { this[UseLegacySchedulerString] = value; }
        }
    }
}
