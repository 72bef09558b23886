using System;
using System.IO;
using System.ServiceModel;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Seagull.Services.Deployment;
using Seagull.Services.Deployment.Server;
using Seagull.Services.Integration.Server.Tests;
using Xunit;

namespace Seagull.Services.Hosts.Integration.Tests
{
	using Integration = global::BarTender.Services.Integrations.Integration;

	/// <summary>
	/// (Here, not beside the other actions' tests: Mono's net.tcp service leaves a completed transaction
	/// scope behind on its threads, which the SQLite tests of that assembly then trip over.)
	/// The deployment action hands its integration file to the deployment service of this machine (at
	/// ServiceSettings.DefaultPort of the test configuration) as a deployment plan.
	/// </summary>
	public class DeploymentActionTests : IntegrationFileRun
	{
		[Fact]
		public void TheFileGoesToTheDeploymentServiceAsAPlanOfAUniqueNameAndAMissingFileFails()
		{
			var service = new IntegrationDeploymentService();
			var host = new ServiceHost(service);
			host.AddServiceEndpoint(typeof(IIntegrationDeploymentService), new NetTcpBinding(), "net.tcp://localhost:18746/IntegrationDeployment");
			host.Open();
			var deployed = new IntegrationFile { Name = "Orders", GUID = Guid.NewGuid() };
			deployed.Actions.Actions.Add(new TimeTriggerIntegration());
			var missing = new DeploymentAction { Server = "localhost", SourcePath = Path.Combine(Folder, "missing.btin"), IgnoreErrors = true };

			try
			{
				Integration integration = Deploy(OneEvent(),
					new DeploymentAction { Server = "localhost", IntegrationFile = deployed, DeploymentPlanName = "Orders plan" },
					new DeploymentAction { Server = "localhost", IntegrationFile = deployed, DeploymentPlanName = "Orders plan" },
					missing, MakeFolder("%StatusCode%"));

				Assert.Equal(WaitStatus.Completed, integration.Wait(20000));
				Assert.True(Directory.Exists(Path.Combine(Folder, "Scheduled")));
				Assert.Equal("Orders plan 3", service.GetUniqueDeploymentPlanName("Orders plan"));
				Assert.Equal(IntegrationActionStatus.Faulted, integration.Actions.Actions[2].Status);
				Assert.Contains("missing.btin", integration.Actions.Actions[2].LastErrorMessage);
			}
			finally
			{
				host.Close();
			}
		}
	}
}
