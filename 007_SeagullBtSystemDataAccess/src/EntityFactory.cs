using System.Data.Common;
using System.Data.SqlClient;

namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// Creates connections to the system database and entities bound to them. The provider is SQL
    /// Server; the connection string is the one held by <see cref="DbProviderProperties.Instance"/>.
    /// </summary>
    public static class EntityFactory
    {
        public static DbProviderFactory DbFactory
        {
            get { return SqlClientFactory.Instance; }
        }

        public static bool IsSQLServerProvider
        {
            get { return DbFactory is SqlClientFactory; }
        }

        public static ISqlAssistant SqlAssistant
        {
            get { return SqlAssistantSql.Instance; }
        }

        public static string ConnectionString
        {
            get { return DbProviderProperties.Instance.ConnectionString; }
        }

        /// <summary>
        /// A connection to the configured database; see <see cref="CreateConnection(string,bool)"/>.
        /// </summary>
        public static EntityConnection CreateConnection(bool bTestDbVersion)
        {
            return CreateConnection(ConnectionString, bTestDbVersion);
        }

        /// <summary>
        /// The connection is reusable: entity operations leave it open, so several of them can share
        /// one transaction; disposing the handle closes it. bTestDbVersion makes its first Open check
        /// the schema version.
        /// </summary>
        public static EntityConnection CreateConnection(string connectionString, bool bTestDbVersion)
        {
            DbConnection conn = DbFactory.CreateConnection();
            conn.ConnectionString = connectionString;
            return new EntityConnection(conn, true) { TestSchemaVersion = bTestDbVersion };
        }

        /// <summary>
        /// As above, with the connect timeout (seconds) set in the connection string and the reuse
        /// chosen by the caller.
        /// </summary>
        public static EntityConnection CreateConnection(string connectionString, int connectTimeout, bool bReusable, bool bTestDbVersion)
        {
            DbConnectionStringBuilder bldr = DbFactory.CreateConnectionStringBuilder();
            bldr.ConnectionString = connectionString;
            bldr["Connect Timeout"] = connectTimeout;
            DbConnection conn = DbFactory.CreateConnection();
            conn.ConnectionString = bldr.ConnectionString;
            return new EntityConnection(conn, bReusable) { TestSchemaVersion = bTestDbVersion };
        }

        public static T CreateEntity<T>(EntityConnection connection) where T : BaseDataEntity, new()
        {
            T entity = new T();
            entity.Connection = connection;
            entity.SqlAssistant = SqlAssistant;
            return entity;
        }

        /// <summary>
        /// Empties the provider's connection pools, so no pooled connection keeps a database in use.
        /// </summary>
        public static void ClearConnectionPool()
        {
            SqlConnection.ClearAllPools();
        }
    }
}
