using System.ServiceModel;

namespace Seagull.Services.Performance.Server
{
    /// <summary>
    /// Reads the performance counters of the machine a service runs on.
    /// </summary>
    [ServiceContract]
    public interface IPerformanceService
    {
        /// <summary>
        /// The current value of a counter of an installed performance category.
        /// </summary>
        /// <param name="categoryName">The performance category, e.g. one a service installer set up.</param>
        /// <param name="counterName">The counter in that category.</param>
        /// <param name="instanceName">The instance of a multi-instance category; empty for a single-instance one.</param>
        /// <exception cref="FaultException{String}">The category or the counter is not installed.</exception>
        [OperationContract]
        [FaultContract(typeof(string))]
        float GetCounterValue(string categoryName, string counterName, string instanceName);
    }
}
