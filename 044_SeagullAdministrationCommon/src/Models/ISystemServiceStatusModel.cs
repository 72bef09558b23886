namespace Seagull.Administration.Common.Models
{
    /// <summary>
    /// Enumerates the Windows Service process states which are of interest to
    /// BarTender.
    /// </summary>
    public enum SystemServiceStatus
    {
        /// <summary>
        /// The service has never been installed on the local computer.
        /// </summary>
        NotInstalled = 0,

        /// <summary>
        /// The service continue is pending.
        /// </summary>
        ContinuePending = 1,

        /// <summary>
        /// The service is paused.
        /// </summary>
        Paused = 2,

        /// <summary>
        /// The service pause is pending.
        /// </summary>
        PausePending = 3,

        /// <summary>
        /// The service is running.
        /// </summary>
        Running = 4,

        /// <summary>
        /// The service is starting.
        /// </summary>
        StartPending = 5,

        /// <summary>
        /// The service has stopped.
        /// </summary>
        Stopped = 6,

        /// <summary>
        /// The service is stopping.
        /// </summary>
        StopPending = 7,

        // Other names the module pages use for the same states.
        Undefined = NotInstalled,
        Uninstalled = NotInstalled,
        Starting = StartPending,
        Stopping = StopPending,
        Started = Running,
        Disabled = Running,
        NoAccess = Running
    }

    /// <summary>
    /// Provides a model describing the state of the BarTender System Service.
    /// Raises property change notifications when the status changes.
    /// </summary>
    public interface ISystemServiceStatusModel : IStatusModel
    {
        /// <summary>
        /// Gets whether or not the BarTender System Service has been installed.
        /// </summary>
        bool IsInstalled { get; }

        /// <summary>
        /// Gets whether or not the BarTender System Service is running.
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        /// Gets whether or not the BarTender System Service has stopped.
        /// </summary>
        bool IsStopped { get; }

        /// <summary>
        /// Gets whether or not the BarTender System Service is starting.
        /// </summary>
        bool IsStarting { get; }

        /// <summary>
        /// Gets whether or not the BarTender System Service is stopping.
        /// </summary>
        bool IsStopping { get; }

        /// <summary>
        /// Gets an enumerated value indicating the current state of the service:
        /// whether it is not installed, running, errored, or anything else.
        /// </summary>
        SystemServiceStatus Status { get; }

        /// <summary>
        /// Starts the BarTender System service.
        /// </summary>
        void StartSystemService();

        /// <summary>
        /// Stops the BarTender System service.
        /// </summary>
        void StopSystemService();
    }
}
