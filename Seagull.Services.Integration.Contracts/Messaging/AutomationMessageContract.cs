using System;
using System.Runtime.Serialization;

namespace Seagull.Services.Integration.Contracts.Messaging
{
	/// <summary>
	/// One message of a service (an integration's action, the automation service...) as it travels
	/// through the messaging queues to the subscribed clients and into the message log.
	/// </summary>
	[DataContract]
	public class AutomationMessageContract
	{
		/// <summary>Number of the message in the message log; 0 before it is stored.</summary>
		[DataMember]
		public long MessageID { get; set; }

		[DataMember]
		public Guid InstanceID { get; set; }

		[DataMember]
		public DateTime MessageTimestamp { get; set; }

		[DataMember]
		public long MessageTimestampTicks { get; set; }

		[DataMember]
		public int MessageNumber { get; set; }

		[DataMember]
		public AutomationMessageSeverityLevelContract SeverityLevel { get; set; }

		[DataMember]
		public string Message { get; set; }

		[DataMember]
		public string User { get; set; }

		[DataMember]
		public string MachineName { get; set; }

		[DataMember]
		public string Source { get; set; }

		[DataMember]
		public Guid ActionGUID { get; set; }

		[DataMember]
		public Guid ParentGUID { get; set; }

		[DataMember]
		public Guid IntegrationGUID { get; set; }

		[DataMember]
		public Guid ConnectionGUID { get; set; }

		[DataMember]
		public Guid IntegrationEventGUID { get; set; }

		[DataMember]
		public Guid IntegrationFileGUID { get; set; }

		[DataMember]
		public string ActionName { get; set; }

		[DataMember]
		public string IntegrationName { get; set; }

		[DataMember]
		public string IntegrationFileName { get; set; }

		/// <summary>The service that wrote the message, e.g. "Service.Integration.Server".</summary>
		[DataMember]
		public string ServiceSource { get; set; }

		/// <summary>Instance name of that service; empty for the default instance.</summary>
		[DataMember]
		public string ServiceInstanceName { get; set; }

		[DataMember]
		public int MessageType { get; set; }

		/// <summary>State of the action when the message was written (XML), for playback.</summary>
		[DataMember]
		public string IntegrationActionState { get; set; }
	}
}
