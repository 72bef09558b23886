namespace BarTender.Services.Integrations.Actions
{
	#region Using Directives

	using System;
	using System.Xml.Serialization;

	#endregion

	/// <summary>
	/// Indicates how to use the other parameters of the Goto Action action.
	/// </summary>
	[Serializable]
	public enum GotoActionMode
	{
		/// <summary>
		/// Proceeds with the next iteration of the current controlling loop.
		/// </summary>
		[XmlEnum]
		Continue,

		/// <summary>
		/// Exits the current controlling loop.
		/// </summary>
		[XmlEnum]
		Break,

		/// <summary>
		/// The destination is another specified action.
		/// </summary>
		[XmlEnum]
		SpecifyTargetAction,

		/// <summary>
		/// The destination is a case within a SelectCaseAction object.
		/// </summary>
		[XmlEnum]
		SpecifySelectCase,
		/// <summary>The Integration Builder's name for <see cref="SpecifyTargetAction"/>; XML keeps that one.</summary>
		Goto = SpecifyTargetAction,
		/// <summary>The Integration Builder's name for <see cref="SpecifySelectCase"/>; XML keeps that one.</summary>
		SelectCase = SpecifySelectCase,
	}
}
