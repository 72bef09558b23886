/*
 * Entry point that either installs or uninstalls the Windows service and its companion components,
 * or runs the service. Main turns the switches into a RunMode. Any non-Service mode goes to the
 * three-argument DoInstall, which may relaunch this executable elevated and otherwise falls back
 * to the two-argument DoInstall. That overload installs the main service through
 * InstallMainService, then the message-queue and port-sharing installers through Install. With no
 * arguments, the process logs version and OS details, hooks unhandled exceptions and hands control
 * to ServiceBase.Run with a single Service instance.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.ServiceProcess;
using Seagull.BtSystem.BtStringResources;
using Seagull.BtSystem.Diagnostics;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Framework.OS;
using Seagull.Framework.Utility;
using Seagull.Services.Hosts.Integration;
using Seagull.Services.Hosts.Integration.Messaging;

namespace Seagull.BtSystem
{
	static class Program
	{
		private static Log _log = new Log();

		enum RunMode
		{
			Service,
			Install,
			Uninstall
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		/// <param name="args"></param>
		private static void Main(string[] args)
		{
			// Any argument at all selects the command-line path. If none of the arguments is an
			// install switch, runMode stays Service and Main returns without starting the service.
			if (args.Length > 0)
			{
				var runMode = RunMode.Service;
				bool runningAsAdmin = false;
				foreach (string param in args)
				{
					// /install only counts while no other mode is set, and /uninstall always wins,
					// so "/install /uninstall" and "/uninstall /install" both give Uninstall.
					// Unknown switches are ignored here but are still passed on in args.
					if (param.EqualInvariantCultureIgnoreCase("/install") && (runMode == RunMode.Service))
						runMode = RunMode.Install;
					else if (param.EqualInvariantCultureIgnoreCase("/uninstall"))
						runMode = RunMode.Uninstall;
					else if (param.EqualInvariantCultureIgnoreCase("/elevated"))
						runningAsAdmin = true;
				}
				if (runMode != RunMode.Service)
				{
					DoInstall(runMode, args, runningAsAdmin);
					return;
				}
			}
			else
			{
				try
				{
					WriteBtInstallAndOSInfo();

					AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

					ServiceBase[] servicesToRun = new ServiceBase[]
						{
							new Service(),
						};
					ServiceBase.Run(servicesToRun);
				}
				catch (Exception ex)
				{
					_log.Error("Unable to start BarTender System Service. Details: {0}", ex.FlattenMessage());
				}
			}
		}
		
		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			Trace.TraceError("Unhandled AppDomain Exception Occurred: {0}", e.ExceptionObject);
		}
		
		/// <summary>
		/// Does the work in this process. Each of the three steps catches its own exceptions and
		/// runs in its own transaction, so a failure in one is reported and the next still runs.
		/// </summary>
		private static void DoInstall(RunMode runMode, string[] args)
		{
			String serviceName = "Service";

			InstallMainService(runMode, args);
			Install(new IntegrationMessageQueueInstaller(serviceName), runMode);
			Install(new NetTcpPortSharingInstaller(), runMode);
		}

		private static void DoInstall(RunMode runMode, string[] args, bool runningAsAdmin)
		{
			var runAtCommandLine = true;

			// Relaunches only when UAC is on, this process is not elevated and /elevated was not
			// given. With /elevated present, the work always runs here.
			if (Elevation.UACSupported() && Elevation.UACEnabled() && !Elevation.IsElevated() && !runningAsAdmin)
			{
				try
				{
					var assembly = Assembly.GetExecutingAssembly();
					var process = Elevation.RunElevatedProcess(assembly.Location, args);

					// Polls once a second until the elevated process reports Responding, then
					// leaves the work to it. Exceptions from querying the process are swallowed
					// and polling continues.
					while (true)
					{
						try
						{
							if (process.Responding)
							{
								runAtCommandLine = false;
								break;
							}
						}
						catch { /* Catch any exception here */ }
						finally
						{
							System.Threading.Thread.Sleep(1000);
						}
					}
				}
				catch (Elevation.ElevationException) { }
				catch (Exception) { }
			}

			// Stays true when elevation was skipped or any exception occurred while starting it,
			// so the work then runs here.
			if (runAtCommandLine)
			{
				DoInstall(runMode, args);
			}
		}

		/// <summary>
		/// Wraps one installer in a TransactedInstaller so a failure rolls back that installer's
		/// changes. Install gets a fresh empty state dictionary and Uninstall gets null. Only an
		/// inner exception's message is printed, and an exception without one is dropped. Both
		/// objects are disposed afterwards because every exception is caught.
		/// </summary>
		private static void Install(System.Configuration.Install.Installer installer, RunMode runMode)
		{
			var installerContainer = new System.Configuration.Install.TransactedInstaller();
			installerContainer.Installers.Add(installer);

			try
			{
				if (runMode == RunMode.Install)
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
				if (ex.InnerException != null)
				{
					Console.WriteLine(string.Format(BtStrings.IDS_ERROR_MESSAGE, ex.InnerException.Message));
				}
			}

			installer.Dispose();
			installerContainer.Dispose();
		}
		
		/// <summary>
		/// Unlike Install, this gives the installer a context parsed from the command-line
		/// arguments, so switches such as /username= and /password= reach
		/// ServiceInstaller.Context.Parameters.
		/// </summary>
		private static void InstallMainService(RunMode runMode, string[] args)
		{
			var installerContainer = new System.Configuration.Install.TransactedInstaller();
			var serviceInstaller = new ServiceInstaller();
			installerContainer.Installers.Add(serviceInstaller);

			//We don't specify our own assemblypath. We get it from the current location. The one passed in when installing via sc.exe does not work 
			// with paths that have spaces (even when double quoted).
			string assemblyPathParam = string.Format("/assemblypath={0}", Assembly.GetExecutingAssembly().Location);
			// Copies every argument and appends /assemblypath last. For example,
			// {"/install","/username=u"} becomes three entries ending with this executable's path.
			string[] newParams = new string[args.Length + 1];
			args.CopyTo(newParams, 0);
			newParams[newParams.Length - 1] = assemblyPathParam;

			installerContainer.Context = new System.Configuration.Install.InstallContext("", newParams);

			try
			{
                if (runMode == RunMode.Install)
                {
                    _log.Info("Installing BarTender System Service...");
                    installerContainer.Install(new Hashtable());
                }
				else
				{
                    _log.Info("Uninstalling BarTender System Service...");
                    installerContainer.Uninstall(null);
				}
			}
			catch (Exception ex)
			{
				_log.Error("An error occurred while uninstalling the BarTender System Service. Details: {0}", ex.FlattenMessage());
				if (ex.InnerException != null)
				{
					Console.WriteLine(string.Format(BtStrings.IDS_ERROR_MESSAGE, ex.InnerException.Message));
				}
			}

			serviceInstaller.Dispose();
			installerContainer.Dispose();
		}

        private static void WriteBtInstallAndOSInfo()
        {
            var assm = Assembly.GetEntryAssembly();
            var info = FileVersionInfo.GetVersionInfo(assm.Location);
            _log.Info("BarTender Version: {0} {1}", info.ProductVersion.ToString(), IntPtr.Size == 8 ? "(x64)" : "(x32)");
            _log.Info("BarTender File Version: {0}", info.FileVersion.ToString());
            _log.Info("Operating System: {0}", SystemInfo.Description);
        }
    }
}
