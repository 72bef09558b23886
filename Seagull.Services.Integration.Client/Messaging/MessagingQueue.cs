using System.ServiceModel;
using Seagull.Services.Integration.Contracts.Messaging;

namespace Seagull.Services.Integration.Client.Messaging
{
	/// <summary>
	/// Puts messages on the messaging queue, through a client endpoint of the configuration file
	/// (contract <see cref="IMessagingQueueService"/>; a message queue binding in the installed
	/// services).
	/// </summary>
	public class MessagingQueue
	{
		/// <summary>
		/// Queues a message.
		/// </summary>
		/// <param name="endpointConfigurationName">Name of the client endpoint.</param>
		/// <param name="message">The message.</param>
		public void Send(string endpointConfigurationName, AutomationMessage message)
		{
			Call(endpointConfigurationName, queue => queue.SubmitMessage(message.ToContract()));
		}

		/// <summary>
		/// Asks the messaging service behind the endpoint to have its clients reload their messages.
		/// </summary>
		public void RefreshMessagesOnClient(string endpointConfigurationName)
		{
			Call(endpointConfigurationName, queue => queue.RefreshMessagesOnClient(new RefreshMessagesOnClientRequest()));
		}

		private static void Call(string endpointConfigurationName, System.Action<IMessagingQueueService> call)
		{
			var factory = new ChannelFactory<IMessagingQueueService>(endpointConfigurationName);
			try
			{
				IMessagingQueueService queue = factory.CreateChannel();
				call(queue);
				((IClientChannel)queue).Close();
				factory.Close();
			}
			catch
			{
				factory.Abort();
				throw;
			}
		}
	}
}
