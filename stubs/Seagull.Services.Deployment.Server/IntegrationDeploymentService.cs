// Stand-in for Seagull.Services.Deployment.Server: keeps the deployment plans handed to it; it deploys nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using BarTender.Services.Integrations;

namespace Seagull.Services.Deployment.Server
{
	/// <summary>
	/// The integration deployment service: holds the deployment plans, in the order of their
	/// positions. One instance serves every call.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
	public class IntegrationDeploymentService : IIntegrationDeploymentService
	{
		private readonly List<DeploymentPlan> _plans = new List<DeploymentPlan>();

		/// <summary>
		/// Adds a plan under a new GUID: a new plan at the end, a duplicate at the position it names
		/// (beside the plan it copies).
		/// </summary>
		public void AddDeploymentPlan(DeploymentPlan plan, bool duplicate)
		{
			plan.GUID = Guid.NewGuid();
			_plans.Insert(duplicate ? Math.Max(0, Math.Min(plan.PositionID, _plans.Count)) : _plans.Count, plan);
			Renumber();
		}

		/// <summary>
		/// Replaces the plan of the same GUID, at its position.
		/// </summary>
		public void UpdateDeploymentPlan(DeploymentPlan plan)
		{
			int index = _plans.FindIndex(held => held.GUID == plan.GUID);
			if (index < 0)
			{
				throw new FaultException(string.Format("There is no deployment plan {0} ({1}).", plan.Name, plan.GUID));
			}
			_plans[index] = plan;
			Renumber();
		}

		/// <summary>
		/// The name given (or "Deployment Plan" when none is), followed by the lowest number from 2
		/// that makes it a name no plan has yet.
		/// </summary>
		public string GetUniqueDeploymentPlanName(string name)
		{
			string baseName = string.IsNullOrWhiteSpace(name) ? "Deployment Plan" : name.Trim();
			string unique = baseName;
			for (int number = 2; _plans.Any(plan => string.Equals(plan.Name, unique, StringComparison.OrdinalIgnoreCase)); number++)
			{
				unique = string.Format("{0} {1}", baseName, number);
			}
			return unique;
		}

		private void Renumber()
		{
			for (int index = 0; index < _plans.Count; index++)
			{
				_plans[index].PositionID = index;
			}
		}
	}
}
