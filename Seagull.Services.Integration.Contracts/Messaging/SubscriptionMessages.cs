using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Seagull.Services.Integration.Contracts.Messaging
{
	/// <summary>
	/// Request of <see cref="IMessagingService.Subscribe"/>.
	/// </summary>
	[DataContract]
	public class SubscribeRequest
	{
		/// <summary>Address at which the client serves <see cref="IMessagingQueueService"/>.</summary>
		[DataMember]
		public string Address { get; set; }

		/// <summary>Sources to receive, each "source" or "source:instance" (any case); null for all.</summary>
		[DataMember]
		public List<string> ServiceSourcesToWatch { get; set; }

		[DataMember]
		public string ClientName { get; set; }
	}

	/// <summary>
	/// Response of <see cref="IMessagingService.Subscribe"/>.
	/// </summary>
	[DataContract]
	public class SubscribeResponse
	{
		[DataMember]
		public Guid SubscriptionID { get; set; }
	}

	/// <summary>
	/// Request of <see cref="IMessagingService.Unsubscribe"/>.
	/// </summary>
	[DataContract]
	public class UnsubscribeRequest
	{
		[DataMember]
		public Guid SubscriptionID { get; set; }

		[DataMember]
		public string ClientName { get; set; }
	}

	/// <summary>
	/// Response of <see cref="IMessagingService.Unsubscribe"/>.
	/// </summary>
	[DataContract]
	public class UnsubscribeResponse
	{
	}

	/// <summary>
	/// Request of <see cref="IMessagingService.Ping"/>.
	/// </summary>
	[DataContract]
	public class PingRequest
	{
		[DataMember]
		public Guid SubscriptionID { get; set; }

		[DataMember]
		public string Address { get; set; }

		[DataMember]
		public List<string> ServiceSourcesToWatch { get; set; }

		[DataMember]
		public string ClientName { get; set; }
	}

	/// <summary>
	/// Response of <see cref="IMessagingService.Ping"/>.
	/// </summary>
	[DataContract]
	public class PingResponse
	{
	}

	/// <summary>
	/// Request of <see cref="IMessagingQueueService.RefreshMessagesOnClient"/>.
	/// </summary>
	[DataContract]
	public class RefreshMessagesOnClientRequest
	{
	}
}
