/*
 * Gives the inherited performance service a local type that IntegrationServiceHost hosts.
 */
namespace Seagull.Services.Hosts.Integration
{
    public class IntegrationPerformanceService:Seagull.Services.Performance.Server.PerformanceService
    {
    }
}
