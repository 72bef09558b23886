using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.ServiceModel.Configuration;
using Xunit;

namespace Seagull.Web.Client.Tests
{
	/// <summary>
	/// The program on the client computer, run by mono-service as a service from its own folder.
	/// </summary>
	public class HostProgramTests
	{
		[Fact]
		public void RunAsAServiceItAnswersAtTheBaseAddressOfItsConfigurationFile()
		{
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			var services = ServiceModelSectionGroup.GetSectionGroup(ConfigurationManager.OpenExeConfiguration(Path.Combine(folder, "Seagull.Web.Client.Host.exe")));
			string baseAddress = services.Services.Services[0].Host.BaseAddresses[0].BaseAddress;
			string arguments = string.Format("--no-daemon -d:{0} -l:{1} Seagull.Web.Client.Host.exe", folder, Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lock"));
			Process service = Process.Start(new ProcessStartInfo("mono-service", arguments) { UseShellExecute = false });
			try
			{
				Assert.Equal("true", WhenOpen(baseAddress + "IsWorking?rand=1"));
			}
			finally
			{
				Process.Start(new ProcessStartInfo("kill", "-TERM " + service.Id) { UseShellExecute = false }).WaitForExit();
				service.WaitForExit(30000);
			}

			Assert.True(service.HasExited);
		}

		/// <summary>
		/// The answer once the service listens (it opens its endpoints within a minute).
		/// </summary>
		private static string WhenOpen(string address)
		{
			for (var tries = 0; ; tries++)
			{
				try
				{
					using (var client = new WebClient())
					{
						return client.DownloadString(address);
					}
				}
				catch (WebException ex) when (ex.Status == WebExceptionStatus.ConnectFailure && tries < 60)
				{
					System.Threading.Thread.Sleep(1000);
				}
			}
		}
	}
}
