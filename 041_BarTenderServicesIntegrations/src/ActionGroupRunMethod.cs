#region

using System.Xml.Serialization;
using Seagull.Framework.Extensions;
using Seagull.Framework.Resources;
using Seagull.Framework.Util;

#endregion

namespace BarTender.Services.Integrations
{
	/// <summary>
	/// Defines the ways in which a ActionGroup can handle child actions.
	/// </summary>
	public enum ActionGroupRunMethod
	{
		/// <summary>
		/// The child actions will be run in the order they appear in the child action collection.
		/// </summary>
		Sequential,

		/// <summary>
		/// Each child action will be run in parallel with other actions on the same level, in no particular order.
		/// </summary>
		Parallel
	}
}
