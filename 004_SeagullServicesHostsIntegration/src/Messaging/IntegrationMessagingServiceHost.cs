/*
 * Builds five WCF hosts, each around one service instance made here, and opens, closes or aborts
 * them together. CreateHost has to run before Open, Close or Abort, since those only walk the list
 * it fills. The instance name goes into WcfDomainCache before any service is constructed.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Seagull.Framework.Services.Host;
using Seagull.Services.Integration.Server.Logging;
using Seagull.Services.Integration.Server.Messaging;

namespace Seagull.Services.Hosts.Integration.Messaging
{
    /// <summary>
    /// Hosts, as single instances, the messaging service with the two queues it reads (messages and
    /// dead letters) and the logging service with its queue.
    /// </summary>
    public class IntegrationMessagingServiceHost : MarshalByRefObject, IWcfServiceHost
    {
        private List<ServiceHost> _serviceHostList = new List<ServiceHost>();

        public void CreateHost(Type serviceType, string baseAddress, string instanceName, object serviceData)
        {
            WcfDomainCache.SetValue("InstanceName", instanceName);

            // Each of these two queue objects is passed to MessagingService and also hosted on its
            // own, so the messaging service uses the same instances its queue hosts serve.
            var queueService = new MessagingQueueService();
            var deadLetterQueueService = new MessagingQueueDeadLetterService();
            _serviceHostList.Add(new ServiceHost(new MessagingService(queueService, deadLetterQueueService)));
            _serviceHostList.Add(new ServiceHost(new LoggingService()));
            _serviceHostList.Add(new ServiceHost(queueService));
            _serviceHostList.Add(new ServiceHost(deadLetterQueueService));
            _serviceHostList.Add(new ServiceHost(new LoggingQueueService()));
        }

        public void Open()
        {
            // Hosts open in list order; if one throws, the hosts after it stay unopened.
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

        public void Abort()
        {
            // Unlike Close, Abort ends each host at once without a graceful shutdown.
            foreach (ServiceHost host in _serviceHostList)
            {
                host.Abort();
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
