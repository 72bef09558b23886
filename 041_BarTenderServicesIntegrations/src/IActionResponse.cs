using System;

namespace BarTender.Services.Integrations
{
	/// <summary>
	/// Exposes an action's outcome and its XML form; this interface does not define the XML layout.
	/// </summary>
	public interface IActionResponse
	{
		/// <summary>
		/// Gets the whether the action succeeded or failed.
		/// </summary>
		/// <value>
		/// The result.
		/// </value>
		ActionResult Result
		{
			get;
		}

		/// <summary>
		/// Converts the action response information into a valid XML message.
		/// </summary>
		/// <returns> The XML that represents this action response.</returns>
		String ToXml();
	}
}
