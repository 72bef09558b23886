using System.ServiceModel;
using BarTender.Services.Integrations;

namespace Seagull.Services.Deployment
{
	/// <summary>
	/// The integration deployment service: keeps the deployment plans and deploys their
	/// integration files on the target servers when their schedules say.
	/// </summary>
	[ServiceContract]
	[XmlSerializerFormat]
	public interface IIntegrationDeploymentService
	{
		/// <summary>Adds a plan; a duplicate of another plan is added beside it.</summary>
		[OperationContract]
		void AddDeploymentPlan(DeploymentPlan plan, bool duplicate);

		/// <summary>Replaces the plan of the same GUID.</summary>
		[OperationContract]
		void UpdateDeploymentPlan(DeploymentPlan plan);

		/// <summary>A plan name, starting with the one given, that no plan has yet.</summary>
		[OperationContract]
		string GetUniqueDeploymentPlanName(string name);
	}
}
