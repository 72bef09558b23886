using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Seagull.Services.PrintScheduler.Server.Data
{
    public class PrintSchedulerDbContext : DbContext
    {
        // To keep the configurations together in one place the database file is passed to every
        // method even though some configurations already know it.
        private static readonly PrintSchedulerDbConfigurationSingleton _dbConfiguration = PrintSchedulerDbConfigurationSingleton.Instance;

        public PrintSchedulerDbContext()
        {
            // DefaultConnectionFactory is static. Setting it here changes the factory for every
            // context created afterwards in the process, not only this one.
            Database.DefaultConnectionFactory = new PrintSchedulerDbConnectionFactory(_dbConfiguration.ConnectionString);
        }

        public PrintSchedulerDbContext(string connectionString)
        {
            Database.DefaultConnectionFactory = new PrintSchedulerDbConnectionFactory(connectionString);
        }

        /// <summary>
        ///     Allow for creating the database every time the model changes.
        /// </summary>
        /// <param name="modelBuilder"></param>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // DropCreateDatabaseIfModelChanges drops the database and builds it again whenever the
            // entity model changes. Stored settings are lost after any schema change.
            Database.SetInitializer(new PrintSchedulerDbInitializer());
            base.OnModelCreating(modelBuilder);
        }

        public DbSet<ServiceSettingsEntity> Settings { get; set; }
    }
}
