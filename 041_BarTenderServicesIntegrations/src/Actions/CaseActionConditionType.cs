namespace BarTender.Services.Integrations.Actions
{
	#region Using Directives

	using System;
	using System.Xml.Serialization;

	#endregion

	/// <summary>
	/// Defines one of the possible ways to compare the select case a child action can have.
	/// </summary>
	[Serializable]
	public enum CaseActionConditionType
	{
		/// <summary>
		/// No type. A bug if at runtime.
		/// </summary>
		[XmlEnum]
		None,

		/// <summary>
		/// Compares the condition variable's value to the selected case's value.
		/// </summary>
		[XmlEnum]
		Equals,

		/// <summary>
		/// Compares the condition variable's value to the selected case's values.
		/// </summary>
		[XmlEnum]
		InBetween,

		/// <summary>
		/// Compares the condition variable's value to the selected case's set of possible values.
		/// </summary>
		[XmlEnum]
		IsAnyOf
	}
}
