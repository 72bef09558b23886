using System.ServiceModel;

namespace Seagull.Services.Performance
{
	/// <summary>
	/// The performance service of an integration service instance, at
	/// net.tcp://address:port/Integration/Performance[/instance].
	/// </summary>
	public class IntegrationPerformanceService
	{
		public IntegrationPerformanceService(string address, int port, string instanceName)
		{
			Address = new EndpointAddress(string.Format("net.tcp://{0}:{1}/Integration/Performance{2}", address, port, string.IsNullOrWhiteSpace(instanceName) ? string.Empty : "/" + instanceName));
		}

		public EndpointAddress Address { get; private set; }
	}
}
