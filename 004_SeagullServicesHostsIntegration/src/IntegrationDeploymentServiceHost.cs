namespace Seagull.Services.Hosts.Integration
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;

    using Seagull.Framework.Extensions;
    using Seagull.Framework.Logging;
    using Seagull.Framework.Services.Data;
    using Seagull.Framework.Services.Host;
    using Seagull.Services.Deployment.Server;
    using Seagull.Framework.Services.SecureStorage;

    /// <summary>
    /// The integration deployment service host.
    /// </summary>
    public class IntegrationDeploymentServiceHost : MarshalByRefObject, IWcfServiceHost
    {
        /// <summary>
        /// The log.
        /// </summary>
        private static Log _log = new Log();

        /// <summary>
        /// The _service host list.
        /// </summary>
        private List<ServiceHost> _serviceHostList = new List<ServiceHost>();

        /// <summary>
        /// The _config parameters.
        /// </summary>
        private Dictionary<string, string> _configParameters = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationDeploymentServiceHost"/> class.
        /// </summary>
        public IntegrationDeploymentServiceHost()
        {
            // Each instance adds a handler to its own application domain. The handler only logs
            // and cannot prevent termination.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        /// <summary>
        /// Binds a service to the domain.
        /// </summary>
        /// <param name="serviceType">The service type.</param>
        /// <param name="baseAddress">The base address.</param>
        /// <param name="instanceName">The instance name.</param>
        public void CreateHost(Type serviceType, string baseAddress, string instanceName, object serviceData)
        {
            // Set up the configuration settings for the services.
            WcfDomainCache.SetValue("InstanceName", instanceName);
            // Unlike the integration host, no Print Scheduler instance name is stored. Anything
            // other than a Dictionary<string, string> leaves _configParameters null.
            _configParameters = serviceData as Dictionary<string, string>;

            IntegrationDeploymentService integrationDeploymentService = new IntegrationDeploymentService();
            // The single service instance serves every call, and WCF requires such a class to use
            // single instance context mode.
            _serviceHostList.Add(new ServiceHost(integrationDeploymentService));
        }

        /// <summary>
        /// Open the base.
        /// </summary>
        public void Open()
        {
            foreach (ServiceHost host in _serviceHostList)
            {
                // Hosts open in list order; with one host, a failure leaves nothing open.
                host.Open();
            }
        }

        /// <summary>
        /// Close the base.
        /// </summary>
        public void Close()
        {
            foreach (ServiceHost host in _serviceHostList)
            {
                host.Close();
            }
        }

        /// <summary>
        /// Abort the base.
        /// </summary>
        public void Abort()
        {
            foreach (ServiceHost host in _serviceHostList)
            {
                host.Abort();
            }
        }

        /// <summary>
        /// Handles the UnhandledException event of the CurrentDomain control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.UnhandledExceptionEventArgs"/> instance containing the event data.</param>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // This runs for every unhandled exception in this domain and logs under the name
            // Deployment. IsTerminating is true when the process is about to end.
            if (e.IsTerminating)
            {
                _log.Error("{0} service is terminating.", "Deployment");
            }

            if (e.ExceptionObject != null)
            {
                Exception exception = e.ExceptionObject as Exception;
                _log.Error("An unhandled host application domain service exception occurred. Service: {0}, Details: {1}. Stack Trace: {2}", "Deployment", exception.FlattenMessage(), exception.StackTrace);
            }

        }
    }
}
