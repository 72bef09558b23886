/*
 * Runs the integration deployment service as a Windows-service body. Start passes one service
 * item, hosted by IntegrationDeploymentServiceHost, to a new WcfServicesController along with the
 * instance name and configuration parameters. Stop tells that controller to stop. Unlike the
 * automation wrapper, each object holds its own controller, and the logged display name never
 * includes the instance name.
 */
using System.Collections.Generic;
using Seagull.Framework.Logging;
using Seagull.Framework.Services.Host;
using Seagull.Services.Hosts.Integration.Properties;
using System.ServiceModel;
using System.ServiceProcess;
using Seagull.Framework.Extensions;

namespace Seagull.Services.Hosts.Integration
{
    public class IntegrationDeploymentWCFServices : IWcfWindowsService
    {
        private static Log _log = new Log();
        private WcfServicesController _servicesController = null;
        private string _instanceName = string.Empty;
        private Dictionary<string, string> _configParameters = null;
        public IntegrationDeploymentWCFServices(string instanceName = "", Dictionary<string, string> configParameters = null)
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
                    ServiceDescription = "IntegrationDeployment",
                    ServiceAssemblyName = "Seagull.Services.Deployment.Server",
                    ServiceClassName = "IntegrationDeploymentService",
                    ServiceHost = typeof(IntegrationDeploymentServiceHost)
                }
            };

            
            string serviceDisplayName = "BarTender Integration Deployment";
            _log.Info(Resources.IDS_Starting_Services, serviceDisplayName);

            // This guard keeps a repeated Start on the same object from building a second
            // controller. Stop leaves the field set, so a later Start does not start it again.
            if (_servicesController == null)
            {
                _servicesController = new WcfServicesController(serviceHostList, _instanceName, configParameters: _configParameters);
                // The first callback logs each service item as it starts, and the second logs any
                // error message the controller reports.
                _servicesController.Start(serviceItem => _log.Info(Resources.IDS_Starting_Service, serviceItem.ServiceDescription),
                    exceptionMessage => _log.Error(exceptionMessage));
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
