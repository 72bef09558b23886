using System;
using System.ComponentModel;
using System.IO;
using Seagull.BtSystem.Support;
using Seagull.BtSystem.DataAccess.SqlClient;
using Seagull.BtSystem.BtStringResources;
using Seagull.Framework.Utility;

namespace Seagull.Administration.Module.SystemDb.Models
{
    /// <summary>
    /// Class holds Connection Information.
    /// </summary>
    public class ConnectionInformation
    {
        #region Fields

        /// <summary>
        /// Host name that refers to the local machine.
        /// </summary>
        public const string LocalHost = "localhost";

        /// <summary>
        /// Server name that refers to the local SQL Server.
        /// </summary>
        private const string LocalSqlServer = "(local)";
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets LogServer.
        /// </summary>
        public string LogServer { get; private set; }

        /// <summary>
        /// Gets or sets Database.
        /// </summary>
        public string Database { get; private set; }

        /// <summary>
        /// Gets or sets DbIsSet.
        /// </summary>
        public string DbIsSet { get; private set; }

        /// <summary>
        /// Gets or sets version.
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        /// Gets or sets Status.
        /// </summary>
        public string Status { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the database connection is successfully connected
        /// </summary>
        public bool IsConnected { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this is initialized or not.
        /// </summary>
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the database connection is for remote machine
        /// </summary>
        public bool IsRemote { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionInformation"/> class.
        /// </summary>
        public ConnectionInformation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionInformation"/> class.
        /// </summary>
        /// <param name="logServer">Log server we are connected to</param>
        /// <param name="database">Name of connected database</param>
        /// <param name="dbIsSet">Flag indicating if the database setup is already done</param>
        /// <param name="version">database version</param>
        /// <param name="status">connection status</param>
        public ConnectionInformation(string logServer, string database, bool? dbIsSet, float? version, ConnectionStatus status)
        {
            // Update the properties
            UpdateValues(logServer, database, dbIsSet, version, status);
        }

        /// <summary>
        /// Initializes a new instance of the ConnectionInformation class.
        /// </summary>
        /// <param name="rhs">Source object</param>
        public ConnectionInformation(ConnectionInformation rhs)
        {
            CopyVitals(rhs);
        }
        #endregion

        #region Functions

        /// <summary>
        /// Clears all the values.
        /// </summary>
        public void Clear()
        {
            // Everything resets to empty or false, including IsInitialized, so a cleared object
            // reads as never filled.
            LogServer = String.Empty;
            Database = String.Empty;
            DbIsSet = String.Empty;
            Version = String.Empty;
            Status = String.Empty;
            IsConnected = false;
            IsRemote = false;
            IsInitialized = false;
        }
        /// <summary>
        /// Copies all the values from given object into this class.
        /// </summary>
        /// <param name="rhs">Source object</param>
        public void CopyVitals(ConnectionInformation rhs)
        {
            // A null rhs throws NullReferenceException here.
            LogServer = rhs.LogServer;
            Database = rhs.Database;
            DbIsSet = rhs.DbIsSet;
            Version = rhs.Version;
            Status = rhs.Status;
            IsConnected = rhs.IsConnected;
            IsRemote = rhs.IsRemote;
            // Always true, whatever the source's IsInitialized.
            IsInitialized = true;
        }

        /// <summary>
        /// Updates value the values.
        /// </summary>
        /// <param name="logServer">Log server we are connected to</param>
        /// <param name="database">Name of connected database</param>
        /// <param name="dbIsSet">Flag indicating if the database setup is already done</param>
        /// <param name="version">database version</param>
        /// <param name="status">connection status</param>
        [Localizable(false)]
        public void UpdateValues(string logServer, string database, bool? dbIsSet, float? version, ConnectionStatus status)
        {
            // Split the machine name from the log server name
            var logSvrSplit = logServer.Split(Path.DirectorySeparatorChar);

            // Local SQL server is referred as localhost instead of actual machine name.
            if (StringUtility.EqualInvariantCultureIgnoreCase(logSvrSplit[0], LocalHost) ||
                StringUtility.EqualInvariantCultureIgnoreCase(logSvrSplit[0], LocalSqlServer))
            {
                // Only the machine part is replaced, ignoring case. For example, "(local)\INST"
                // becomes "<this machine>\INST". IsRemote is worked out after this replacement.
                logSvrSplit[0] = Utils.LocalMachineName;
            }
            // Remote server, will not take into consideration of Sql server
            IsRemote = !SqlDSNameHelper.IsLocalSQLServer(logSvrSplit[0]);

            // Format the log server and attach the '\' if an instance is available
            LogServer = logSvrSplit.Length != 1 ?
                                String.Join(Path.DirectorySeparatorChar.ToString(), logSvrSplit)
                              : logSvrSplit[0];

            Database = database;
            // bool.ToString gives "True" or "False"; null becomes an empty string, not null.
            DbIsSet = dbIsSet != null ? dbIsSet.Value.ToString() : "";
            // "#0.00" keeps at least one integer digit and two decimals: 3.5 gives "3.50" and 0.25
            // gives "0.25". The current culture picks the decimal separator.
            Version = version != null ? version.Value.ToString("#0.00") : "";
            // Every status other than Connected is shown as not connected.
            if (status == ConnectionStatus.Connected)
            {
                Status = BtStrings.IDS_CONNECTED;
                IsConnected = true;
            }
            else
            {
                Status = BtStrings.IDS_NOTCONNECTED;
                IsConnected = false;
            }
            IsInitialized = true;
        }

        /// <summary>
        /// Compare two ConnectionInformation objects.
        /// </summary>
        /// <param name="obj">object to be compared with this ConnectionInformation</param>
        /// <returns>true if it is equal</returns>
        public override bool Equals(Object obj)
        {
            var rhs = obj as ConnectionInformation;
            if (rhs == null)
            {
                return false;
            }

            if (ReferenceEquals(this, rhs))
            {
                return true;
            }

            // IsInitialized is left out of the comparison, and strings compare ordinally and
            // case-sensitively.
            return (LogServer == rhs.LogServer) && 
                (Database == rhs.Database) && 
                (DbIsSet == rhs.DbIsSet) && 
                (Version == rhs.Version) && 
                (Status == rhs.Status)  && 
                (IsConnected == rhs.IsConnected) && 
                (IsRemote == rhs.IsRemote);
        }

        /// <summary>
        /// Gets redefined Hashcode.
        /// </summary>
        /// <returns>An object's Hashcode</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
