#region


using Seagull.Framework.Extensions;
#endregion

namespace BarTender.Services.Integrations
{
	/// <summary>
	/// Defines the method of deployment to utilize.
	/// </summary>
	public enum DeployMethod
	{
		/// <summary>
		/// Always overwrites any existing integration name, whether it was manually deployed or scheduled.  This allows overlapping deployment
		/// operations to override a replacement deployment operation up until the replacement deployment operation has started obtaining the integration to deploy.
		/// </summary>
		Replace = 0,

		/// <summary>
		/// If the integration specified exists, just update it with the new schedule and get ready for deployment.  This allows overlapping
		/// update operations to revise a schedule for a replacement up until the replacement has started obtaining the integration to deploy.
		/// </summary>
		Update = 1,

		/// <summary>
		/// Only deploys the integration if it has never been deployed before.  If was already deployed, this deployment operation will fail.
		/// </summary>
		New = 2
	}
}
