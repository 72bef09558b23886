using System.Data;
using System.Data.Common;

namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// Version and schema queries on an open system database connection.
    /// </summary>
    public static class VersionHelper
    {
        /// <summary>
        /// The schema version, or 0 when it cannot be read.
        /// </summary>
        public static int TryCheckVersion(DbConnection connection)
        {
            int version;
            string dbHost;
            return DbSchemaVersion.GetVersion(connection, out version, out dbHost) ? version : 0;
        }

        /// <summary>
        /// The tables of the database, as the provider lists them.
        /// </summary>
        public static DataTable GetDatabaseSchema(DbConnection connection)
        {
            return connection.GetSchema("Tables");
        }
    }
}
