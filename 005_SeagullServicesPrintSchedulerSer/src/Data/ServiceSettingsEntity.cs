/*
 * Maps one row of the PrintScheduler_ServiceSettings table, holding stored scheduler, print
 * engine, cache and recovery values. Several integer columns start at sentinel values rather than
 * 0. This lets readers tell an unwritten column from a stored value and fall back to configured
 * defaults, as the cache and recovery settings classes do.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Seagull.Services.PrintScheduler.Server.Data
{
    [Table("PrintScheduler_ServiceSettings")]
    public class ServiceSettingsEntity
    {
        /// <summary>
        /// Entity Framework uses this as the row's primary key.
        /// </summary>
        [Key]
        public long ServiceSettingsID { get; set; }

        #region Scheduler Settings

        public bool SchedulerSetting_UseLegacyScheduler { get; set; }

        #endregion
        
        #region PrintEngine Settings

        public int PrintEngineSetting_NumberOfPrintEngines { get; set; }
        public string PrintEngineSetting_StartupCommand { get; set; }
        public int PrintEngineSetting_DesktopHeap
        {
            get { return _desktopHeap; } set { _desktopHeap = value; }
        }
        public int PrintEngineSetting_RestartMethod
        {
            get { return _restartMethod; }
            set { _restartMethod = value; }
        }
        public bool PrintEngineSetting_Recoverable { get; set; }
        public string PrintEngineSetting_RecoverableQueueName { get; set; }
        public bool PrintEngineSetting_DynamicEngineScaling { get; set; }
        public bool PrintEngineSetting_StartOnDemand { get; set; }
        public int PrintEngineSetting_MaxDynamicEngines { get; set; }
        public int PrintEngineSetting_IdleShutdownTimeout { get; set; }

        /// <summary>
        /// _desktopHeap starts at -1, below the minimum of 1 that the DesktopHeap configuration
        /// property accepts.
        /// </summary>
        private int _desktopHeap = -1;
        private int _restartMethod = -1;

        #endregion

        #region Cache Settings
        public int CacheSetting_OpenDocumentLimit
        {
            get { return _openDocumentLimit; }
            set { _openDocumentLimit = value; }
        }
        public int CacheSetting_OpenDocumentIdleTime
        {
            get { return _openDocumentIdleTime; }
            set { _openDocumentIdleTime = value; }
        }
        public int CacheSetting_OpenDocumentRefreshTime
        {
            get { return _openDocumentRefreshTime; }
            set { _openDocumentRefreshTime = value; }
        }

        /// <summary>
        /// Readers treat a negative limit or idle time as unset and return the configured default,
        /// so -1 here means falling back until a value is stored.
        /// </summary>
        private int _openDocumentLimit = -1;
        private int _openDocumentIdleTime = -1;
        /// <summary>
        /// Starts at -2 rather than -1 because -1 is a real value meaning never refresh, and the
        /// reader falls back only below -1.
        /// </summary>
        private int _openDocumentRefreshTime = -2;
        #endregion

        #region Recovery Settings

        public bool RecoverySetting_TerminateAndRestartUnresponsivePrintEngine { get; set; }
        public int RecoverySetting_TimeBeforeRestartMilliseconds
        {
            get { return _timeBeforeRestartMilliseconds; }
            set { _timeBeforeRestartMilliseconds = value; }
        }

        public bool RecoverySetting_ResendFailedJobs { get; set; }
        public int RecoverySetting_ResendFailedJobsRetries
        {
            get { return _resendFailedJobsRetries; }
            set { _resendFailedJobsRetries = value; }
        }

        /// <summary>
        /// The same rule applies to the restart wait: -1 means wait indefinitely, so -2 marks an
        /// unset column and reads back as the configured default (300000 ms unless configured
        /// otherwise).
        /// </summary>
        private int _timeBeforeRestartMilliseconds = -2;
        private int _resendFailedJobsRetries = -1;

        #endregion
    }
}
