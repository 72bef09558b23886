/*
 * Runs the integration service as a Windows-service body. When the process is not interactive,
 * Start first makes sure the print scheduler Windows service is running, waiting up to a
 * configurable timeout. It then logs a display name that carries any non-default instance name,
 * and creates and starts a WcfServicesController for one service item hosted by
 * IntegrationServiceHost. Stop stops that controller and leaves the scheduler service alone.
 */
using System;
using System.Collections.Generic;
using Seagull.Framework.Logging;
using Seagull.Framework.Services.Host;
using Seagull.Services.Hosts.Integration.Properties;
using System.ServiceModel;
using System.Diagnostics;
using System.ServiceProcess;
using Seagull.Framework.Extensions;

namespace Seagull.Services.Hosts.Integration
{
    public class IntegrationWCFServices:IWcfWindowsService
    {
        private static Log _log = new Log();
        private WcfServicesController _servicesController = null;
        private string _instanceName = string.Empty;
        private Dictionary<string, string> _configParameters = null;
        public IntegrationWCFServices(string instanceName = "", Dictionary<string, string> configParameters = null)
        {
            _instanceName = instanceName; 
            _configParameters = configParameters;
        }
        public void Start()
        {
            List<WcfServiceItem> serviceHostList = new List<WcfServiceItem>
            {
                 new WcfServiceItem()
                {
                    ServiceDescription = "Integration",
                    ServiceAssemblyName = "Seagull.Services.Integration.Server",
                    ServiceClassName = "IntegrationService",
                    ServiceHost = typeof(IntegrationServiceHost)
                }
            };

            // Start the Print Scheduler Windows service if we are running within a Windows service to ensure it's up and running.
            if( ! Environment.UserInteractive )
            { 

                // This call runs synchronously, so WCF hosting starts only after the scheduler is
                // running, the timeout has passed or the attempt has failed. Interactive runs,
                // such as from a console, skip it.
                StartPrintSchedulerWindowsService();
            }
            string serviceDisplayName = "BarTender Integration";
            string defaultInstanceName = AppConfigExtensions.Get<string>("ServiceSettings.DefaultInstanceName", "Service");
            // Uses the same naming rule as the automation wrapper: instance "Test" against default
            // "Service" logs the name with " (Test)".
            if (!string.IsNullOrWhiteSpace(_instanceName) && _instanceName != defaultInstanceName)
            {
                serviceDisplayName += string.Format(" ({0})", _instanceName);
            }
            _log.Info(Resources.IDS_Starting_Services, serviceDisplayName);

            // Each object holds its own controller, unlike the automation wrapper's static one. A
            // second Start on this object does not create another.
            if (_servicesController == null)
            {
                _servicesController = new WcfServicesController(serviceHostList, _instanceName, configParameters:_configParameters);
                _servicesController.Start(serviceItem => _log.Info(Resources.IDS_Starting_Service, serviceItem.ServiceDescription),
                    exceptionMessage => _log.Error(exceptionMessage));
            }
        }

        /// <summary>
        /// Starts the Print Scheduler Windows service.
        /// </summary>
        private static void StartPrintSchedulerWindowsService()
        {
            var startUpTimeOut = TimeSpan.FromSeconds(10);

            try
            {
                var appsetting = AppConfigExtensions.Get<string>("PrintSchedulerService.StartUpTimeOut", "10");
                // double.Parse follows the current culture and accepts fractions, so "2.5" gives a
                // 2.5-second timeout. Text it rejects lands in the catch below, which keeps the
                // ten seconds.
                var seconds = double.Parse(appsetting);
                startUpTimeOut = TimeSpan.FromSeconds(seconds);
            }
            catch (Exception ex)
            {
                _log.Warning(Properties.Resources.IDS_PrintSchedulerTimeoutConfigurationError, ex.FlattenMessage());
            }
            
            
            var sc = new ServiceController();
            Stopwatch stopwatch = null;
            
            try
            {
                sc.ServiceName = "BarTender Print Scheduler";

                // A service that is already running or already starting is left alone and not
                // waited for.
                if (sc.Status != ServiceControllerStatus.Running &&
                    sc.Status != ServiceControllerStatus.StartPending)
                {
                    sc.Start();
                    // Refresh is needed because ServiceController caches Status until it is
                    // refreshed.
                    sc.Refresh();
                    stopwatch = Stopwatch.StartNew();

                    // Polls every 250 ms, so the default 10 s allows about 40 checks. A service
                    // that stops instead of reaching Running is still polled until the timeout.
                    while (sc.Status != ServiceControllerStatus.Running)
                    {
                        System.Threading.Thread.Sleep(250);
                        sc.Refresh();

                        if (stopwatch.Elapsed > startUpTimeOut)
                        {
                            _log.Error(Properties.Resources.IDS_PrintSchedulerWindowsServiceFailedToStart, startUpTimeOut.ToString());
                            // After a timeout the error is logged, and Start goes on to host the
                            // WCF services anyway.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reading Status for a service that is not installed throws, and that ends up
                // here. The failure is only logged as a warning.
                _log.Warning(Resources.IDS_PrintSchedulerServiceNotInstalled, startUpTimeOut.Seconds, ex.FlattenMessage());
            }
            finally
            {
                if (stopwatch != null)
                {
                    stopwatch.Stop();
                }
            }
        }

        public void Stop()
        {
            if (_servicesController != null)
            {
                _servicesController.Stop(serviceItem => _log.Info(Resources.IDS_Stopping_Service, serviceItem.ServiceDescription),
                    exceptionMessage => _log.Error(exceptionMessage));
            }
        }
    }
}
