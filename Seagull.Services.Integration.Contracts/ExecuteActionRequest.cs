using System.Runtime.Serialization;

namespace Seagull.Services.Integration.Contracts
{
	/// <summary>
	/// Request of <see cref="IIntegrationAutomationService.ExecuteAction"/>.
	/// </summary>
	[DataContract]
	public class ExecuteActionRequest
	{
		/// <summary>
		/// The integration action request as XML.
		/// </summary>
		[DataMember]
		public string XML { get; set; }
	}
}
