/*
 * Checks the client side of the integration automation service over net.tcp, through
 * ExecuteAction, and over HTTP, through AutomationTaskClient, plus how requests and responses turn
 * into XML and JSON. AnsweringAutomationService copies the request's name, GUID and version into
 * its reply, so each test can tell the reply came from its own request. Each test hosts that
 * service on a port from FreePort and closes the host in finally, so no listener outlives its
 * test. The remaining tests need no service and cover a run that cannot connect, an action that
 * never ran or was canceled, and serialization round trips.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading;
using Seagull.Services.Integration.Contracts;
using Xunit;

namespace BarTender.Services.Integrations.Tests
{
	/// <summary>
	/// Answers each request with a completed response named after the request.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class AnsweringAutomationService : IIntegrationAutomationService
	{
		/// <summary>
		/// WaitStatus is Completed only when the request asked to wait for a response, and None
		/// otherwise; ActionStatus always reports the action as run to completion.
		/// </summary>
		public ExecuteActionResponse ExecuteAction(ExecuteActionRequest request)
		{
			IntegrationActionRequest actionRequest = IntegrationActionRequest.FromXML(request.XML);
			var response = new IntegrationActionResponse
			{
				Name = actionRequest.Name,
				ID = actionRequest.GUID,
				Version = actionRequest.Version,
				WaitStatus = actionRequest.WaitForResponse ? WaitStatus.Completed : WaitStatus.None,
				ActionStatus = IntegrationActionStatus.RanToCompletion
			};
			// Sends the request's WaitForResponseTimeout back as a variable named Copies, so a
			// test can see the value reached the service: a timeout of 5000 comes back as "5000".
			response.VariablesDictionary["Copies"] = actionRequest.WaitForResponseTimeout.ToString();
			return new ExecuteActionResponse { ResultXml = response.ToXml("IntegrationActionResponse") };
		}
	}

	public class AutomationClientTests
	{
		/// <summary>
		/// Binding to port 0 lets the operating system choose an unused loopback port. The listener
		/// is stopped at once so that the service host, or nothing at all, can take that port.
		/// </summary>
		private static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		[Fact]
		public void ExecuteActionRunsTheRequestOnTheServiceOverNetTcp()
		{
			int port = FreePort();
			// WCF accepts a service instance here only because the class is marked
			// InstanceContextMode.Single; without that, opening the host throws.
			var host = new ServiceHost(new AnsweringAutomationService());
			// The address ends in the instance name Test, the same value given to the action
			// below, so the action has to reach this endpoint from its ServerName, PortNumber and
			// InstanceName.
			host.AddServiceEndpoint(typeof(IIntegrationAutomationService), new NetTcpBinding(), "net.tcp://localhost:" + port + "/Integration/Automation/Test");
			host.Open();
			try
			{
				var request = new IntegrationActionRequest { Name = "Print orders", Version = "2.0", WaitForResponseTimeout = 5000 };
				// The timeout of 5000 is the value the service returns as the Copies variable.
				var action = new ExecuteAction(request) { ServerName = "localhost", PortNumber = port, InstanceName = "Test" };

				// Run starts the call and returns at once; Wait(30000) is true only if the run
				// ended within 30 seconds.
				action.Run();
				Assert.True(action.Wait(30000));

				IntegrationActionResponse response = action.Response;
				// action.Status is the state of the client action itself, separate from the
				// response's WaitStatus that the service set.
				Assert.Equal(IntegrationActionStatus.RanToCompletion, action.Status);
				Assert.Equal("Print orders", response.Name);
				Assert.Equal(request.GUID, response.ID);
				Assert.Equal("2.0", response.Version);
				Assert.Equal(WaitStatus.Completed, response.WaitStatus);
				Assert.Equal("5000", response.VariablesDictionary["Copies"]);
				// response.XML keeps the raw result text the service sent back.
				Assert.Contains("Name=\"Print orders\"", response.XML);
			}
			finally
			{
				host.Close();
			}
		}

		[Fact]
		public void AutomationTaskClientPostsTheRequestOverHttp()
		{
			string baseAddress = "http://localhost:" + FreePort() + "/Integration";
			// WebServiceHost adds a web HTTP endpoint at the base address by itself, which is why
			// no endpoint is added here; the client posts to that same base address.
			var host = new WebServiceHost(new AnsweringAutomationService(), new Uri(baseAddress));
			host.Open();
			try
			{
				var client = new AutomationTaskClient { BaseAddress = baseAddress };

				// WaitForResponse is false, so the service answers with WaitStatus.None.
				IntegrationActionResponse response = client.Execute(new IntegrationActionRequest { Name = "Web", WaitForResponse = false });

				Assert.Equal("Web", response.Name);
				Assert.Equal(WaitStatus.None, response.WaitStatus);
				Assert.Contains("Name=\"Web\"", response.XML);
				// A null request throws ArgumentException here, while ExecuteAction reports the
				// same case inside a faulted response.
				Assert.Throws<ArgumentException>(() => client.Execute((IntegrationActionRequest)null));
			}
			finally
			{
				host.Close();
			}
		}

		[Fact]
		public void WithoutAServiceTheRunEndsWithAFaultedResponse()
		{
			var request = new IntegrationActionRequest { Name = "Nobody listens" };
			// Nothing listens on the port FreePort returned, so the connection fails.
			var action = new ExecuteAction(request) { ServerName = "localhost", PortNumber = FreePort() };

			action.Run();
			Assert.True(action.Wait(30000));

			IntegrationActionResponse response = action.Response;
			// A failed connection does not fault the action itself: it still ends as
			// RanToCompletion, and the failure is carried in the response as Faulted, with the
			// request's GUID and exactly one Error message whose text equals LastErrorMessage.
			Assert.Equal(IntegrationActionStatus.RanToCompletion, action.Status);
			Assert.Equal(WaitStatus.Faulted, response.WaitStatus);
			Assert.Equal(request.GUID, response.ID);
			Assert.False(string.IsNullOrEmpty(response.LastErrorMessage));
			ActionMessage message = Assert.Single(response.Messages);
			Assert.Equal(ActionMessageLevel.Error, message.Level);
			Assert.Equal(response.LastErrorMessage, message.Text);

			// RunSynchronous with a null request returns a faulted response with a fixed message
			// rather than throwing.
			IntegrationActionResponse synchronous = new ExecuteAction((IntegrationActionRequest)null).RunSynchronous();
			Assert.Equal(WaitStatus.Faulted, synchronous.WaitStatus);
			Assert.Equal("The Request property value must not be null or empty.", synchronous.LastErrorMessage);
		}

		[Fact]
		public void AnActionNotRunOrCanceledBeforeItStartsHasNoServiceResponse()
		{
			var action = new ExecuteAction("<IntegrationActionRequest Name=\"Later\" />");
			// An action that has never run is Created, Wait(0) returns false, and Response holds a
			// placeholder error instead of being null.
			Assert.Equal(IntegrationActionStatus.Created, action.Status);
			Assert.False(action.Wait(0));
			Assert.Equal("Action must be run before the response is valid.", action.Response.LastErrorMessage);

			var canceled = new CancellationTokenSource();
			canceled.Cancel();
			// The token is canceled before the call, so Wait throws AggregateException as it does
			// for a canceled task, the action becomes Canceled, and its faulted response still
			// carries the name read from the request XML.
			action.Run(canceled.Token);

			Assert.Throws<AggregateException>(() => action.Wait());
			Assert.Equal(IntegrationActionStatus.Canceled, action.Status);
			Assert.Equal(WaitStatus.Faulted, action.Response.WaitStatus);
			Assert.Equal("Later", action.Response.Name);
		}

		[Fact]
		public void RequestWritesOnlyChangedSettingsAndReadsBadOnesLeniently()
		{
			var request = new IntegrationActionRequest { Name = "R", WaitForResponse = false, WaitForResponseTimeout = 0 };
			// Only settings that differ from their defaults are written: WaitForResponse false and
			// a timeout of 0 appear, while Version, left at its default, does not.
			string xml = request.ToXML();
			Assert.Contains("WaitForResponse=\"false\" WaitForResponseTimeout=\"0\"", xml);
			Assert.DoesNotContain("Version", xml);

			IntegrationActionRequest read = IntegrationActionRequest.FromXML(xml);
			Assert.False(read.WaitForResponse);
			Assert.Equal(0, read.WaitForResponseTimeout);
			// A Version missing from the XML reads back as "1.0".
			Assert.Equal("1.0", read.Version);

			// Bad values are read without throwing: an empty Version stays empty, an unreadable
			// WaitForResponse such as "yes" gives true, and an unreadable timeout such as "abc"
			// gives 0. Only null XML throws.
			read = IntegrationActionRequest.FromXML("<IntegrationActionRequest Version=\"\" WaitForResponse=\"yes\" WaitForResponseTimeout=\"abc\" />");
			Assert.Equal(string.Empty, read.Version);
			Assert.True(read.WaitForResponse);
			Assert.Equal(0, read.WaitForResponseTimeout);
			Assert.Throws<ArgumentException>(() => IntegrationActionRequest.FromXML(null));
		}

		[Fact]
		public void ResponseReadsBackFromXmlAndJsonLeavesOutTheRawXml()
		{
			var response = new IntegrationActionResponse { Name = "R", ActionStatus = IntegrationActionStatus.Faulted, XML = "<raw />" };
			response.ActionResponses.Add(new ActionGroupResponse { Name = "Group" });
			response.ActionResponses.Add(new ActionResponse { Name = "Leaf" });
			response.Result.PropertiesDictionary["Lost"] = "1";

			// Result's PropertiesDictionary is not written, so the "Lost" entry is gone from the
			// XML.
			string xml = response.ToXml();
			Assert.DoesNotContain("Lost", xml);
			// Reading back keeps the concrete type of each child response, so the group comes back
			// as ActionGroupResponse and the leaf as a plain ActionResponse.
			IntegrationActionResponse read = ActionResponse.FromXML<IntegrationActionResponse>(xml);
			Assert.IsType<ActionGroupResponse>(read.ActionResponses[0]);
			Assert.Equal("Leaf", Assert.IsType<ActionResponse>(read.ActionResponses[1]).Name);

			string json = response.ToJson();
			Assert.Contains("\"Name\":\"R\"", json);
			// JSON leaves out the raw XML property.
			Assert.DoesNotContain("<raw />", json);
		}
	}
}
