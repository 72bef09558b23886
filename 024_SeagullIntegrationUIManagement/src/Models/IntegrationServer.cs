using System;
using Caliburn.Micro;
using Seagull.IntegrationUI.Messaging;
using Seagull.Wpf.Mvvm;

namespace Seagull.IntegrationUI.Management.Models
{
    /// <summary>
    /// An integration service instance the management UI is connected to: its integration files
    /// and the message watcher that receives its messages.
    /// </summary>
    public class IntegrationServer : PropertyNotifierBase
    {
        /// <summary>
        /// The service source of the integration service's messages.
        /// </summary>
        private const string IntegrationServiceSource = "Service.Integration.Server";

        public IntegrationServer()
        {
            GUID = Guid.NewGuid();
            IntegrationFileCollection = new IntegrationFileCollection();
        }

        public Guid GUID { get; private set; }

        public IntegrationServiceConnectionInfo ServiceConnectionInfo { get; set; }

        public IntegrationFileCollection IntegrationFileCollection { get; private set; }

        public MessageWatcher MessageWatcher { get; private set; }

        /// <summary>
        /// Connects to the instance: reads its integration files when it answers, and has the
        /// program's message watcher watch its messages.
        /// </summary>
        public void Connect(IntegrationServiceConnectionInfo serviceConnectionInfo)
        {
            ServiceConnectionInfo = serviceConnectionInfo;
            IntegrationFileCollection.ServiceClient = new IntegrationServiceClient(serviceConnectionInfo);

            var messageWatcher = IoC.Get<MessageWatcher>();
            messageWatcher.MessageServer = serviceConnectionInfo.Address;
            messageWatcher.MessageServerPort = serviceConnectionInfo.ServicePort;
            var source = string.IsNullOrWhiteSpace(serviceConnectionInfo.ServiceInstanceName)
                             ? IntegrationServiceSource
                             : IntegrationServiceSource + ":" + serviceConnectionInfo.ServiceInstanceName;
            if (!messageWatcher.ServiceSourcesToWatch.Contains(source))
            {
                messageWatcher.ServiceSourcesToWatch.Add(source);
            }
            MessageWatcher = messageWatcher;

            RefreshConnection();
            messageWatcher.Start();
        }

        /// <summary>
        /// Reads the integration files again; none while the instance does not answer.
        /// </summary>
        public void RefreshConnection()
        {
            IntegrationFileCollection.Clear();
            var serviceClient = IntegrationFileCollection.ServiceClient;
            if (serviceClient != null && serviceClient.IsAlive())
            {
                serviceClient.LoadIntegrationFileCollection(IntegrationFileCollection);
            }
        }
    }
}
