using System;
using System.ComponentModel;

namespace Seagull.Administration.Module.SystemDb.Models
{
    /// <summary>
    /// The state of the system database maintenance, read again while refreshing.
    /// </summary>
    public interface IMaintenanceStatusModel : INotifyPropertyChanged
    {
        DateTime? NextRunTime { get; }

        DateTime? LastRunTime { get; }

        RunStatus? LastRunStatus { get; }

        /// <summary>
        /// Gets a value indicating whether a run started from this console is going on.
        /// </summary>
        bool IsLocalMaintenanceRunning { get; }

        /// <summary>
        /// Gets a value indicating whether any maintenance of the database is going on.
        /// </summary>
        bool IsMaintenanceRunning { get; }

        /// <summary>
        /// Gets the error of the last run, if any.
        /// </summary>
        string ErrorMessage { get; }

        /// <summary>
        /// Runs the scheduled maintenance now.
        /// </summary>
        void RunScheduledMaintenance();

        void StartRefreshing();

        void StopRefreshing();
    }
}
