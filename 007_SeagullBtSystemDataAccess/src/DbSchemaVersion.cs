using System;
using System.Data.Common;
using System.Linq;
using Seagull.BtSystem.BtStringResources;
using Seagull.BtSystem.DataAccess.SqlClient;

namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// The schema version of a system database is the highest version recorded in its version
    /// update table. This code works with versions from MinSchemaVersion up to ExpectedSchemaVersion.
    /// </summary>
    public static class DbSchemaVersion
    {
        private static readonly IDbUpdateScripts m_scripts = new SqlDbUpdateScripts();

        public static int ExpectedSchemaVersion
        {
            get { return m_scripts.SchemaVersions.Max(); }
        }

        public static bool IsUpgradeRequired(int version)
        {
            return version < ExpectedSchemaVersion;
        }

        /// <summary>
        /// Reads the version from an open connection. False when the update table cannot be read or
        /// holds no version. dbHost is the server the connection points at.
        /// </summary>
        public static bool GetVersion(DbConnection connection, out int version, out string dbHost)
        {
            version = 0;
            dbHost = connection.DataSource;
            try
            {
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = m_scripts.UpdateTableReadScript;
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            version = Math.Max(version, Convert.ToInt32(reader["VersionID"]));
                        }
                    }
                }
            }
            catch (DbException)
            {
                return false;
            }
            return version > 0;
        }

        /// <summary>
        /// Throws <see cref="DbSchemaVersionException"/> unless the database has a version this code
        /// works with.
        /// </summary>
        public static void TestVersion(DbConnection connection)
        {
            int version;
            string dbHost;
            if (!GetVersion(connection, out version, out dbHost) || version < m_scripts.MinSchemaVersion || version > ExpectedSchemaVersion)
            {
                throw new DbSchemaVersionException(string.Format(BtStrings.IDS_DB_SCHEMA_VERSION_MISMATCH, version, ExpectedSchemaVersion));
            }
        }
    }

    /// <summary>
    /// The database schema is not one this code works with. Entity operations pass it on unwrapped.
    /// </summary>
    [Serializable]
    public class DbSchemaVersionException : Exception
    {
        public DbSchemaVersionException(string message) : base(message) { }
    }
}
