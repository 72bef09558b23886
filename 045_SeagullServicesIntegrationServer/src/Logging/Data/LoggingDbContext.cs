/*
 * Entity Framework context for the logging database, exposing the Messages and Settings sets. Both
 * constructors set the command timeout from app setting Logging.DatabaseCommandTimeout, which is
 * 180 seconds when absent. SaveChanges turns entity validation failures into one readable message.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Text;
using Seagull.Framework.Extensions;
using Seagull.Services.Integration.Server.Properties;

namespace Seagull.Services.Integration.Server.Logging.Data
{
    public class LoggingDbContext : DbContext
    {
        /// <summary>
        /// Static, so the configuration singleton is resolved once and its ConnectionString feeds
        /// the default constructor.
        /// </summary>
        private static readonly LoggingDbConfigurationSingleton _dbConfiguration =
            LoggingDbConfigurationSingleton.Instance;

        public LoggingDbContext() : base(_dbConfiguration.ConnectionString)
        {
            var commandTimeout = AppConfigExtensions.Get<int>(
                "Logging.DatabaseCommandTimeout",180);

            ((IObjectContextAdapter)this).ObjectContext.CommandTimeout = commandTimeout;
        }

        /// <summary>
        /// Targets another database while keeping the same timeout rule.
        /// </summary>
        public LoggingDbContext(string connectionString) : base(connectionString)
        {
            var commandTimeout = AppConfigExtensions.Get<int>(
                "Logging.DatabaseCommandTimeout", 180);

            ((IObjectContextAdapter)this).ObjectContext.CommandTimeout = commandTimeout;
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // A null initializer stops EF from creating or checking the schema for this context
            // type, so the database must already exist.
            Database.SetInitializer<LoggingDbContext>(null);

            base.OnModelCreating(modelBuilder);
        }

        // so we can catch validatation errors
        public override int SaveChanges()
        {
            try
            {
                return base.SaveChanges();
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException dbEx)
            {
                StringBuilder errors = new StringBuilder();
                foreach (var validationErrors in dbEx.EntityValidationErrors)
                {
                    // Each failing entity adds a header with its type and state, then one " -
                    // Property : Error" line per error. The combined text becomes the new
                    // exception's message.
                    errors.AppendFormat(LoggingResource.Msg_EntityValidationFailure, validationErrors.Entry.Entity.GetType(), validationErrors.Entry.State);
                    foreach (var validationError in validationErrors.ValidationErrors)
                    {
                        errors.AppendFormat(@" - {0} : {1}",
                            validationError.PropertyName,
                            validationError.ErrorMessage);
                        errors.AppendLine();
                    }
                }
                throw new System.Data.Entity.Validation.DbEntityValidationException(errors.ToString(), dbEx);  // Add the original exception as the innerException
            }
        }

        public DbSet<MessageEntity> Messages { get; set; }
        public DbSet<SettingsEntity> Settings { get; set; }
    }
}
