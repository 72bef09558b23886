using System;
using System.ServiceModel;
using Seagull.Framework.Services.Host;
using Seagull.Services.StorageSite.Server;

namespace Seagull.Services.Hosts.StorageSite
{
    /// <summary>
    /// Hosts the one storage site service object in the application domain it is loaded into: the
    /// accounts are loaded when the host opens and saved when it closes.
    /// </summary>
    public class StorageSiteServiceHost : MarshalByRefObject, IWcfServiceHost
    {
        private CloudAccountStorageService _service;
        private ServiceHost _host;

        public void CreateHost(Type serviceType, string baseAddress, string instanceName, object serviceData)
        {
            WcfDomainCache.SetValue("InstanceName", instanceName);
            _service = new CloudAccountStorageService();
            _host = new ServiceHost(_service);
        }

        /// <summary>
        /// The accounts are loaded before the endpoints listen.
        /// </summary>
        public void Open()
        {
            if (_host != null)
            {
                _service.Start();
                _host.Open();
            }
        }

        /// <summary>
        /// The endpoints close before the accounts are saved.
        /// </summary>
        public void Close()
        {
            if (_host != null)
            {
                _host.Close();
                _service.Stop();
                _host = null;
            }
        }

        public void Abort()
        {
            if (_host != null)
            {
                _host.Abort();
                _service.Stop();
                _host = null;
            }
        }

        /// <summary>
        /// Lives as long as its application domain.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
