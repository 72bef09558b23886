using System;
using System.ServiceModel;
using Seagull.Services.Integration.Contracts.Messaging;

namespace Seagull.Services.Integration.Server.Messaging
{
	/// <summary>
	/// The messaging queue: hands each message it receives, and each refresh request, to the
	/// messaging service (which sets the handlers).
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
	public class MessagingQueueService : IMessagingQueueService
	{
		public Action<AutomationMessageHeaderContract> MessageReceived { get; set; }

		public Action Refreshed { get; set; }

		public void SubmitMessage(AutomationMessageHeaderContract message)
		{
			var handler = MessageReceived;
			if (handler != null)
				handler(message);
		}

		public void RefreshMessagesOnClient(RefreshMessagesOnClientRequest request)
		{
			var handler = Refreshed;
			if (handler != null)
				handler();
		}
	}
}
