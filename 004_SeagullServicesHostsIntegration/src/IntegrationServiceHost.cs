/*
 * Hosts the integration and performance WCF services for one instance. CreateHost records the
 * instance name, and a scheduler instance name derived from it, in WcfDomainCache. It keeps the
 * configuration parameters and wraps one new object of each service in its own ServiceHost. Open,
 * Close and Abort then apply the same operation to those hosts in creation order, so until
 * CreateHost runs they do nothing. Deriving from MarshalByRefObject lets a caller in another
 * application domain drive the host through a proxy.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Framework.Services.Host;
using Seagull.Framework.Services.Data;

using Seagull.Services.Integration.Server;
using Seagull.Services.Integration.Management;


namespace Seagull.Services.Hosts.Integration
{
    public class IntegrationServiceHost : MarshalByRefObject, IWcfServiceHost
    {
        private static Log _log = new Log();
        private List<ServiceHost> _serviceHostList = new List<ServiceHost>();
        private Dictionary<string, string> _configParameters = null;
        public IntegrationServiceHost()
        {
            // The handler is attached to the application domain in which the host is constructed,
            // and it is never removed. It only logs.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        /// <summary>
        /// serviceType and baseAddress are not read here. The hosted services are the two objects
        /// created below.
        /// </summary>
        public void CreateHost(Type serviceType, string baseAddress, string instanceName, object serviceData)
        {
            // Set up the configuration settings for the services.
            WcfDomainCache.SetValue("InstanceName", instanceName);
            // instanceName must not be null, since Replace is called on it. Every "-Test" is
            // removed, so "Main-Test" gives "Main", and a name without the suffix maps to itself.
            WcfDomainCache.SetValue("PrintSchedulerInstanceName", instanceName.Replace("-Test", string.Empty));

            // The as cast leaves this null, with no error, when serviceData is not a
            // Dictionary<string, string>.
            _configParameters = serviceData as Dictionary<string, string>;

            // Start Integration service hosting.
            Seagull.Services.Integration.Server.IntegrationService integrationService = new Seagull.Services.Integration.Server.IntegrationService();
            IntegrationPerformanceService integrationPerformanceService = new IntegrationPerformanceService();
            // Each ServiceHost serves the single object passed to it, so all calls to that service
            // share one instance.
            _serviceHostList.Add(new ServiceHost(integrationService));
            _serviceHostList.Add(new ServiceHost(integrationPerformanceService));
        }

        public void Open()
        {
            // If one host fails to open, the exception ends the loop and the remaining hosts stay
            // unopened.
            foreach (ServiceHost host in _serviceHostList)
            {
                host.Open();
            }
        }

        public void Close()
        {
            foreach (ServiceHost host in _serviceHostList)
            {
                host.Close();
            }
        }

        /// <summary>
        /// Abort tears the hosts down at once, without the orderly shutdown that Close performs.
        /// </summary>
        public void Abort()
        {
            foreach (ServiceHost host in _serviceHostList)
            {
                host.Abort();
            }
        }

        /// <summary>
        /// Call the Management service to kick start the services.  This is to save time if the services
        /// are called by the client.
        /// </summary>
        private void KickStartServices()
        {
            try
            {
                Seagull.Services.Integration.Management.IntegrationService integrationService = new Seagull.Services.Integration.Management.IntegrationService();

                if (_configParameters != null)
                {
                    if (_configParameters.ContainsKey("InstanceName"))
                    {
                        integrationService.InstanceName = _configParameters["InstanceName"].ToString();
                    }
                    string port = string.Empty;
                    if (_configParameters.TryGetValue("IntegrationPort", out port))
                    {
                        int portValue = 0;
                        if (int.TryParse(port, out portValue))
                        {
                            integrationService.Port = portValue;
                        }
                    }
                }
                integrationService.GetIntegrationFileCollection();
            }
            catch (Exception ex)
            {
                _log.Error(string.Format(Properties.Resources.IDS_KickStartServicesFailed,
                    ex.FlattenMessage()));
            }
        }

        #region Event Handlers
        /// <summary>
        /// Handles the UnhandledException event of the CurrentDomain control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.UnhandledExceptionEventArgs"/> instance containing the event data.</param>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {

            if (e.IsTerminating)
            {
                _log.Error("{0} service is terminating.","Integration");
            }

            if (e.ExceptionObject != null)
            {
                Exception exception = e.ExceptionObject as Exception;
                // Uses the same message format as the deployment host, but tagged "Integration" so
                // log entries show which host raised them.
                _log.Error("An unhandled host application domain service exception occurred. Service: {0}, Details: {1}. Stack Trace: {2}", "Integration", exception.FlattenMessage(), exception.StackTrace);
            }

        }
        #endregion
    }
}
