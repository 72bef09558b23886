using System.Data.Entity;

namespace Seagull.Services.Integration.Server.Data
{
    /// <summary>
    /// Creates the integration database, with its tables, when its file does not exist yet.
    /// </summary>
    public class IntegrationDbInitializer : CreateDatabaseIfNotExists<IntegrationDbContext>
    {
    }
}
