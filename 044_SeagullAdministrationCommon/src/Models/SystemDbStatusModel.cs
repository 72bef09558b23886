/*
 * Polls the system database on the RecurringAction timer and reduces each poll to one
 * SystemDatabaseStatus plus an error message. Each poll reads the connection string from the data
 * service's XML options file, opens a connection and reads the schema version. Status is the
 * single source of truth: IsServiceInErrorState, IsConfigured, IsConnected and IsUpgradeRequired
 * are derived from it, and OnStatusChanged announces all of them whenever it changes.
 * IsServiceRunning instead mirrors the separate service status model, relayed through that model's
 * PropertyChanged event. The constructor starts polling itself, so owners make no further call.
 */
namespace Seagull.Administration.Common.Models
{
    using System;
    using System.ComponentModel;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.IO;
    using Caliburn.Micro;
    using Seagull.BtSystem;
    using Seagull.BtSystem.DataAccess;
    using Seagull.Framework.Utility;
    using Seagull.Wpf.Mvvm;

    /// <summary>
    /// Model of the access to the system database: the database named in the system
    /// data service's options file is tried every few seconds (configured, reachable, of the
    /// expected version).
    /// </summary>
    public class SystemDbStatusModel :
        RecurringAction, ISystemDbStatusModel
    {
        private const int _updateInterval = 5000;
        /// <summary>
        /// Passed as SqlConnectionStringBuilder.ConnectTimeout, overriding any timeout in the
        /// options file, so an unreachable server fails a poll after about 5 seconds rather than
        /// the client's usual 15.
        /// </summary>
        private const int _connectTimeoutSeconds = 5;

        /// <summary>
        /// May be null; then IsServiceRunning is always false and no PropertyChanged handler is
        /// attached.
        /// </summary>
        private readonly ISystemServiceStatusModel _systemServiceStatusModel;
        private readonly string _optionsFile;

        private readonly AutoNotifyProperty<SystemDatabaseStatus> _status;
        private readonly AutoNotifyProperty<string> _connectionErrorMessage;

        /// <summary>
        /// Initializes a new instance of the SystemDbStatusModel class, for the options file of
        /// this computer's system data service.
        /// </summary>
        public SystemDbStatusModel(ISystemServiceStatusModel systemServiceStatusModel)
            : this(systemServiceStatusModel,
                   Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Seagull", "System", "DataService.xml"))
        {
        }

        /// <summary>
        /// Initializes a new instance of the SystemDbStatusModel class; polling starts at once.
        /// </summary>
        internal SystemDbStatusModel(ISystemServiceStatusModel systemServiceStatusModel, string optionsFile)
        {
            _systemServiceStatusModel = systemServiceStatusModel;
            _optionsFile = optionsFile;
            // Status changes go through OnStatusChanged so the derived flags are announced as
            // well; the error message only announces itself.
            _status = new AutoNotifyProperty<SystemDatabaseStatus>(() => Status, OnStatusChanged, true);
            _connectionErrorMessage = new AutoNotifyProperty<string>(() => ConnectionErrorMessage, NotifyOfPropertyChange, true);

            if (_systemServiceStatusModel != null)
            {
                _systemServiceStatusModel.PropertyChanged += OnSystemServiceStatusModelPropertyChanged;
            }

            // Interval and Action are set before Start so that the very first run already uses
            // them.
            Interval = _updateInterval;
            Action = Refresh;
            Start();
        }

        /// <inheritdoc/>
        public bool IsServiceRunning
        {
            get { return _systemServiceStatusModel != null && _systemServiceStatusModel.IsRunning; }
        }

        /// <inheritdoc/>
        public bool IsServiceInErrorState
        {
            get { return Status == SystemDatabaseStatus.SystemServiceError; }
        }

        /// <inheritdoc/>
        public bool IsConfigured
        {
            get { return Status != SystemDatabaseStatus.SystemDbNotConfigured; }
        }

        /// <inheritdoc/>
        public bool IsConnected
        {
            get { return Status == SystemDatabaseStatus.SystemDbConnected; }
        }

        /// <inheritdoc/>
        public bool IsUpgradeRequired
        {
            get { return Status == SystemDatabaseStatus.SystemDbUpgradeNeeded; }
        }

        /// <inheritdoc/>
        public SystemDatabaseStatus Status
        {
            get { return _status.Value; }
            private set { _status.Value = value; }
        }

        /// <inheritdoc/>
        public string ConnectionErrorMessage
        {
            get { return _connectionErrorMessage.Value; }
            private set { _connectionErrorMessage.Value = value; }
        }

        /// <summary>
        /// One poll: no options file or no connection string is "not configured"; a database that
        /// cannot be opened is a connection failure (with the reason); one without a version table
        /// cannot be used by the service; an older one needs an upgrade.
        /// </summary>
        private void Refresh()
        {
            string connectionString;
            try
            {
                // A missing file or folder raises an IOException, and a denied read raises
                // UnauthorizedAccessException. Parse errors that surface as
                // InvalidOperationException are treated the same way: all of them count as no
                // connection string.
                connectionString = XmlDataService.Deserialize(File.ReadAllText(_optionsFile)).Database.ConnectionString;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
            {
                connectionString = null;
            }

            // Whitespace-only counts as absent.
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                // Cleared so that a failure reason from an earlier poll does not stay on show
                // while the database is unconfigured.
                ConnectionErrorMessage = string.Empty;
                Status = SystemDatabaseStatus.SystemDbNotConfigured;
                return;
            }

            try
            {
                // A malformed connection string throws ArgumentException here and ends in the
                // catch below as a connection failure, with the parser's message.
                var builder = new SqlConnectionStringBuilder(connectionString) { ConnectTimeout = _connectTimeoutSeconds };
                using (var connection = new SqlConnection(builder.ConnectionString))
                {
                    connection.Open();

                    int version;
                    string dbHost;
                    // Cleared as soon as Open succeeds, before the version check, so both outcomes
                    // below carry no stale message.
                    ConnectionErrorMessage = string.Empty;
                    if (!DbSchemaVersion.GetVersion(connection, out version, out dbHost))
                    {
                        Status = SystemDatabaseStatus.SystemServiceError;
                    }
                    else
                    {
                        // Example: when a version is read and IsUpgradeRequired accepts it, the
                        // status is SystemDbUpgradeNeeded; otherwise it is SystemDbConnected.
                        Status = DbSchemaVersion.IsUpgradeRequired(version)
                                     ? SystemDatabaseStatus.SystemDbUpgradeNeeded
                                     : SystemDatabaseStatus.SystemDbConnected;
                    }
                }
            }
            catch (Exception ex) when (ex is DbException || ex is InvalidOperationException || ex is ArgumentException)
            {
                // SqlException is a DbException. The message is set before Status, so listeners
                // reacting to the status change already see the reason.
                ConnectionErrorMessage = ex.Message;
                Status = SystemDatabaseStatus.SystemDbConnectionFailure;
            }
        }

        private void OnStatusChanged(string propertyName)
        {
            // IsServiceRunning is left out because it does not depend on Status.
            NotifyOfPropertyChange(propertyName);
            NotifyOfPropertyChange(() => IsServiceInErrorState);
            NotifyOfPropertyChange(() => IsConfigured);
            NotifyOfPropertyChange(() => IsConnected);
            NotifyOfPropertyChange(() => IsUpgradeRequired);
        }

        private void OnSystemServiceStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The property name comes from an expression rather than a string literal, so it
            // follows a rename of IsRunning.
            if (e.PropertyName == PropertyUtility.GetPropertyName(() => _systemServiceStatusModel.IsRunning))
            {
                NotifyOfPropertyChange(() => IsServiceRunning);
            }
        }
    }
}
