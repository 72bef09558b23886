using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace Seagull.Services.PrintScheduler.Server.Data
{
    /// <summary>
    /// Entity Framework's configuration for the print scheduler database, a SQLite file. Entity
    /// Framework takes it as the one configuration of the assembly that holds the context.
    /// </summary>
    public class PrintSchedulerDbConfiguration : DbConfiguration
    {
        public PrintSchedulerDbConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", new PrintSchedulerDbProviderServices());
            // The SQLite connection does not name its factory itself.
            SetProviderFactoryResolver(new SQLiteFactoryResolver());
        }

        private class SQLiteFactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                return connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
            }
        }
    }

    /// <summary>
    /// Opens the connections of <see cref="PrintSchedulerDbContext"/>: every context, whatever its
    /// name, gets a connection to the one database file of the connection string.
    /// </summary>
    public class PrintSchedulerDbConnectionFactory : IDbConnectionFactory
    {
        private readonly string _connectionString;

        public PrintSchedulerDbConnectionFactory(string connectionString)
        {
            _connectionString = connectionString;
        }

        public DbConnection CreateConnection(string nameOrConnectionString)
        {
            return new SQLiteConnection(_connectionString);
        }
    }
}
