/*
 * Reports which system database the options file names, and whether one is set up at all, by
 * reading that file again on each run of a recurring action. StartRefreshing and StopRefreshing
 * start and cancel the recurrence, whose action is ReadOptionsFile. Each run parses the file, then
 * its connection string, and pushes the results into four change-notifying properties. One
 * ConnectionInformation instance is kept across runs and supplies the server and database names.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using Seagull.BtSystem;
using Seagull.Wpf.Mvvm;

namespace Seagull.Administration.Module.SystemDb.Models
{
    /// <summary>
    /// The system database named in the system data service's options file, read again every few
    /// seconds while refreshing.
    /// </summary>
    public class ConnectionStatusModel : RecurringAction, IConnectionStatusModel
    {
        private const int _updateInterval = 5000;

        private readonly string _optionsFile;
        private readonly ConnectionInformation _connectionInformation = new ConnectionInformation();
        private readonly AutoNotifyProperty<bool> _databaseIsSetUp;
        private readonly AutoNotifyProperty<string> _databaseServerName;
        private readonly AutoNotifyProperty<string> _databaseName;
        private readonly AutoNotifyProperty<string> _databaseVersion;

        /// <summary>
        /// Initializes a new instance of the ConnectionStatusModel class, for the options file of
        /// this computer's system data service.
        /// </summary>
        public ConnectionStatusModel()
            : this(XmlDataService.LocalFileName)
        {
        }

        internal ConnectionStatusModel(string optionsFile)
        {
            _optionsFile = optionsFile;
            // Each backing field names its property by expression and is given
            // NotifyOfPropertyChange, so setting a property here notifies bound views.
            _databaseIsSetUp = new AutoNotifyProperty<bool>(() => DatabaseIsSetUp, NotifyOfPropertyChange, true);
            _databaseServerName = new AutoNotifyProperty<string>(() => DatabaseServerName, NotifyOfPropertyChange, true);
            _databaseName = new AutoNotifyProperty<string>(() => DatabaseName, NotifyOfPropertyChange, true);
            _databaseVersion = new AutoNotifyProperty<string>(() => DatabaseVersion, NotifyOfPropertyChange, true);
            Interval = _updateInterval;
            // ReadOptionsFile is the work repeated at _updateInterval once StartRefreshing is
            // called.
            Action = ReadOptionsFile;
        }

        public bool DatabaseIsSetUp
        {
            get { return _databaseIsSetUp.Value; }
            private set { _databaseIsSetUp.Value = value; }
        }

        /// <summary>
        /// Gets the database server; a server on this computer ("(local)", "localhost") is named
        /// by the computer's name.
        /// </summary>
        public string DatabaseServerName
        {
            get { return _databaseServerName.Value; }
            private set { _databaseServerName.Value = value; }
        }

        public string DatabaseName
        {
            get { return _databaseName.Value; }
            private set { _databaseName.Value = value; }
        }

        public string DatabaseVersion
        {
            get { return _databaseVersion.Value; }
            private set { _databaseVersion.Value = value; }
        }

        public void StartRefreshing()
        {
            Start();
        }

        public void StopRefreshing()
        {
            Cancel();
        }

        /// <summary>
        /// One read: no options file, or no connection string in it, is a database not set up.
        /// </summary>
        private void ReadOptionsFile()
        {
            DataServiceDatabase database;
            try
            {
                database = XmlDataService.Deserialize(File.ReadAllText(_optionsFile)).Database;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
            {
                // Only these three exception kinds count as a missing or unreadable file; any
                // other exception leaves the run.
                database = null;
            }

            SqlConnectionStringBuilder connection;
            try
            {
                // A blank connection string is treated like none, and a malformed one throws
                // ArgumentException, which is caught below; both give a null connection.
                connection = database == null || string.IsNullOrWhiteSpace(database.ConnectionString) ? null : new SqlConnectionStringBuilder(database.ConnectionString);
            }
            catch (ArgumentException)
            {
                connection = null;
            }

            if (connection == null)
            {
                // Clearing keeps a previous run's names from being shown once the file no longer
                // names a database.
                _connectionInformation.Clear();
            }
            else
            {
                // For example, "Data Source=SRV\SQL;Initial Catalog=BT" passes "SRV\SQL" and "BT"
                // here.
                _connectionInformation.UpdateValues(connection.DataSource, connection.InitialCatalog, true, null, ConnectionStatus.NotConnected);
            }

            DatabaseServerName = _connectionInformation.LogServer;
            DatabaseName = _connectionInformation.Database;
            // A non-null connection implies a non-null database, so Version is read only when it
            // exists.
            DatabaseVersion = connection == null ? string.Empty : database.Version;
            DatabaseIsSetUp = connection != null;
        }
    }
}
