using System;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations.Actions
{
	/// <summary>
	/// Specifies authentication options.
	/// </summary>
	[Serializable]
	public enum HttpAuthentication
	{
		/// <summary>
		/// Use no authentication.
		/// </summary>
		[XmlEnum]
		Anonymous,
		/// <summary>
		/// Impersonate the current user.
		/// </summary>
		[XmlEnum]
		CurrentUser,
		/// <summary>
		/// Impersonate a user that is specified.
		/// </summary>
		[XmlEnum]
		SpecifiedUser
	}
}
