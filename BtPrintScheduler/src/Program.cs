using System;
using System.Collections;
using System.Configuration.Install;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Services.Hosts.PrintScheduler;

namespace BtPrintScheduler
{
	/// <summary>
	/// The print scheduler's Windows service program, started like the system service's: with no
	/// argument it runs the service; /install and /uninstall run the service's installer.
	/// </summary>
	static class Program
	{
		private static Log _log = new Log();

		/// <summary>
		/// The instance the service runs as: the configured default, under which the integration
		/// service finds its print scheduler.
		/// </summary>
		internal static string InstanceName
		{
			get { return AppConfigExtensions.Get<string>("ServiceSettings.DefaultInstanceName", "Service"); }
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		private static void Main(string[] args)
		{
			bool install = args.Any(param => param.EqualInvariantCultureIgnoreCase("/install"));
			bool uninstall = args.Any(param => param.EqualInvariantCultureIgnoreCase("/uninstall"));
			if (install || uninstall)
			{
				Install(uninstall, args);
				return;
			}

			try
			{
				ServiceBase.Run(new ServiceBase[] { new Service() });
			}
			catch (Exception ex)
			{
				_log.Error("Unable to start the Print Scheduler service. Details: {0}", ex.FlattenMessage());
			}
		}

		private static void Install(bool uninstall, string[] args)
		{
			var installerContainer = new TransactedInstaller();
			installerContainer.Installers.Add(new PrintSchedulerInstaller(InstanceName));
			// The service runs from this program's own location.
			installerContainer.Context = new InstallContext("", args.Concat(new[] { "/assemblypath=" + Assembly.GetExecutingAssembly().Location }).ToArray());

			try
			{
				if (uninstall)
				{
					installerContainer.Uninstall(null);
				}
				else
				{
					installerContainer.Install(new Hashtable());
				}
			}
			catch (Exception ex)
			{
				_log.Error("An error occurred while installing or uninstalling the Print Scheduler service. Details: {0}", ex.FlattenMessage());
				Console.WriteLine(ex.FlattenMessage());
			}

			installerContainer.Dispose();
		}
	}
}
