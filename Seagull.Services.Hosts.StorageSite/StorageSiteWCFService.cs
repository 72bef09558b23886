using System.Collections.Generic;
using Seagull.Framework.Logging;
using Seagull.Framework.Services.Host;

namespace Seagull.Services.Hosts.StorageSite
{
    /// <summary>
    /// Runs the storage site service (the shared list of storage accounts) through a
    /// WcfServicesController; its endpoints come from the host program's configuration file.
    /// </summary>
    public class StorageSiteWCFService : IWcfWindowsService
    {
        private static Log _log = new Log();
        private WcfServicesController _servicesController = null;

        /// <summary>
        /// Only the first Start creates and starts the controller.
        /// </summary>
        public void Start()
        {
            var items = new List<WcfServiceItem>
            {
                new WcfServiceItem
                {
                    ServiceDescription = "Storage Site",
                    ServiceAssemblyName = "Seagull.Services.StorageSite.Server",
                    ServiceClassName = "CloudAccountStorageService",
                    ServiceHost = typeof(StorageSiteServiceHost)
                }
            };

            if (_servicesController == null)
            {
                _servicesController = new WcfServicesController(items, string.Empty);
                _servicesController.Start(serviceItem => _log.Info("Starting service : {0}", serviceItem.ServiceDescription),
                    exceptionMessage => _log.Error(exceptionMessage));
            }
        }

        public void Stop()
        {
            if (_servicesController != null)
            {
                _servicesController.Stop(serviceItem => _log.Info("Stopping service : {0}", serviceItem.ServiceDescription),
                    exceptionMessage => _log.Error(exceptionMessage));
            }
        }
    }
}
