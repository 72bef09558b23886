#region

using System;
using System.Xml.Serialization;
using Seagull.Framework.Resources;
using Seagull.Framework.Util;

#endregion

namespace BarTender.Services.Integrations
{
	/// <summary>
	/// Defines the possible severity levels of <see cref="ActionMessage"/> types.
	/// </summary>
	[Serializable]
	[XmlRoot("ActionMessageLevel")]
	public enum ActionMessageLevel
	{
		/// <summary>
		/// Trace mode, should be lower any other declarative tracing mode
		/// </summary>
		[XmlEnum]
		Trace = 1,

		/// <summary>
		/// Information mode.
		/// </summary>
		[XmlEnum]
		Info = 2,

		/// <summary>
		/// Warning mode.
		/// </summary>
		[XmlEnum]
		Warning = 3,

		/// <summary>
		/// Error mode.
		/// </summary>
		[XmlEnum]
		Error = 4,
	}
}
