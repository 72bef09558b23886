#region

using System;
using System.Xml.Serialization;
using Seagull.Framework.Extensions;

#endregion

namespace BarTender.Services.Integrations
{
	/// <summary>
	/// Defines the possible startup types for a deployed integration.
	/// </summary>
	[Serializable]
    public enum IntegrationStartupType
	{
		/// <summary>
		/// The default mode for an integration.  This is also, in most all cases, the most understood mode of operation for an integration
        /// and the most appropriate one for long-running processes.
		/// </summary>
		[XmlEnum]
		[UserString("Automatic")]
		Automatic = 0,

		/// <summary>
		/// The user must explicitly start the integration through the Integration Manager.  If an integration is deployed with this
        /// startup type, the integration will not be started automatically after it is deployed.  This can be useful for integrations that
        /// should not be run right after deployment, or integrations that should only ever be run on demand.
		/// </summary>
		[XmlEnum]
		[UserString("Manual")]
		Manual = 1,

		/// <summary>
		/// The integration cannot be executed.
		/// </summary>
		[XmlEnum]
		[UserString("Disabled")]
		Disabled = 2
	}
}
