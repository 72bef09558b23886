using System;
using System.Data.SqlClient;
using System.Diagnostics;

namespace Seagull.BtSystem.DataAccess.SqlClient
{
    /// <summary>
    /// Provide properties of a running instance of SQL Server.
    /// </summary>
    public class DbProviderPropertiesSQL : DbProviderProperties
    {
        #region Properties

        /// <summary>
        /// Return the initial database, if there is one, determined from a current <see cref="DbConnection.ConnectionString"/>; the
        /// first category into which this connection string splits.
        /// </summary>
        override public string DatabaseName
        {
            get
            {
                // A malformed connection string makes the builder throw. The property then returns
                // an empty string.
                try
                {
                    SqlConnectionStringBuilder bldr = new SqlConnectionStringBuilder(m_connectionString);
                    return (bldr.InitialCatalog);
                }
                catch
                {
                }
                return (string.Empty);
            }
        }

        /// <summary>
        /// Return the server, determined from a current <see cref="DataSource"/>; the
        /// first category into which this connection string splits.
        /// </summary>
        public override string InstanceName
        {
            get
            {
                try
                {
                    SqlConnectionStringBuilder bldr = new SqlConnectionStringBuilder(m_connectionString);
                    // Without a backslash the data source names a server only and is returned
                    // whole. Example: HOST\SQLEXPRESS gives SQLEXPRESS.
                    if (!bldr.DataSource.Contains("\\"))
                    {
                        return (bldr.DataSource);
                    }
                    string[] tokens = bldr.DataSource.Split(new char[] { '\\' });
                    
                    if (tokens.Length > 1)
                    {
                        return (tokens[1]);
                    }
                    return (tokens[0]);
                }
                catch
                {
                }
                return (string.Empty);
            }
        } 

        #endregion Properties

        #region Routines

        /// <summary>
        /// Build a valid connection string whose initial catalog has been set to the given database.
        /// </summary>
        /// <param name="sDatabaseName">Database name to substitute for whatever is the string's current database, if it has
        /// one.</param>
        /// <returns>The rebuilt connection string.</returns>
        public override string ConnectionStringForDatabase(string sDatabaseName)
        {
            // Unlike the properties above, this throws when the stored connection string is
            // malformed.
            SqlConnectionStringBuilder bldr = new SqlConnectionStringBuilder(m_connectionString);
            bldr.InitialCatalog = sDatabaseName;
            return (bldr.ConnectionString);
        }

        /// <summary>
        /// Called by the connection-creating interface when no connection definition has been found.
        /// </summary>
        protected override void SetDefaultConnection()
        {
            // Uses the local machine, a 5-second connect timeout and Windows authentication.
            // Example: on machine PC1 the data source is PC1\BarTender in non-DEBUG builds.
            m_useDefaultDatabase = true;
            SqlConnectionStringBuilder bldr = new SqlConnectionStringBuilder();
            bldr.ConnectTimeout = 5;
            string instance = "BarTender";
            SetDebugInstance(ref instance);
            bldr.DataSource = Environment.MachineName + "\\" + instance;
            bldr.InitialCatalog = "BarTender";
            bldr.IntegratedSecurity = true;
            m_connectionString = bldr.ConnectionString;
        }

        /// <summary>
        /// Calls to this method are removed from non-DEBUG builds, so only debug builds target the
        /// sqlexpress instance.
        /// </summary>
        [Conditional("DEBUG")]
        void SetDebugInstance(ref string instance)
        {
            instance = "sqlexpress";
        }
        
        #endregion Routines
    }
}
