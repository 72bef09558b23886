/*
 * Hosts the integration messaging service for one service instance through a
 * WcfServicesController. Start describes the single service to host, then creates and starts the
 * controller with logging callbacks. Stop passes the same kind of callbacks to the controller when
 * it exists. The instance name and the optional configuration parameters are passed through to the
 * controller unchanged.
 */
using System.Collections.Generic;
using Seagull.Framework.Logging;
using Seagull.Framework.Services.Host;
using Seagull.Services.Hosts.Integration.Properties;

namespace Seagull.Services.Hosts.Integration.Messaging
{
    /// <summary>
    /// Runs the integration messaging services (the messaging and logging services and their queues)
    /// through IntegrationMessagingServiceHost; their endpoints come from the host program's
    /// configuration file.
    /// </summary>
    public class IntegrationMessagingWCFServices : IWcfWindowsService
    {
        private static Log _log = new Log();
        private WcfServicesController _servicesController = null;
        private string _instanceName = string.Empty;
        /// <summary>
        /// May stay null; it is handed to the controller as given.
        /// </summary>
        private Dictionary<string, string> _configParameters = null;

        public IntegrationMessagingWCFServices(string instanceName = "", Dictionary<string, string> configParameters = null)
        {
            _instanceName = instanceName;
            _configParameters = configParameters;
        }

        /// <summary>
        /// Only the first Start creates and starts the controller.
        /// </summary>
        public void Start()
        {
            // The list is built on every call but is used only when no controller exists yet.
            List<WcfServiceItem> serviceHostList = new List<WcfServiceItem>
            {
                new WcfServiceItem()
                {
                    // The assembly and class names identify the service to host; the description
                    // is used only in log messages.
                    ServiceDescription = "Integration Messaging",
                    ServiceAssemblyName = "Seagull.Services.Integration.Server",
                    ServiceClassName = "MessagingService",
                    ServiceHost = typeof(IntegrationMessagingServiceHost)
                }
            };

            _log.Info(Resources.IDS_Starting_Services, "Integration Messaging");

            if (_servicesController == null)
            {
                _servicesController = new WcfServicesController(serviceHostList, _instanceName, configParameters: _configParameters);
                // The first callback logs each service as it starts; the second writes any error
                // message the controller reports to the error log.
                _servicesController.Start(serviceItem => _log.Info(Resources.IDS_Starting_Service, serviceItem.ServiceDescription),
                    exceptionMessage => _log.Error(exceptionMessage));
            }
        }

        public void Stop()
        {
            // Stop before any Start does nothing, since no controller exists.
            if (_servicesController != null)
            {
                _servicesController.Stop(serviceItem => _log.Info(Resources.IDS_Stopping_Service, serviceItem.ServiceDescription),
                    exceptionMessage => _log.Error(exceptionMessage));
            }
        }
    }
}
