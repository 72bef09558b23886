namespace BarTender.Services.Integrations
{
	#region Using Directives

	using System;
	using System.Xml.Serialization;

	#endregion

	/// <summary>
	/// Defines various message severities that can be raised by a print job.
	/// </summary>
	[Serializable]
	public enum PrintMessageSeverity
	{
		/// <summary>
		/// An information message.
		/// </summary>
		[XmlEnum]
		Information = 0,

		/// <summary>
		/// A warning message.
		/// </summary>
		[XmlEnum]
		Warning = 1,

		/// <summary>
		/// An error message.
		/// </summary>
		[XmlEnum]
		Error = 2
	}
}
