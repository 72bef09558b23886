using System.ServiceModel;

namespace Seagull.Services.Integration.Contracts.Messaging
{
	/// <summary>
	/// Subscription to the messages of the services: each subscriber receives, at its address, the
	/// messages of the service sources it watches.
	/// </summary>
	[ServiceContract]
	public interface IMessagingService
	{
		[OperationContract]
		SubscribeResponse Subscribe(SubscribeRequest request);

		[OperationContract]
		UnsubscribeResponse Unsubscribe(UnsubscribeRequest request);

		/// <summary>Keeps a subscription alive, renewing it with the address and sources given.</summary>
		[OperationContract]
		PingResponse Ping(PingRequest request);
	}
}
