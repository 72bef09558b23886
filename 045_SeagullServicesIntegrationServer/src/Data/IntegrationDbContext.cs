/*
 * Entity Framework context over SQL Server Compact with the service settings and integration file
 * tables. Each constructor points the process-wide default connection factory at a connection
 * string, taken from the shared configuration singleton or from the caller. Model building
 * registers the initializer, and SaveChanges rewraps validation failures with every failing entity
 * and property spelled out.
 */
using System.Data.Entity;
using System.Text;
using Seagull.Services.Integration.Server.Properties;
using System.Data.Entity.Infrastructure;

namespace Seagull.Services.Integration.Server.Data
{
	public class IntegrationDbContext : DbContext
	{
		private static readonly IntegrationDbConfigurationSingleton _dbConfiguration = IntegrationDbConfigurationSingleton.Instance;

		/// <summary>
		/// The factory is static, so every new context replaces it for all contexts created
		/// afterwards.
		/// </summary>
		public IntegrationDbContext()
		{
			//Initialize SQLCE
			Database.DefaultConnectionFactory = new SqlCeConnectionFactory("System.Data.SqlServerCe.4.0",
															   "", // We need to send empty here to avoid register it again and again
															   _dbConfiguration.ConnectionString);
		}

        public IntegrationDbContext(string connectionString)
        {
            //Initialize SQLCE
            Database.DefaultConnectionFactory = new SqlCeConnectionFactory("System.Data.SqlServerCe.4.0",
                                                               "", // We need to send empty here to avoid register it again and again
                                                               connectionString);
        }

		public DbSet<ServiceSettingsEntity> Settings { get; set; }

		public DbSet<IntegrationFileEntity> IntegrationFiles { get; set; }

		protected override void OnModelCreating(DbModelBuilder modelBuilder)
		{
			Database.SetInitializer<IntegrationDbContext>(new IntegrationDbInitializer());
			base.OnModelCreating(modelBuilder);
		}

		public override int SaveChanges()
		{
			try
			{
				return base.SaveChanges();
			}
			catch (global::System.Data.Entity.Validation.DbEntityValidationException e)
			{
				var builder = new StringBuilder();
				foreach (var eve in e.EntityValidationErrors)
				{
					builder.AppendFormat(LoggingResource.Msg_EntityValidationFailure, eve.Entry.Entity.GetType(), eve.Entry.State);

					foreach (var error in eve.ValidationErrors)
					{
						builder.AppendFormat(" - {0} : {1}", error.PropertyName, error.ErrorMessage);
						builder.AppendLine();
					}
				}

				// One invalid entity with two bad properties gives the formatted entity text and
				// then two ' - Property : error' lines; the original exception becomes the inner
				// one.
				throw new global::System.Data.Entity.Validation.DbEntityValidationException(builder.ToString(), e);
			}
		}
	}
}
