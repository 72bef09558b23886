using System;
using System.Collections.Generic;
using System.ServiceModel;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;
using Seagull.Framework.Logging;
using Seagull.Framework.Logging.Targets;
using Xunit;

namespace Seagull.Services.Integration.Server.Tests
{
	/// <summary>
	/// An action type with no run of its own, which the engine refuses.
	/// </summary>
	public class RefusedAction : IntegrationAction
	{
	}

	/// <summary>
	/// A file or request that cannot run says why: in the log (which the services forward to
	/// messaging) and to the caller.
	/// </summary>
	public class RefusalReasonTests : IntegrationFileRun
	{
		private readonly List<string> _errors = new List<string>();

		public RefusalReasonTests()
		{
			var target = new LoggerMethodLogTarget { Name = "RefusalTest-" + Guid.NewGuid(), LowestLogLevel = LogLevel.Error };
			target.LogEventLayouts.Add("${message}");
			target.LogEvent += (sender, e) => { lock (_errors) { _errors.Add(e.Fields["'${message}'"]); } };
			var configuration = new LoggerConfiguration();
			configuration.Targets.Add(target);
			configuration.Initialize();
		}

		/// <summary>
		/// The errors logged so far; integrations left running by other tests may log more meanwhile.
		/// </summary>
		private string[] Errors()
		{
			lock (_errors)
			{
				return _errors.ToArray();
			}
		}

		[Fact]
		public void AFileWhoseIntegrationCannotRunLogsTheEnginesReason()
		{
			var integration = new TimeTriggerIntegration { Name = "Every minute", IntervalMilliseconds = 60000 };
			integration.Actions.Actions.Add(new RefusedAction { Name = "Refused" });
			var file = new IntegrationFile { Name = "Refusing", GUID = Guid.NewGuid() };
			file.Actions.Actions.Add(integration);
			var server = new IntegrationServer();
			DeployMethod deployMethod;

			server.DeployIntegrationFile(file.ToXML(), "/tmp/Refusing.btin", false, true, out deployMethod);

			Assert.Equal(DeployMethod.New, deployMethod);
			Assert.Contains(Errors(), error => error.Contains("Every minute") && error.Contains("Refused: RefusedAction cannot be run by this service."));
		}

		[Fact]
		public void ADeployOfBrokenXmlFaultsWithTheReason()
		{
			var server = new IntegrationServer();
			DeployMethod deployMethod;

			var fault = Assert.Throws<FaultException>(() => server.DeployIntegrationFile("<IntegrationFile Name=\"Broken\"><ActionGroup>", "/tmp/Broken.btin", false, true, out deployMethod));

			Assert.StartsWith("Broken.btin failed to load into the integration service", fault.Message);
			Assert.Contains("XML document", fault.Message);
			Assert.Contains(fault.Message, Errors());
			Assert.Empty(server.IntegrationFiles);
		}
	}
}
