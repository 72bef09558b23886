/*
 * Starts and stops the WCF hosting of the integration automation service through a
 * WcfServicesController. StartServices builds a one-item service list naming the server assembly,
 * the class and the generic WcfServiceHost. It logs a display name that carries the instance name
 * when that differs from the configured default, then creates and starts the controller.
 * StopServices stops that controller. The controller sits in a static field, so every instance of
 * this class shares it.
 */
using Seagull.Framework.Logging;
using Seagull.Framework.Services.Host;
using System.Collections.Generic;
using Seagull.Framework.Extensions;
using Seagull.Services.Hosts.Integration.Properties;

namespace Seagull.Services.Hosts.Integration
{
    public class IntegrationAutomationWCFServices
    {
        private static Log _log = new Log();
        /// <summary>
        /// This field is static and never reset. Once any instance has created it, later
        /// StartServices calls on any instance skip creation. StopServices also leaves it set.
        /// </summary>
        private static WcfServicesController _servicesController = null;
        private string _instanceName = string.Empty;
        private Dictionary<string, string> _configParameters = null;

        public IntegrationAutomationWCFServices(string instanceName = "", Dictionary<string, string> configParameters = null)
        {
            _instanceName = instanceName;
            _configParameters = configParameters;
        }

        public void StartServices()
        {
            List<WcfServiceItem> serviceHostList = new List<WcfServiceItem>
            {
                 new WcfServiceItem()
                {
                    ServiceDescription = "Integration Automation",
                    ServiceAssemblyName = "Seagull.Services.Integration.Server",
                    ServiceClassName = "IntegrationAutomationService",
                    ServiceHost = typeof(WcfServiceHost)
                }
            };

            string serviceDisplayName = "BarTender Integration Automation";
            string defaultInstanceName = AppConfigExtensions.Get<string>("ServiceSettings.DefaultInstanceName", "Service");
            // With the fallback default "Service" and instance "Test", the logged name gets "
            // (Test)" appended. A null, blank or default instance name adds nothing.
            if (!string.IsNullOrWhiteSpace(_instanceName) && _instanceName != defaultInstanceName)
            {
                serviceDisplayName += string.Format(" ({0})", _instanceName);
            }
            _log.Info(Resources.IDS_Starting_Services, serviceDisplayName);

            if (_servicesController == null)
            {
                _servicesController = new WcfServicesController(serviceHostList, _instanceName, configParameters: _configParameters);
                _servicesController.Start(serviceItem => _log.Info(Resources.IDS_Starting_Service, serviceItem.ServiceDescription),
                    exceptionMessage => _log.Error(exceptionMessage));
            }
        }

        public void StopServices()
        {
            if (_servicesController != null)
            {
                _servicesController.Stop(serviceItem => _log.Info(Resources.IDS_Stopping_Service, serviceItem.ServiceDescription),
                    exceptionMessage => _log.Error(exceptionMessage));
            }
        }
    }
}
