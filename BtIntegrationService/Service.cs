using System.Collections.Generic;
using Seagull.Framework.Services.Host;
using Seagull.Services.Hosts.Integration;

namespace BtIntegrationService
{
	/// <summary>
	/// The integration service of one instance: the integration service (with its performance
	/// service), the deployment service and the automation service start and stop with it. Their
	/// endpoints come from the program's configuration file.
	/// </summary>
	public class Service : WcfWindowsServiceBase
	{
		private readonly IntegrationAutomationWCFServices _automationServices;

		public Service(string instanceName, Dictionary<string, string> configParameters)
		{
			ServiceName = "Integration Service";
			AddWcfService(new IntegrationWCFServices(instanceName, configParameters));
			AddWcfService(new IntegrationDeploymentWCFServices(instanceName, configParameters));
			_automationServices = new IntegrationAutomationWCFServices(instanceName, configParameters);
		}

		protected override void OnStart(string[] args)
		{
			base.OnStart(args);
			_automationServices.StartServices();
		}

		protected override void OnStop()
		{
			_automationServices.StopServices();
			base.OnStop();
		}
	}
}
