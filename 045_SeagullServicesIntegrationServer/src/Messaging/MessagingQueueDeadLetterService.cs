/*
 * Hands each dead-letter message to the DeadMessageReceived subscribers and logs any exception
 * instead of passing it on; client refresh requests are ignored.
 */
using System;
using System.ServiceModel;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Services.Integration.Contracts.Messaging;
using Seagull.Services.Integration.Server.Properties;
using Seagull.Framework.WCF;

namespace Seagull.Services.Integration.Server.Messaging
{
	/// <summary>
	/// A single shared instance with concurrent calls allowed, accepting messages whatever address
	/// they carry.
	/// </summary>
	[ServiceBehavior(
		InstanceContextMode = InstanceContextMode.Single,
		ConcurrencyMode = ConcurrencyMode.Multiple,
		AddressFilterMode = AddressFilterMode.Any)]
	public class MessagingQueueDeadLetterService : IMessagingQueueService
	{
		private static Log _log = new Log();

		public MessagingQueueDeadLetterService() 
		{
		}

		public Action<AutomationMessageHeaderContract> DeadMessageReceived { get; set; }

		public void SubmitMessage(AutomationMessageHeaderContract message)
		{
			try
			{
				// Copying the delegate first stops a concurrent reset to null from landing between
				// the check and the call.
				var handlers = DeadMessageReceived;

				// Enqueue the queue item to all dead message subscribers
				if (handlers != null)
					handlers(message);
			}
			catch (Exception e)
			{
				_log.Error(MessagingResources.Msg_UnableToProcessQueueMessage, e.FlattenMessage(), message.ToString());
			}
		}

		public void RefreshMessagesOnClient(RefreshMessagesOnClientRequest request)
		{ }
	}
}
