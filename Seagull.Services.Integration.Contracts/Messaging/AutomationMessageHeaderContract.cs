using System.Runtime.Serialization;

namespace Seagull.Services.Integration.Contracts.Messaging
{
	/// <summary>
	/// The envelope in which an <see cref="AutomationMessageContract"/> is queued and delivered.
	/// </summary>
	[DataContract]
	public class AutomationMessageHeaderContract
	{
		[DataMember]
		public AutomationMessageContract Message { get; set; }

		public override string ToString()
		{
			return Message == null ? string.Empty : string.Format("{0}: {1}: {2}", Message.ServiceSource, Message.SeverityLevel, Message.Message);
		}
	}
}
