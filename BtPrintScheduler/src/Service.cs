using System.Configuration;
using System.Linq;
using System.ServiceProcess;
using Seagull.Framework.Services.Host;
using Seagull.Services.Hosts.PrintScheduler;

namespace BtPrintScheduler
{
	/// <summary>
	/// The print scheduler's Windows service: starts the scheduler's WCF services with the
	/// service and stops them with it. The endpoints are those of the configuration file.
	/// </summary>
	public class Service : WcfWindowsServiceBase
	{
		public Service()
		{
			// The name the installer gives the service of this instance.
			using (var installer = new PrintSchedulerInstaller(Program.InstanceName))
			{
				ServiceName = installer.Installers.OfType<ServiceInstaller>().Single().ServiceName;
			}

			// The app settings are the configuration parameters, e.g. PrintSchedulerPort.
			var appSettings = ConfigurationManager.AppSettings.AllKeys.ToDictionary(key => key, key => ConfigurationManager.AppSettings[key]);

			AddWcfService(new PrintSchedulerWCFService(Program.InstanceName, appSettings));
		}
	}
}
