using System.ServiceModel;
using Seagull.Performance;
using Seagull.Performance.SystemCounters;

namespace Seagull.Services.Performance.Server
{
    /// <summary>
    /// The performance service a service host runs beside its main service, as one instance for
    /// every call; hosts derive from it to serve it under their own name.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class PerformanceService : IPerformanceService
    {
        /// <inheritdoc/>
        public float GetCounterValue(string categoryName, string counterName, string instanceName)
        {
            try
            {
                using (var reader = SystemPerformanceManager.GetPerformanceCounterReader(categoryName, new PerformanceCounterDefinition(counterName), instanceName))
                {
                    return reader.NextValue();
                }
            }
            catch (PerformanceException ex)
            {
                throw new FaultException<string>(ex.Message, ex.Message);
            }
        }
    }
}
