/*
 * Binds the Recovery element: whether an unresponsive print engine is terminated and restarted,
 * and how many milliseconds to wait first. PrintSchedulerServiceRecoverySettings copies both
 * values as its fallback defaults.
 */
using System.Configuration;

namespace Seagull.Services.PrintScheduler.Server.Data
{
    public class ConfigServiceRecoverySettings : ConfigurationElement
    {
        private const string TerminateAndRestartUnresponsivePrintEngineString = "TerminateAndRestartUnresponsivePrintEngine";
        private const string TimeBeforeRestartMillisecondsString = "TimeBeforeRestartMilliseconds";

        [ConfigurationProperty(TerminateAndRestartUnresponsivePrintEngineString, DefaultValue = true, IsRequired = false)]
        public bool TerminateAndRestartUnresponsivePrintEngine
        {
            get { return (bool) this[TerminateAndRestartUnresponsivePrintEngineString]; }
            set { this[TerminateAndRestartUnresponsivePrintEngineString] = value; }
        }

        /// <summary>
        /// The default of 300000 ms is 5 minutes. The validator rejects any value below -1, so -1
        /// is allowed but -2 fails when the element is loaded or set.
        /// </summary>
        [ConfigurationProperty(TimeBeforeRestartMillisecondsString, DefaultValue = "300000", IsRequired = false)]
        [IntegerValidator(MinValue = -1)]
        public int TimeBeforeRestartMilliseconds
        {
            get { return (int) this[TimeBeforeRestartMillisecondsString]; }
            set { this[TimeBeforeRestartMillisecondsString] = value; }
        }
    }
}
