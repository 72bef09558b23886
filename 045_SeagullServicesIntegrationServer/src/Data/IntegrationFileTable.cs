namespace Seagull.Services.Integration.Server.Data
{
    /// <summary>
    /// The integration file table (<see cref="IntegrationFileEntity"/> rows) of the integration
    /// database.
    /// </summary>
    public class IntegrationFileTable
    {
    }
}
