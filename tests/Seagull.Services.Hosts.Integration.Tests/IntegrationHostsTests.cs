using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.Framework.Services.Host;
using Seagull.Services.Hosts.Integration.Messaging;
using Seagull.Services.Integration.Client.Messaging;
using Seagull.Services.Integration.Contracts.Messaging;
using Seagull.Services.Integration.Server;
using Xunit;

namespace Seagull.Services.Hosts.Integration.Tests
{
	/// <summary>
	/// A client watching messages: serves the queue contract at its own address.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
	public class MessageWatcher : IMessagingQueueService
	{
		public readonly BlockingCollection<AutomationMessageContract> Received = new BlockingCollection<AutomationMessageContract>();

		public void SubmitMessage(AutomationMessageHeaderContract message)
		{
			Received.Add(message.Message);
		}

		public readonly ManualResetEventSlim Refreshed = new ManualResetEventSlim();

		public void RefreshMessagesOnClient(RefreshMessagesOnClientRequest request)
		{
			Refreshed.Set();
		}
	}

	/// <summary>
	/// The hosts as a Windows service program runs them, on the loopback endpoints of the test
	/// configuration. The automation and messaging services run in application domains of their own
	/// and are started and stopped once (Mono does not run WCF reliably in a process after an
	/// application domain that used it was unloaded); the integration service's host is tried in the
	/// test's domain, as its controller would create it in one.
	/// </summary>
	public class IntegrationHostsTests
	{
		private const string WatcherAddress = "http://127.0.0.1:18619/Watcher";

		[Fact]
		public void TheAutomationServiceRunsRequestsAndItsMessagesReachTheWatchersOfTheMessagingService()
		{
			string folder = Path.Combine(Path.GetTempPath(), "AutomationHost-" + Guid.NewGuid().ToString("N"));
			var watcher = new MessageWatcher();
			var watcherHost = new ServiceHost(watcher);
			watcherHost.AddServiceEndpoint(typeof(IMessagingQueueService), new BasicHttpBinding(), WatcherAddress);
			watcherHost.Open();
			// Mono's WCF opens a single instance's context on its first call, and calls that arrive
			// together then race on it and one is dropped; one call opens it first.
			new MessagingClient().RefreshMessages(WatcherAddress);
			Assert.True(watcher.Refreshed.Wait(30000));
			var messaging = new IntegrationMessagingWCFServices("", null);
			var automation = new IntegrationAutomationWCFServices("", null);
			try
			{
				messaging.Start();
				automation.StartServices();
				var factory = new ChannelFactory<IMessagingService>(new BasicHttpBinding(), "http://127.0.0.1:18614/Integration/Messaging");
				factory.CreateChannel().Subscribe(new SubscribeRequest { Address = WatcherAddress, ClientName = "test", ServiceSourcesToWatch = new List<string> { "Service.Integration.Automation" } });
				factory.Close();

				var request = new IntegrationActionRequest { Name = "Host request" };
				request.Actions.Add(new CreateFolderAction { Folder = { Path = folder } });
				request.Actions.Add(new MessageAction { Name = "Say", MessagingEnabled = true, Message = { Value = "folder made" } });
				var action = new ExecuteAction(request);
				action.Run();
				Assert.True(action.Wait(30000));

				IntegrationActionResponse response = action.Response;
				Assert.Equal(WaitStatus.Completed, response.WaitStatus);
				Assert.Equal(IntegrationActionStatus.RanToCompletion, response.ActionStatus);
				Assert.True(Directory.Exists(folder));

				AutomationMessageContract message;
				do
				{
					Assert.True(watcher.Received.TryTake(out message, 30000));
				}
				while (message.Message != "folder made");
				Assert.Equal("Service.Integration.Automation", message.ServiceSource);
				Assert.Equal("Say", message.ActionName);
				Assert.Equal(AutomationMessageSeverityLevelContract.Information, message.SeverityLevel);
			}
			finally
			{
				automation.StopServices();
				messaging.Stop();
				watcherHost.Close();
				if (Directory.Exists(folder))
				{
					Directory.Delete(folder);
				}
			}
		}

		[Fact]
		public void TheIntegrationServiceHostServesTheStoredIntegrationFiles()
		{
			string storage = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Seagull", "Services", "Integrations", "HostTest");
			var file = new IntegrationFile { Name = "Stored", GUID = Guid.NewGuid() };
			Directory.CreateDirectory(storage);
			File.WriteAllText(Path.Combine(storage, file.GUID + ".btin"), file.ToXML());
			var host = new IntegrationServiceHost();
			try
			{
				host.CreateHost(typeof(IntegrationService), null, "HostTest", null);
				host.Open();

				var client = new Seagull.Services.Integration.Management.IntegrationService { InstanceName = "HostTest", Port = 18612 };
				Seagull.Services.Integration.Management.IntegrationFile served = client.GetIntegrationFileCollection().Single();

				Assert.Equal(file.GUID, served.GUID);
				Assert.Equal("Stored", served.Name);
				Assert.Equal("HostTest", WcfDomainCache.GetValue("InstanceName"));
			}
			finally
			{
				host.Close();
				Directory.Delete(storage, true);
			}
		}
	}
}
