#region

using Seagull.Framework.Extensions;
using Seagull.Framework.Resources;
using Seagull.Framework.Util;

#endregion

namespace BarTender.Services.Integrations
{
	/// <summary>
	/// Indicates the status of an integration deployment.
	/// </summary>
	public enum IntegrationDeploymentStatus
	{
		/// <summary>
		/// Indicates that the deployment was scheduled to occur at a particular date/time.
		/// </summary>
		Scheduled = 0,

		/// <summary>
		/// Indicates that the deployment failed.
		/// </summary>
		Failed = 1,

		/// <summary>
		/// Indicates that the deployment succeeded.
		/// </summary>
		Success = 2
	}
}
