using System.Collections.Generic;
using System.ServiceModel;

namespace Seagull.Services.Integration.Contracts.Management
{
	/// <summary>
	/// The integration service: the integration files deployed on a machine and their integrations.
	/// </summary>
	[ServiceContract]
	public interface IIntegrationService
	{
		/// <summary>The integration files the service holds.</summary>
		[OperationContract]
		List<IntegrationFileContract> GetIntegrationFileCollection();
	}
}
