/*
 * Starts the integration service as its own process under mono-service and waits for its hosts to
 * listen. It then drives them from outside through the client classes: an action request sent to
 * the automation port creates a folder, and the deployment endpoint answers a plan name query. The
 * service is then stopped with SIGTERM, and the test checks that the integration port refuses
 * connections afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.ServiceModel;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.Services.Deployment;
using Seagull.Services.Integration.Management;
using Xunit;

namespace BtIntegrationService.Tests
{
	/// <summary>
	/// The integration service program as mono-service runs it, with the endpoints of its own
	/// configuration file, reached through the clients of the code.
	/// </summary>
	public class ProgramTests
	{
		[Fact]
		public void RunAsAServiceItOpensItsHostsFromItsConfigurationAndClosesThemWhenStopped()
		{
			// A new GUID-named folder, so a folder left over from an earlier run cannot make the
			// Directory.Exists check pass.
			string folder = Path.Combine(Path.GetTempPath(), "Automation-" + Guid.NewGuid().ToString("N"));
			// --no-daemon keeps mono-service in the foreground, so the started Process is the
			// service itself; each run gets its own lock file.
			string arguments = string.Format("--no-daemon -d:{0} -l:{1} BtIntegrationService.exe", AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lock"));
			Process service = Process.Start(new ProcessStartInfo("mono-service", arguments) { UseShellExecute = false });
			try
			{
				// The service opens its hosts one after another: the automation endpoint (8572) after
				// the integration service's (8570).
				var integrationService = new IntegrationService("localhost", 8570, "Service");
				bool alive = false;
				// Polls at most 60 times, one second apart; because of the assignment inside the
				// condition, alive ends true only if both checks passed on the same try.
				for (int tries = 0; tries < 60 && !(alive = integrationService.IsAlive() && Listens(8572)); tries++)
				{
					System.Threading.Thread.Sleep(1000);
				}
				Assert.True(alive);

				var request = new IntegrationActionRequest();
				request.Actions.Add(new CreateFolderAction { Folder = { Path = folder } });
				var action = new ExecuteAction(request) { ServerName = "localhost", PortNumber = 8572, InstanceName = "Service" };
				action.Run();
				Assert.True(action.Wait(30000));
				Assert.Equal(WaitStatus.Completed, action.Response.WaitStatus);
				Assert.True(Directory.Exists(folder));

				var deployment = new ChannelFactory<IIntegrationDeploymentService>(new NetTcpBinding(), "net.tcp://localhost:8574/IntegrationDeployment");
				Assert.Equal("Night", deployment.CreateChannel().GetUniqueDeploymentPlanName("Night"));
				deployment.Close();
			}
			finally
			{
				Process.Start(new ProcessStartInfo("kill", "-TERM " + service.Id) { UseShellExecute = false }).WaitForExit();
				service.WaitForExit(30000);
				if (Directory.Exists(folder))
				{
					Directory.Delete(folder);
				}
			}

			// Placed after the finally block, so it runs only when the try block succeeded; the
			// test expects the port to be closed once the process has stopped.
			Assert.Throws<SocketException>(() => new TcpClient().Connect("127.0.0.1", 8570));
		}

		/// <summary>
		/// True when a TCP connect to loopback succeeds; a refused connection throws
		/// SocketException, which is turned into false.
		/// </summary>
		private static bool Listens(int port)
		{
			try
			{
				using (var client = new TcpClient())
				{
					client.Connect("127.0.0.1", port);
					return true;
				}
			}
			catch (SocketException)
			{
				return false;
			}
		}
	}
}
