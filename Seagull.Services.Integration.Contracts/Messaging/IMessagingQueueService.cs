using System.ServiceModel;

namespace Seagull.Services.Integration.Contracts.Messaging
{
	/// <summary>
	/// Receives queued messages: served by the messaging service's queue (and its dead-letter queue)
	/// and by each subscribed client at the address it subscribed with.
	/// </summary>
	[ServiceContract]
	public interface IMessagingQueueService
	{
		/// <summary>Delivers one message.</summary>
		[OperationContract(IsOneWay = true)]
		void SubmitMessage(AutomationMessageHeaderContract message);

		/// <summary>Tells the receiver that the stored messages changed (e.g. were cleared), so its clients reload them.</summary>
		[OperationContract(IsOneWay = true)]
		void RefreshMessagesOnClient(RefreshMessagesOnClientRequest request);
	}
}
