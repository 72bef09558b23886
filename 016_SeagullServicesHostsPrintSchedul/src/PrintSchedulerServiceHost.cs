/*
 * Hosts the print scheduler and its performance service as two WCF service hosts inside an
 * application domain; because it derives from MarshalByRefObject, it can be driven by reference
 * from another domain. CreateHost must run first: it records the instance name in the domain cache
 * and builds the service and both hosts. Open then opens both hosts and starts the service. Close
 * and Abort stop the service's engines before shutting the scheduler host, then tear down the
 * performance host and clear the fields, so a repeated call does nothing. An unhandled-exception
 * handler logs failures in the domain and stops the engines when the domain is terminating.
 */
using System;
using System.ServiceModel;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Framework.OS;
using Seagull.Framework.Services.Host;
using Seagull.Performance;
using Seagull.Performance.SystemCounters;
using Seagull.Services.Hosts.PrintScheduler.Properties;
using Seagull.Services.PrintScheduler.Server;

namespace Seagull.Services.Hosts.PrintScheduler
{
    public class PrintSchedulerServiceHost : MarshalByRefObject, IWcfServiceHost
    {
        private static Log _log = new Log();
        /// <summary>
        /// Set by CreateHost and cleared by Close or Abort; Open and the shutdown helper check it
        /// for null.
        /// </summary>
        private PrintSchedulerService _printSchedulerService;
        private ServiceHost _printSchedulerHost;
        private ServiceHost _performanceHost;

        #region Constructor

        /// <summary>
        /// Subscribes in the domain this object is created in, so unhandled exceptions on any
        /// thread there reach the handler below.
        /// </summary>
        public PrintSchedulerServiceHost()
        {
            //Subscribe to the current AppDomain's UnhandledException event so we can log any exceptions that occur here.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }
        #endregion

        #region IWcfServiceHost Interface

        public void CreateHost(Type serviceType, string baseAddress, string instanceName, object serviceData)
        {
            // Set the Instance name in the cache of this AppDomain we've been loaded into...
            WcfDomainCache.SetValue("InstanceName", instanceName);
            WcfDomainCache.SetValue("PrintSchedulerInstanceName", instanceName);

            //Get the service data.
            var serviceSettings = serviceData as PrintSchedulerServiceSettings;

            // A null value and a value of another type both fall back to the defaults: not in a
            // console, with a zero parent window.
            if (serviceSettings == null)
            {
                serviceSettings = new PrintSchedulerServiceSettings();
            }

            //Create the service itself.
            _printSchedulerService = new PrintSchedulerService(serviceSettings.RunInConsole, serviceSettings.ParentWindow);

            //Create the host for the Print Scheduler service
            _printSchedulerHost = new ServiceHost(_printSchedulerService);

            //Create the performance host.
            var performanceService = new PrintSchedulerPerformanceService();

            // Both hosts are given an existing object, so WCF serves every call from that single
            // instance.
            _performanceHost = new ServiceHost(performanceService);
        }

        public void Open()
        {
            if (_printSchedulerHost != null)
            {
                // The hosts are opened before Start; if CreateHost was never called, all three
                // steps are skipped.
                _printSchedulerHost.Open();
            }

            if (_performanceHost != null)
            {
                _performanceHost.Open();
            }

            //Start things processing...
            if (_printSchedulerService != null)
            {
                _printSchedulerService.Start();
            }
        }

        public void Close()
        {
            if (_printSchedulerHost != null)
            {
                //Cleanup the service
                ShutDownPrintSchedulerService();

                //Close the Print Scheduler host.
                _log.Info("Shutting down Print Scheduler service.");
                // The engines are stopped first, while the service object still exists; only
                // afterwards is the reference dropped.
                _printSchedulerHost.Close();

                //Cleanup the service and host objects.
                _printSchedulerService = null;
                _printSchedulerHost = null;
            }

            if (_performanceHost != null)
            {
                _log.Info("Shutting down Print Scheduler performance service.");
                _performanceHost.Close();
                _performanceHost = null;
            }
        }

        public void Abort()
        {
            if (_printSchedulerHost != null)
            {
                //Cleanup the service
                ShutDownPrintSchedulerService();

                //Abort the Print Scheduler host.
                _log.Info("Shutting down Print Scheduler service.");
                // Unlike Close, Abort tears the host down at once without waiting for calls in
                // progress.
                _printSchedulerHost.Abort();

                //Cleanup the service and host objects.
                _printSchedulerService = null;
                _printSchedulerHost = null;
            }

            if (_performanceHost != null)
            {
                _performanceHost.Abort();
                _performanceHost = null;
            }
        }
        #endregion

        #region Private Methods

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // On a terminating exception, the engines are stopped before the exception is logged,
            // because the domain will not continue.
            if (e.IsTerminating)
            {
                _log.Error("{0} service is terminating.", "Print Scheduler");
                ShutDownPrintSchedulerService();
            }

            if (e.ExceptionObject != null)
            {
                var ex = e.ExceptionObject as Exception;

                _log.Error("An unhandled host application domain service exception occurred. Service: {0}, Details: {1}. Stack Trace: {2}", "Print Scheduler", ex.FlattenMessage(), ex.StackTrace);
            }
        }

        private void ShutDownPrintSchedulerService()
        {
            try
            {
                if (_printSchedulerService != null)
                {
                    _log.Info("Service host is shutting down. Stopping active engines.");
                    // Any exception from stopping is swallowed, so Close, Abort and the exception
                    // handler can go on with their own cleanup.
                    _printSchedulerService.Stop(100, true);
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
