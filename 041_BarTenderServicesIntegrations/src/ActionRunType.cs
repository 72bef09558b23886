#region

using System;
using System.Xml.Serialization;
using Seagull.Framework.Extensions;
using Seagull.Framework.Resources;
using Seagull.Framework.Util;

#endregion

namespace BarTender.Services.Integrations
{
	/// <summary>
	/// Defines the possible ways an action should or should not be run.
	/// </summary>
	[Serializable]
	public enum ActionRunType
	{
		/// <summary>
		/// Always run the action.
		/// </summary>
		[XmlEnum]
		Always = 0,

		/// <summary>
		/// Use a single condition variable to determine there the action executes.
		/// </summary>
		[XmlEnum(Name = "UseConditionVariable")]
		UseSingleLineCondition = 1,

		/// <summary>
		/// Evaluates a multi-line conditional expression using an XML representation of the action's condition.
		/// </summary>
		[XmlEnum(Name = "UseConditionExpression")]
		UseMultiLineCondition = 2,

		/// <summary>
		/// Never run the action.
		/// </summary>
		[XmlEnum]
		Never = 3
	}
}
