using System;

namespace Seagull.Services.Hosts.PrintScheduler
{
    /// <summary>
    /// Serializable so it can cross AppDomains as the host's service data.
    /// </summary>
    [Serializable()]
    public class PrintSchedulerServiceSettings
    {
        #region Public properties

        /// <summary>
        /// Gets/Sets whether the Print Scheduler services are running in a console window.
        /// </summary>
        public bool RunInConsole { get; set; }

        public IntPtr ParentWindow { get; set; }
        #endregion

        #region Public members

        public PrintSchedulerServiceSettings()
        {
            RunInConsole = false;
            ParentWindow = IntPtr.Zero;
        }
        #endregion
    }
}
