namespace BarTender.Services.Integrations.Actions
{
	#region Using Directives

	using System;
	using System.Xml.Serialization;

	#endregion

	/// <summary>
	/// Defines the types of scripts that can be executed in a the action .
	/// </summary>
	[Serializable]
	public enum DotNetScriptType
	{
		/// <summary>
		/// Indicates that the script to be executed is in VB .NET.
		/// </summary>
		[XmlEnum]
		VB,

		/// <summary>
		/// Indicates that the script to be executed is in C#.
		/// </summary>
		[XmlEnum]
		CSharp,
		/// <summary>The Integration Builder's name for <see cref="VB"/>; XML keeps that one.</summary>
		VisualBasic = VB,
	}
}
