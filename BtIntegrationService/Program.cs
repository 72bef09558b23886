using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Reflection;
using System.ServiceProcess;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Services.Hosts.Integration;

namespace BtIntegrationService
{
	/// <summary>
	/// The integration service program. Parameters are /Name=Value pairs handed to the hosts as
	/// their configuration parameters; /InstanceName=Name runs (or installs) that instance, else
	/// the configured default instance ("ServiceSettings.DefaultInstanceName", "Service").
	/// </summary>
	static class Program
	{
		private static Log _log = new Log();

		/// <summary>
		/// Without /install or /uninstall, runs the service of the instance.
		/// </summary>
		private static void Main(string[] args)
		{
			var configParameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			string runMode = null;
			foreach (string param in args)
			{
				int separator = param.IndexOf('=');
				if (param.EqualInvariantCultureIgnoreCase("/install") || param.EqualInvariantCultureIgnoreCase("/uninstall"))
				{
					runMode = param;
				}
				else if (param.StartsWith("/") && separator > 1)
				{
					configParameters[param.Substring(1, separator - 1)] = param.Substring(separator + 1);
				}
			}

			string instanceName;
			if (!configParameters.TryGetValue("InstanceName", out instanceName))
			{
				instanceName = AppConfigExtensions.Get<string>("ServiceSettings.DefaultInstanceName", "Service");
			}

			if (runMode != null)
			{
				// The installed service starts the program with the instance it was installed for.
				string assemblyPath = string.Format("\"{0}\" /InstanceName={1}", Assembly.GetExecutingAssembly().Location, instanceName);
				Install(new IntegrationServiceInstaller(instanceName) { Context = new InstallContext("", new[] { "/assemblypath=" + assemblyPath }) }, runMode);
				Install(new NetTcpPortSharingInstaller(), runMode);
				return;
			}

			try
			{
				ServiceBase.Run(new Service(instanceName, configParameters));
			}
			catch (Exception ex)
			{
				_log.Error("Unable to start the integration service {0}. Details: {1}", instanceName, ex.FlattenMessage());
			}
		}

		private static void Install(Installer installer, string runMode)
		{
			var installerContainer = new TransactedInstaller();
			installerContainer.Installers.Add(installer);
			installerContainer.Context = installer.Context;

			try
			{
				if (runMode.EqualInvariantCultureIgnoreCase("/install"))
				{
					installerContainer.Install(new Hashtable());
				}
				else
				{
					installerContainer.Uninstall(null);
				}
			}
			catch (Exception ex)
			{
				_log.Error("Unable to {0} the integration service. Details: {1}", runMode.Substring(1), ex.FlattenMessage());
				Console.WriteLine(ex.FlattenMessage());
			}

			installer.Dispose();
			installerContainer.Dispose();
		}
	}
}
