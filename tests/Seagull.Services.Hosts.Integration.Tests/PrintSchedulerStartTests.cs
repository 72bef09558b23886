using System.Collections.Generic;
using System.Reflection;
using Seagull.Framework.Logging;
using Seagull.Framework.Logging.Targets;
using Xunit;

namespace Seagull.Services.Hosts.Integration.Tests
{
	/// <summary>
	/// The start of the Print Scheduler Windows service that the integration service's start makes
	/// when it runs as a service (always on Mono, whose service controller is not implemented).
	/// </summary>
	public class PrintSchedulerStartTests
	{
		[Fact]
		public void AServiceControllerErrorIsLoggedAsAWarningAndTheStartGoesOn()
		{
			var warnings = new List<string>();
			var target = new LoggerMethodLogTarget { Name = "PrintSchedulerStartTest", LowestLogLevel = LogLevel.Warning };
			target.LogEventLayouts.Add("${message}");
			target.LogEvent += (sender, e) => { lock (warnings) warnings.Add(e.Fields["'${message}'"]); };
			var configuration = new LoggerConfiguration();
			configuration.Targets.Add(target);
			configuration.Initialize();

			typeof(IntegrationWCFServices).GetMethod("StartPrintSchedulerWindowsService", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

			lock (warnings)
			{
				// Other hosts of the same test run may still log meanwhile.
				Assert.Contains(warnings, warning => warning.Contains("Print Scheduler wait time"));
			}
		}
	}
}
