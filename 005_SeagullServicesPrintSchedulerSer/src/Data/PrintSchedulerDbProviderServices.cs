using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using System.Linq;
using System.Text;

namespace Seagull.Services.PrintScheduler.Server.Data
{
    /// <summary>
    /// The SQLite provider's services, plus what the SQLite provider leaves out: telling whether
    /// the database exists, creating its tables from the model and deleting it. A database exists
    /// once its file holds data.
    /// </summary>
    internal class PrintSchedulerDbProviderServices : DbProviderServices
    {
        private static readonly DbProviderServices _sqlite = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return _sqlite.CreateCommandDefinition(providerManifest, commandTree);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return _sqlite.GetProviderManifestToken(connection);
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return _sqlite.GetProviderManifest(manifestToken);
        }

        protected override void SetDbParameterValue(DbParameter parameter, TypeUsage parameterType, object value)
        {
            _sqlite.SetParameterValue(parameter, parameterType, value);
        }

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            var file = new FileInfo(FileName(connection));
            return file.Exists && file.Length > 0;
        }

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            using (var creating = new SQLiteConnection(connection.ConnectionString))
            using (var command = creating.CreateCommand())
            {
                creating.Open();
                command.CommandText = DbCreateDatabaseScript(null, storeItemCollection);
                command.CommandTimeout = commandTimeout ?? command.CommandTimeout;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// One CREATE TABLE per entity set of the model, with the columns' store types, NOT NULL
        /// where they are required and the key as primary key (a single integer key is SQLite's row
        /// id, so the database numbers new rows).
        /// </summary>
        protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
        {
            var script = new StringBuilder();
            foreach (var entitySet in storeItemCollection.GetItems<EntityContainer>().SelectMany(container => container.BaseEntitySets.OfType<EntitySet>()))
            {
                var columns = entitySet.ElementType.Properties.Select(property => string.Format("[{0}] {1}{2}", property.Name, property.TypeName, property.Nullable ? string.Empty : " NOT NULL"));
                var key = string.Join(", ", entitySet.ElementType.KeyMembers.Select(member => "[" + member.Name + "]"));
                script.AppendFormat("CREATE TABLE [{0}] ({1}, PRIMARY KEY ({2}));", entitySet.Table ?? entitySet.Name, string.Join(", ", columns), key).AppendLine();
            }

            return script.ToString();
        }

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            connection.Close();
            SQLiteConnection.ClearAllPools();
            File.Delete(FileName(connection));
        }

        private static string FileName(DbConnection connection)
        {
            return new SQLiteConnectionStringBuilder(connection.ConnectionString).DataSource;
        }
    }
}
