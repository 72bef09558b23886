using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Seagull.Services.Integration.Contracts.Messaging;

namespace Seagull.Services.Integration.Client.Messaging
{
	/// <summary>
	/// Delivers messages to a subscribed client, at the address it subscribed with, where it serves
	/// <see cref="IMessagingQueueService"/>. The binding follows the address's scheme (net.tcp,
	/// net.pipe or http).
	/// </summary>
	public class MessagingClient
	{
		/// <summary>
		/// Delivers one message.
		/// </summary>
		public void Send(AutomationMessageHeaderContract message, string address)
		{
			Call(address, client => client.SubmitMessage(message));
		}

		/// <summary>
		/// Tells the client to reload its messages.
		/// </summary>
		public void RefreshMessages(string address)
		{
			Call(address, client => client.RefreshMessagesOnClient(new RefreshMessagesOnClientRequest()));
		}

		private static void Call(string address, Action<IMessagingQueueService> call)
		{
			var factory = new ChannelFactory<IMessagingQueueService>(CreateBinding(new Uri(address)), new EndpointAddress(address));
			try
			{
				IMessagingQueueService client = factory.CreateChannel();
				call(client);
				((IClientChannel)client).Close();
				factory.Close();
			}
			catch
			{
				factory.Abort();
				throw;
			}
		}

		private static Binding CreateBinding(Uri address)
		{
			switch (address.Scheme)
			{
				case "net.tcp":
					return new NetTcpBinding();
				case "net.pipe":
					return new NetNamedPipeBinding();
				case "http":
				case "https":
					return new BasicHttpBinding(address.Scheme == "https" ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);
				default:
					throw new NotSupportedException(string.Format("No binding for the address {0}.", address));
			}
		}
	}
}
