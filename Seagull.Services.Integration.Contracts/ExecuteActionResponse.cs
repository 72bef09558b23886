using System.Runtime.Serialization;

namespace Seagull.Services.Integration.Contracts
{
	/// <summary>
	/// Response of <see cref="IIntegrationAutomationService.ExecuteAction"/>.
	/// </summary>
	[DataContract]
	public class ExecuteActionResponse
	{
		/// <summary>
		/// Status of the action, as the number of its status value.
		/// </summary>
		[DataMember]
		public int Status { get; set; }

		/// <summary>
		/// Outcome of waiting for the action, as the number of its wait status value.
		/// </summary>
		[DataMember]
		public int WaitStatus { get; set; }

		/// <summary>
		/// Last error message of the action; empty when none.
		/// </summary>
		[DataMember]
		public string LastErrorMessage { get; set; }

		/// <summary>
		/// The integration action response as XML.
		/// </summary>
		[DataMember]
		public string ResultXml { get; set; }
	}
}
