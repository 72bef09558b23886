using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.ServiceModel;
using System.Threading;
using Seagull.Services.Integration.Client.Messaging;
using Seagull.Services.Integration.Contracts.Messaging;
using Seagull.Services.Integration.Server.Messaging;
using Xunit;

namespace Seagull.Services.Integration.Server.Tests
{
	/// <summary>
	/// A subscribed client: serves the queue contract at its own address and notes what it receives.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
	public class Subscriber : IMessagingQueueService
	{
		public readonly BlockingCollection<string> Received = new BlockingCollection<string>();

		public void SubmitMessage(AutomationMessageHeaderContract message)
		{
			Received.Add(message.Message.Message);
		}

		public void RefreshMessagesOnClient(RefreshMessagesOnClientRequest request)
		{
			Received.Add("refresh");
		}
	}

	/// <summary>
	/// The messaging service as its host wires it: what arrives on its queue goes on to the clients
	/// that subscribed to the message's service source, at their addresses over net.tcp.
	/// </summary>
	public class MessagingServiceTests
	{
		private readonly MessagingQueueService _queue = new MessagingQueueService();
		private readonly MessagingService _messaging;

		public MessagingServiceTests()
		{
			_messaging = new MessagingService(_queue, new MessagingQueueDeadLetterService());
		}

		private static string FreeAddress()
		{
			return "net.tcp://localhost:" + Loopback.FreePort() + "/Subscriber";
		}

		private static AutomationMessageHeaderContract Message(string serviceSource, string instanceName, string text)
		{
			return new AutomationMessageHeaderContract
			{
				Message = new AutomationMessageContract { ServiceSource = serviceSource, ServiceInstanceName = instanceName, Message = text }
			};
		}

		/// <summary>
		/// Runs the test on a thread of its own: Mono's WCF client leaves a completed transaction scope
		/// on the thread that made one-way calls, which later database tests on it would trip over.
		/// </summary>
		private static void OnOwnThread(Action test)
		{
			Exception error = null;
			var thread = new Thread(() =>
			{
				try
				{
					test();
				}
				catch (Exception ex)
				{
					error = ex;
				}
			}) { IsBackground = true };
			thread.Start();
			Assert.True(thread.Join(120000));
			if (error != null)
			{
				ExceptionDispatchInfo.Capture(error).Throw();
			}
		}

		private static List<string> Take(Subscriber subscriber, int count)
		{
			var received = new List<string>();
			string text;
			while (received.Count < count && subscriber.Received.TryTake(out text, 10000))
			{
				received.Add(text);
			}
			return received;
		}

		[Fact]
		public void SubscribersReceiveTheMessagesOfTheSourcesTheyWatchUntilTheyUnsubscribe()
		{
			OnOwnThread(() =>
			{
				string address = FreeAddress();
				var subscriber = new Subscriber();
				var host = new ServiceHost(subscriber);
				host.AddServiceEndpoint(typeof(IMessagingQueueService), new NetTcpBinding(), address);
				host.Open();
				try
				{
					// Mono's WCF opens a single instance's context on its first call, and calls that
					// arrive together then race on it and one is dropped; one call opens it first.
					new MessagingClient().RefreshMessages(address);
					Assert.Equal(new[] { "refresh" }, Take(subscriber, 1).ToArray());

					var request = new SubscribeRequest { Address = address, ClientName = "test", ServiceSourcesToWatch = new List<string> { "Service.Integration.Server:Test" } };
					Guid subscriptionID = _messaging.Subscribe(request).SubscriptionID;
					Assert.Equal(subscriptionID, _messaging.Subscribe(request).SubscriptionID);

					_queue.SubmitMessage(Message("SERVICE.INTEGRATION.SERVER", "test", "one"));
					_queue.SubmitMessage(Message("Service.Integration.Server", "Other", "two"));
					_queue.SubmitMessage(Message("Service.Integration.Server", "", "three"));
					_queue.SubmitMessage(Message("Service.Integration.Automation", "Test", "four"));
					_queue.SubmitMessage(Message("Service.Integration.Server", "Test", "five"));
					_queue.RefreshMessagesOnClient(new RefreshMessagesOnClientRequest());

					List<string> received = Take(subscriber, 3);
					received.Sort();
					Assert.Equal(new[] { "five", "one", "refresh" }, received.ToArray());

					_messaging.Unsubscribe(new UnsubscribeRequest { SubscriptionID = subscriptionID, ClientName = "test" });
					_queue.SubmitMessage(Message("Service.Integration.Server", "Test", "six"));
					Thread.Sleep(300);
					Assert.Equal(0, subscriber.Received.Count);
				}
				finally
				{
					host.Close();
				}
			});
		}

		[Fact]
		public void ASubscriberThatCannotBeReachedIsDropped()
		{
			OnOwnThread(() =>
			{
				string address = FreeAddress();
				var request = new SubscribeRequest { Address = address, ClientName = "gone" };
				Guid subscriptionID = _messaging.Subscribe(request).SubscriptionID;

				// A ping keeps the subscription, with the sources it names.
				_messaging.Ping(new PingRequest { SubscriptionID = subscriptionID, Address = address, ClientName = "gone", ServiceSourcesToWatch = new List<string> { "Service.Integration.Server" } });
				_queue.SubmitMessage(Message("Service.Integration.Automation", "", "not watched"));
				Assert.Equal(subscriptionID, _messaging.Subscribe(request).SubscriptionID);

				_queue.SubmitMessage(Message("Service.Integration.Server", "", "undeliverable"));

				Assert.NotEqual(subscriptionID, _messaging.Subscribe(request).SubscriptionID);
			});
		}
	}
}
