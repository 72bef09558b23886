namespace BarTender.Services.Integrations
{
	#region Using Directives

	using System;
	using System.Xml.Serialization;

	#endregion

	/// <summary>
	/// Defines the possible outcomes of a wait.
	/// </summary>
	[Serializable]
	public enum WaitStatus
	{
		/// <summary>
		/// No status.
		/// </summary>
		[XmlEnum]
		None = 0,

		/// <summary>
		/// The wait completed.
		/// </summary>
		[XmlEnum]
		Completed = 1,

		/// <summary>
		/// The wait was canceled.
		/// </summary>
		[XmlEnum]
		Canceled = 2,

		/// <summary>
		/// The wait timed out.
		/// </summary>
		[XmlEnum]
		Timedout = 3,

		/// <summary>
		/// The wait faulted.
		/// </summary>
		[XmlEnum]
		Faulted = 4
	}
}
