/*
 * Forwards deployment plan calls over a WCF net.tcp channel to the integration deployment service
 * on this machine. The port is read through the "ServiceSettings.DefaultPort" setting, with the
 * default service port passed to that lookup.
 */
using System.Security.Principal;
using System.ServiceModel;
using BarTender.Services.Integrations;
using Seagull.Framework.Extensions;
using Seagull.Framework.Services;
using Seagull.Framework.Services.Client;

namespace Seagull.Services.Deployment
{
	/// <summary>
	/// Client of the integration deployment service of this machine, at
	/// net.tcp://localhost:&lt;ServiceSettings.DefaultPort&gt;/IntegrationDeployment.
	/// </summary>
	public class IntegrationDeploymentServiceClient : WcfClientBase<IIntegrationDeploymentService>, IIntegrationDeploymentService
	{
		/// <summary>
		/// Identification level lets the service read the caller's identity but not act as the
		/// caller.
		/// </summary>
		public IntegrationDeploymentServiceClient()
			: base(new EndpointAddress(string.Format("net.tcp://localhost:{0}/IntegrationDeployment", "ServiceSettings.DefaultPort".Get(ServiceConstants.DefaultServicePort))), null, TokenImpersonationLevel.Identification)
		{
		}

		public void AddDeploymentPlan(DeploymentPlan plan, bool duplicate)
		{
			// Each call goes straight through the channel, so faults and communication errors
			// reach the caller unchanged.
			Channel.AddDeploymentPlan(plan, duplicate);
		}

		public void UpdateDeploymentPlan(DeploymentPlan plan)
		{
			Channel.UpdateDeploymentPlan(plan);
		}

		public string GetUniqueDeploymentPlanName(string name)
		{
			return Channel.GetUniqueDeploymentPlanName(name);
		}
	}
}
