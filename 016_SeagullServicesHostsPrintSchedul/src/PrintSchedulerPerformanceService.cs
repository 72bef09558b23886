/*
 * Adds no members; all its behavior comes from the inherited PerformanceService.
 */
using Seagull.Services.Performance.Server;

namespace Seagull.Services.Hosts.PrintScheduler
{
    public class PrintSchedulerPerformanceService : PerformanceService
    {
    }
}
