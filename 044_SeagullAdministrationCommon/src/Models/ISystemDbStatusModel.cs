namespace Seagull.Administration.Common.Models
{
    /// <summary>
    /// Enumerates the BarTender System Database access status:
    /// BarTender System Database connectivity, and BarTender System Service.
    /// </summary>
    public enum SystemDatabaseStatus
    {
        /// <summary>
        /// The specified system database does not have the expected objects
        /// which can be accessed by the System Service.
        /// </summary>
        SystemServiceError = 0,

        /// <summary>
        /// The UI is not configured to use a system database, or the 
        /// configured system database is deleted.
        /// </summary>
        SystemDbNotConfigured = 1,

        /// <summary>
        /// The configured system database exists, but the UI cannot open
        /// a connection due to incorrect credentials or network errors.
        /// </summary>
        SystemDbConnectionFailure = 2,

        /// <summary>
        /// The configured system database exists but is an older version and
        /// needs to be upgraded to match the UI version.
        /// </summary>
        SystemDbUpgradeNeeded = 3,
            
        /// <summary>
        /// The specified system database is accessible and at the expected
        /// upgrade level. The System Service is able to use it.
        /// </summary>
        SystemDbConnected = 4,

        // Other names the module pages use for the same states.
        Error = SystemServiceError,
        NotConfigured = SystemDbNotConfigured,
        NotCreated = SystemDbNotConfigured,
        NotInstalled = SystemDbNotConfigured,
        Undefined = SystemDbNotConfigured,
        ConnectionError = SystemDbConnectionFailure,
        Inaccessible = SystemDbConnectionFailure,
        NoConnection = SystemDbConnectionFailure,
        UnableToConnect = SystemDbConnectionFailure,
        UpgradeRequired = SystemDbUpgradeNeeded,
        WrongVersion = SystemDbUpgradeNeeded,
        Connected = SystemDbConnected,
        Available = SystemDbConnected,
        Ready = SystemDbConnected
    }

    /// <summary>
    /// Provides a model describing the state of access to the BarTender System Database.
    /// Raises property change notifications when the status changes.
    /// </summary>
    public interface ISystemDbStatusModel : IStatusModel
    {
        /// <summary>
        /// Gets whether the Windows system service is running.
        /// (If not, most features will not available.)
        /// </summary>
        bool IsServiceRunning { get; }

        /// <summary>
        /// Gets whether the Windows service has marked itself as in error
        /// due to serious issues with its configuration.
        /// (If so, then the UI should display the System Database Configuration wizard
        /// rather than the Administration console.)
        /// </summary>
        bool IsServiceInErrorState { get; }

        /// <summary>
        /// Gets whether the UI is configured to use a system database.
        /// </summary>
        bool IsConfigured { get; }

        /// <summary>
        /// Gets whether the specified system database is connectible and of the
        /// expected version.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Gets whether the specified system database is connectible, but 
        /// requires being upgraded to match the UI's expected version.
        /// </summary>
        bool IsUpgradeRequired { get; }

        /// <summary>
        /// Gets an enumerated value reflecting the various conditions 
        /// and causes which could lead to the BarTender system database
        /// access problems.
        /// </summary>
        SystemDatabaseStatus Status { get; }

        /// <summary>
        /// Gets a text description of the system database connection error along 
        /// with recommended troubleshooting measures.
        /// </summary>
        string ConnectionErrorMessage { get; }
    }
}
