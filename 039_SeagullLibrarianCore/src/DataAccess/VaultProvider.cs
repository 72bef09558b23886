/*
 * Provides database access through a single provider object, which the static constructor creates
 * as a VaultProviderSql. Each static method goes through that object. Its DbProviderFactory is
 * looked up once, by the subclass's ProviderName, and then reused. CreateConnection gives each new
 * connection the connection string that GetConnectionString read from the service configuration
 * and cached. RefreshConnection clears that cache so the string is read again. SQL builders come
 * from the subclass's factory method and are then set up from an entity or from entity info.
 */
using System;
using System.Data.Common;
using System.Diagnostics;

namespace Seagull.Librarian.Core.DataAccess
{
	internal abstract class VaultProvider
	{
		/// <summary>
		/// Default provider
		/// </summary>
		static private VaultProvider _instance;

		protected abstract string ProviderName { get; }

		protected abstract SqlBuilder CreateSqlBuilder();

		private string _connStr;
		private DbProviderFactory _dbFactory;

		protected DbProviderFactory DbProviderFactory
		{
			get 
			{
				if (_dbFactory == null)
				{
					// The factory is created on first use and kept for every later connection,
					// command and adapter.
					_dbFactory = DbProviderFactories.GetFactory(this.ProviderName);
				}
				return _dbFactory; 
			}
		}

		static VaultProvider()
		{
			_instance = new VaultProviderSql();
		}

		public static DbConnection CreateConnection()
		{
			DbConnection conn = _instance.DbProviderFactory.CreateConnection();
			// The connection is returned unopened; the caller opens and disposes it.
			conn.ConnectionString = _instance.GetConnectionString();
			return conn;
		}

		/// <summary>
		/// Clears the cached connection string so that it is read again on the next connection.
		/// </summary>
		public static void RefreshConnection()
		{
			_instance._connStr = null;
		}

		public static DbCommand CreateCommand()
		{
			return _instance.DbProviderFactory.CreateCommand();
		}

		public static DbDataAdapter CreateDataAdapter()
		{
			return _instance.DbProviderFactory.CreateDataAdapter();
		}

        public static SqlBuilder CreateSqlBuilder(VaultEntity entity)
        {
            SqlBuilder builder = _instance.CreateSqlBuilder();
            // This overload fills the builder from the entity, while the VaultEntityInfo overload
            // below only sets EntityInfo.
            builder.InitializeFromEntity(entity);
            return builder;
        }

        public static SqlBuilder CreateSqlBuilder(VaultEntityInfo info)
        {
            SqlBuilder builder = _instance.CreateSqlBuilder();
            builder.EntityInfo = info;
            return builder;
        }

		private string GetConnectionString()
		{
			// An empty cached string counts as unread, so an empty configured value is read again
			// on every call.
			if (string.IsNullOrEmpty(_connStr))
			{
                try
                {
                    XmlDataService dataService = BtSystemSupport.GetServiceConfig();

                    if (dataService == null || dataService.Database == null || dataService.Database.ConnectionString == null)
                    {
                        // This throw is caught just below and rewrapped, so callers only ever see
                        // VaultException with code DbNotConfigured, whose message includes this
                        // text.
                        throw new Exception(Seagull.Librarian.Core.Properties.Resources.ErrorDbNotConfigured);
                    }

                    _connStr = dataService.Database.ConnectionString.Value;
                }
                catch (Exception ex)
                {
                    throw new VaultException(string.Format(Seagull.Librarian.Core.Properties.Resources.ErrorDbNotFound, ex.Message), VaultException.Code.DbNotConfigured);
                }
			}

			return _connStr;
		}

		/// <summary>
		/// Convenience Method for setting database connection during SDK development. 
		/// For SDK use, registry source should be used, not the hardcoded DebugConnectionString.
		/// </summary>
		[Conditional("DEBUG")]
		private void GetDebugConnectionString()
		{
			if (_connStr == null)
			{
				Seagull.Librarian.Core.Properties.Settings settings = new Seagull.Librarian.Core.Properties.Settings();
				_connStr = settings.DebugConnectionString;
			}
		}
	}
}
