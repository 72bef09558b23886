namespace BarTender.Services.Integrations
{
	#region Using Directives

	using System;
	using System.Xml.Serialization;

	#endregion

	/// <summary>
	/// Defines the types of data a variable can hold.
	/// </summary>
	[Serializable]
	public enum VariableDataType
	{
		/// <summary>
		/// The variable holds text.
		/// </summary>
		[XmlEnum]
		Text = 0,

		/// <summary>
		/// The variable holds a decimal number.
		/// </summary>
		[XmlEnum]
		Decimal = 1
	}
}
