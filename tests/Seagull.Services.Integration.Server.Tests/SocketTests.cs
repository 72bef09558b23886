/*
 * Tests the socket trigger and the socket actions of an integration over real loopback
 * connections. In the first test the trigger listens on a free port, and the test connects as a
 * client, sends two records and reads back everything written on that connection. In the second
 * test the test owns a listener that the client-side read and send actions connect to, and it then
 * plays the one inbound client that the listening read action waits for. Each test finishes by
 * expecting the integration to report Completed.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Xunit;

namespace Seagull.Services.Integration.Server.Tests
{
	using Integration = global::BarTender.Services.Integrations.Integration;

	/// <summary>
	/// The socket trigger cuts what its clients send into records, and the socket actions send and read
	/// over connections to the test's own listener.
	/// </summary>
	public class SocketTests : IntegrationFileRun
	{
		[Fact]
		public void EachRecordOfAConnectionIsAnEventAnsweredOnTheSameConnection()
		{
			int port = Loopback.FreePort();
			// MaxTriggerCount of 2 matches the two records sent, and %EventData% is a record
			// without its ';' delimiter.
			var trigger = new SocketIntegration { Port = port, HostIPAddress = "127.0.0.1", MaxTriggerCount = 2, TriggerEvent = new CharacterSequenceStreamDataEvent(";", false), WelcomeMessage = "HI;", ResponseMessage = "OK %EventData%;" };
			Integration integration = Deploy(trigger, new SendSocketAction { SendToInboundConnection = true, Source = { Value = "seen %EventData% from %SocketClientIPAddress%;" } });

			using (var client = new TcpClient())
			{
				// Deploy can return before the trigger listens, so the connect is retried up to
				// 200 times at 25 ms apart, about five seconds in all.
				for (int i = 0; i < 200 && !client.Connected; i++)
				{
					try { client.Connect(IPAddress.Loopback, port); }
					catch (SocketException) { Thread.Sleep(25); }
				}
				byte[] records = Encoding.UTF8.GetBytes("first;second;");
				client.GetStream().Write(records, 0, records.Length);
				string expected = "HI;seen first from 127.0.0.1;OK first;seen second from 127.0.0.1;OK second;";
				var received = new StringBuilder();
				var buffer = new byte[256];
				client.ReceiveTimeout = 10000;
				// read starts at 1 only to enter the loop, which ends once the expected length has
				// arrived or the server closes and Read returns 0; ReceiveTimeout makes a stalled
				// read throw instead of hanging.
				for (int read = 1; read > 0 && received.Length < expected.Length; )
				{
					read = client.GetStream().Read(buffer, 0, buffer.Length);
					received.Append(Encoding.UTF8.GetString(buffer, 0, read));
				}
				Assert.Equal(expected, received.ToString());
			}
			Assert.Equal(WaitStatus.Completed, integration.Wait(20000));
		}

		[Fact]
		public void ActionsReadARecordFromAServerSendToItAndTakeAClientOfTheirOwn()
		{
			var server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			int port = ((IPEndPoint)server.LocalEndpoint).Port;
			int readPort = Loopback.FreePort();
			// The first connection accepted belongs to the read client: it is sent "rec-1|rest"
			// and its one reply is read. The second belongs to the send action and is read until
			// it closes, giving "ACK got rec-1".
			var conversation = Task.Run(() =>
			{
				string said;
				using (TcpClient reader = server.AcceptTcpClient())
				{
					reader.GetStream().Write(Encoding.UTF8.GetBytes("rec-1|rest"), 0, 10);
					var buffer = new byte[64];
					said = Encoding.UTF8.GetString(buffer, 0, reader.GetStream().Read(buffer, 0, buffer.Length));
				}
				using (TcpClient sender = server.AcceptTcpClient())
				{
					said += " " + new StreamReader(sender.GetStream()).ReadToEnd();
				}
				return said;
			});
			// The '|' sequence cuts "rec-1" out of what the server sends; that record is stored in
			// Record and answered with "ACK".
			var readClient = new ReadSocketClientAction { HostName = "127.0.0.1", Port = port, TriggerEvent = new CharacterSequenceStreamDataEvent("|", false), ResponseMessage = "ACK", DataContentVariable = "Record" };
			var send = new SendSocketAction { HostName = "127.0.0.1", Port = port, Source = { Value = "got %Record%" } };
			// This action listens on readPort instead of connecting, stores what its client sends
			// in Inbound and answers "bye".
			var read = new ReadSocketAction { HostIPAddress = "127.0.0.1", Port = readPort, ReadFromInboundConnection = true, DataContentVariable = "Inbound", ResponseMessage = "bye" };

			Integration integration = Deploy(OneEvent(), readClient, send, read, MakeFolder("%Record% %Inbound%"));

			Assert.True(conversation.Wait(20000));
			Assert.Equal("ACK got rec-1", conversation.Result);
			using (var client = new TcpClient { ReceiveTimeout = 10000 })
			{
				for (int i = 0; i < 200 && !client.Connected; i++)
				{
					try { client.Connect(IPAddress.Loopback, readPort); }
					catch (SocketException) { Thread.Sleep(25); }
				}
				client.GetStream().Write(Encoding.UTF8.GetBytes("from-client"), 0, 11);
				// Shutting down the sending side ends the client's data, so the read action can
				// take "from-client" and answer; ReadToEnd then returns once the action closes.
				client.Client.Shutdown(SocketShutdown.Send);
				Assert.Equal("bye", new StreamReader(client.GetStream()).ReadToEnd());
			}
			Assert.Equal(WaitStatus.Completed, integration.Wait(20000));
			// The folder name is "%Record% %Inbound%" expanded, "rec-1" and "from-client" joined
			// by a space.
			Assert.True(Directory.Exists(Path.Combine(Folder, "rec-1 from-client")));
			server.Stop();
		}
	}
}
