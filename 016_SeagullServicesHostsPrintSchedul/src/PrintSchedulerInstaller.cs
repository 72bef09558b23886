/*
 * Registers the print scheduler as a Windows service that runs as LocalSystem with automatic
 * start, and on uninstall removes its performance counter categories. The constructor builds the
 * child installers and then, for a non-default instance, gives the service an instance-suffixed
 * name. After the service is installed, a handler opens it through the service control manager to
 * set delayed auto-start and restart-on-failure actions, then creates two performance counter
 * categories. The uninstall handler deletes the same two categories. Failures in these
 * after-install and after-uninstall steps are logged rather than thrown back to the installer.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Framework.OS;
using Seagull.Performance;
using Seagull.Performance.SystemCounters;
using Seagull.Services.Hosts.PrintScheduler.Properties;

namespace Seagull.Services.Hosts.PrintScheduler
{
    /// <summary>
    /// Print Scheduler Installer
    /// </summary>
    [RunInstaller(true)]
    public class PrintSchedulerInstaller : Installer
    {
        #region Constants

        /// <summary>
        /// Base service name, and also the name of the multi-instance counter category, which stays
        /// the same for every instance.
        /// </summary>
        private const string cnServiceName = "BarTender Print Scheduler";
        #endregion

        #region Fields

        private readonly static Log _log = new Log();

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Both installers are added to Installers in InitializeComponent, so Install and Uninstall
        /// on this object run through them.
        /// </summary>
        private ServiceProcessInstaller DataServiceProcessInstaller;
        private ServiceInstaller DataServiceSpecificInstaller;

        /// <summary>
        /// The name the service is actually registered under, either base or instance-suffixed; the
        /// after-install handler opens the service by it, so it must match
        /// DataServiceSpecificInstaller.ServiceName.
        /// </summary>
        private string _serviceName = string.Empty;
        #endregion

        #region Constructors

        public PrintSchedulerInstaller(string instanceName)
        {
            // Must run first: it sets the service name to the base name, which the instance branch
            // below then overrides.
            InitializeComponent();

            var defaultInstanceName = AppConfigExtensions.Get<string>("ServiceSettings.DefaultInstanceName", "Service");
            // Example: with default 'Service' and instance 'Test' the name becomes 'BarTender
            // Print Scheduler (Test)'; a null or empty instance, or 'Service' itself, keeps the
            // base name. 'Service' is the value passed as the default for the
            // ServiceSettings.DefaultInstanceName setting.
            if (!string.IsNullOrEmpty(instanceName) && instanceName != defaultInstanceName)
            {
                _serviceName = string.Format("{0} ({1})", cnServiceName, instanceName);
                DataServiceSpecificInstaller.ServiceName = _serviceName;
            }
            else
            {
                _serviceName = cnServiceName;
            }
        }
        #endregion

        #region Installer Overrides

        protected override void OnBeforeInstall(System.Collections.IDictionary savedState)
        {
            _log.Info("Installing BarTender Print Scheduler Windows Service...");

            base.OnBeforeInstall(savedState);
        }

        protected override void OnBeforeUninstall(System.Collections.IDictionary savedState)
        {
            _log.Info("Uninstalling BarTender Print Scheduler Windows Service...");

            base.OnBeforeUninstall(savedState);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Runs after the service installer has registered the service; the outer try makes any
        /// error here a log entry instead of an install failure.
        /// </summary>
        private void PrintSchedulerServiceInstaller_AfterInstall(object sender, InstallEventArgs e)
        {
            try
            {
                _log.Info("Installing BarTender Print Scheduler Windows Service settings...");

                using (var scMgr = new ServiceControlManager(null, null, ServiceControlAccessRights.SC_MANAGER_ALL_ACCESS))
                {
                    // A zero handle means the service could not be opened, and then both the
                    // service settings and the performance counters are skipped.
                    var hService = scMgr.OpenService(_serviceName, ServiceAccessRights.SERVICE_ALL_ACCESS);
                    if (hService != System.IntPtr.Zero)
                    {
                        try
                        {
                            //Windows 7 / Windows 2008 R2 support specific startup type
                            if (System.Environment.OSVersion.Version.Major == 6)
                            {
                                // Only when the OS major version is exactly 6; on any other
                                // version the service keeps plain automatic start.
                                scMgr.SetDelayedAutoStart(hService, true);
                            }

                            //Set the failure options. Restart immediately twice, then take no further action.
                            var failureActions = new ServiceFailureActions();
                            // The last entry covers the third and every later failure until the
                            // failure count resets.
                            var actions = new SC_ACTION[3];
                            actions[0] = new SC_ACTION();
                            actions[0].Delay = 0;
                            actions[0].Type = SC_ACTION_TYPE.RESTART;
                            actions[1] = new SC_ACTION();
                            actions[1].Delay = 0;
                            actions[1].Type = SC_ACTION_TYPE.RESTART;
                            actions[2] = new SC_ACTION();
                            actions[2].Delay = 0;
                            actions[2].Type = SC_ACTION_TYPE.NONE;

                            // Once a day passes with no failures, the failure count returns to
                            // zero and the two restarts apply again.
                            failureActions.ResetPeriod = 86400; // Seconds – 1 day
                            failureActions.Actions = actions;
                            failureActions.Command = null; // Not Used
                            failureActions.RebootMessage = null; // Not Used
                            scMgr.SetFailureActions(hService, failureActions);
                        }
                        finally
                        {
                            // The handle is closed before the counters are installed, because that
                            // step uses the performance category API rather than the service
                            // handle.
                            scMgr.CloseServiceHandle(hService);
                        }

                        // A separate try means a counter failure gets its own log message and is
                        // not reported as a failure of the service settings applied above.
                        try
                        {
                            _log.Info("Installing BarTender Print Scheduler Performance Counters");

                            var taskCounters = new List<PerformanceCounterDefinition>
                                                   {
                                                       new PerformanceCounterDefinition("Engine Task Queue Count", "Number of tasks in the engine queue", PerformanceCounterType.NumberOfItems32),
                                                       new PerformanceCounterDefinition("Engine Task Count", "Number of tasks seen by the engine.", PerformanceCounterType.NumberOfItems32),
                                                       new PerformanceCounterDefinition("Engine Task Average Run Time", "The average run time of the tasks seen by the engine.", PerformanceCounterType.AverageCount64),
                                                       new PerformanceCounterDefinition("Engine Task Average Open Document Run Time", "The average run time for opening documents in tasks", PerformanceCounterType.AverageCount64),
                                                       new PerformanceCounterDefinition("Engine Task Average Print Run Time", "The average run time for printing a document in tasks", PerformanceCounterType.AverageCount64)
                                                   };

                            // MultiInstance means the counters in this category can hold separate
                            // values for each named instance.
                            SystemPerformanceManager.InstallPerformanceCategory(cnServiceName, taskCounters, PerformanceCategoryInstanceType.MultiInstance);

                            var performanceCounters = new List<PerformanceCounterDefinition>
                                                          {
                                                              new PerformanceCounterDefinition("Main Task Queue Count", "Number of tasks in the main Task Queue", PerformanceCounterType.NumberOfItems32),
                                                          };

                            // This queue category is single-instance; uninstall deletes it by the
                            // same literal name.
                            SystemPerformanceManager.InstallPerformanceCategory("BarTender Print Scheduler Queue", performanceCounters, PerformanceCategoryInstanceType.SingleInstance);
                        }
                        catch (System.Exception ex)
                        {
                            _log.Error("An error occurred while installing the BarTender Print Scheduler Performance Counters. Details: {0}", ex.FlattenMessage());
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                _log.Error("An error occurred while installing the BarTender Print Scheduler Windows service. Details: {0}", ex.FlattenMessage());
            }
        }

        /// <summary>
        /// Each category is deleted in its own try, so failing to remove the first still lets the
        /// second be removed.
        /// </summary>
        private void PrintSchedulerServiceInstaller_AfterUninstall(object sender, InstallEventArgs e)
        {
            try
            {
                _log.Info("Removing BarTender Print Scheduler Performance Counters");
                System.Diagnostics.PerformanceCounterCategory.Delete(cnServiceName);
            }
            catch (System.Exception ex)
            {
                _log.Error("An error occurred while uninstalling the BarTender Print Scheduler Performance Counters. Details: {0}", ex.FlattenMessage());
            }

            try
            {
                _log.Info("Removing BarTender Print Scheduler Queue Performance Counters");
                System.Diagnostics.PerformanceCounterCategory.Delete("BarTender Print Scheduler Queue");
            }
            catch (System.Exception ex)
            {
                _log.Error("An error occurred while uninstalling the BarTender Print Scheduler Queue Performance Counters. Details: {0}", ex.FlattenMessage());
            }
        }
        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Service Installer Component Generated Code

        /// <summary>
        /// The account is LocalSystem, so no user name or password is set. The After handlers are
        /// attached to the service installer, so they run around its own install and uninstall.
        /// </summary>
        private void InitializeComponent()
        {
            this.DataServiceProcessInstaller = new ServiceProcessInstaller();
            this.DataServiceSpecificInstaller = new ServiceInstaller();
            this.DataServiceProcessInstaller.Account = ServiceAccount.LocalSystem;
            this.DataServiceProcessInstaller.Password = null;
            this.DataServiceProcessInstaller.Username = null;
            this.DataServiceSpecificInstaller.ServiceName = cnServiceName;
            this.DataServiceSpecificInstaller.Description = Resources.IDS_Service_Description;
            this.DataServiceSpecificInstaller.StartType = ServiceStartMode.Automatic;
            this.DataServiceSpecificInstaller.AfterInstall += PrintSchedulerServiceInstaller_AfterInstall;
            this.DataServiceSpecificInstaller.AfterUninstall += PrintSchedulerServiceInstaller_AfterUninstall;

            this.Installers.AddRange(new Installer[] { this.DataServiceProcessInstaller, this.DataServiceSpecificInstaller });
        }
        #endregion
    }
}
