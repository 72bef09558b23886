/*
 * Runs a self-hosted WCF endpoint that receives pushed integration messages and passes them on to
 * the subscribers of its events. Start opens the host at a fresh net.tcp address and starts a
 * timer. The timer's first tick subscribes that address at the server's messaging service, and
 * later ticks ping with the stored subscription ID; Stop reverses both. Every call to the server
 * goes through Call, which opens a one-off channel per request. A static list of started watchers
 * lets DisposeMessageWatchServices stop them all at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Framework.Services;
using Seagull.Services.Integration.Contracts.Logging;
using Seagull.Services.Integration.Contracts.Messaging;

namespace Seagull.IntegrationUI.Messaging
{
    /// <summary>
    /// Watches the messages of the integration services of a server. Started, it serves the
    /// message queue at an address of its own and subscribes there, at the messaging service of
    /// the server (net.tcp://MessageServer:MessageServerPort/Integration/Messaging), to the
    /// service sources it watches ("source" or "source:instance"); a ping renews the subscription
    /// every half minute. The message log of the server is read through its logging service
    /// (net.tcp://MessageServer:MessageServerPort/Integration/Logging).
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class MessageWatcher : IMessagingQueueService
    {
        /// <summary>
        /// Interval between subscription renewals; the first subscribe runs immediately.
        /// </summary>
        private const int PingMilliseconds = 30000;
        /// <summary>
        /// Shared by all instances and guarded by locking the list itself.
        /// </summary>
        private static readonly List<MessageWatcher> _startedWatchers = new List<MessageWatcher>();
        private static Log _log = new Log();
        private readonly object _lock = new object();
        private ServiceHost _host;
        private Timer _pingTimer;
        private string _address;
        /// <summary>
        /// Guid.Empty means not subscribed: Subscribe then calls Subscribe instead of Ping, and
        /// Stop skips unsubscribing.
        /// </summary>
        private Guid _subscriptionID;

        public MessageWatcher()
        {
            // The local machine is the server by default, and the list of watched sources starts
            // empty.
            MessageServer = Environment.MachineName;
            MessageServerPort = "ServiceSettings.DefaultPort".Get(ServiceConstants.DefaultServicePort);
            ServiceSourcesToWatch = new List<string>();
        }

        /// <summary>
        /// A message arrived; raised on the thread that delivered it.
        /// </summary>
        public event Action<IntegrationMessage> MessageReceived;

        /// <summary>
        /// The server's stored messages changed (e.g. were cleared), so the views reload them.
        /// </summary>
        public event Action MessagesRefreshed;

        public string MessageServer { get; set; }

        public int MessageServerPort { get; set; }

        public List<string> ServiceSourcesToWatch { get; private set; }

        /// <summary>
        /// Opens the message queue of this watcher and subscribes; does nothing when started.
        /// A server that does not answer is subscribed to by a later ping.
        /// </summary>
        public void Start()
        {
            // A non-null host marks a started watcher, so a second Start does nothing.
            lock (_lock)
            {
                if (_host != null)
                {
                    return;
                }

                // The GUID makes each watcher's path unique; the port comes from GetFreePort.
                _address = string.Format("net.tcp://{0}:{1}/MessageWatcher/{2}", Dns.GetHostName(), GetFreePort(), Guid.NewGuid());
                // Hosting this instance requires InstanceContextMode.Single, which is set on the
                // class. Every incoming call therefore reaches this same object, and
                // ConcurrencyMode.Multiple lets those calls run in parallel.
                _host = new ServiceHost(this);
                _host.AddServiceEndpoint(typeof(IMessagingQueueService), new NetTcpBinding(), _address);
                _host.Open();
                // A due time of zero runs the first Subscribe at once on a thread-pool thread, so
                // Start returns before the server has answered. A failure is only logged and is
                // retried on the next tick.
                _pingTimer = new Timer(state => Subscribe(), null, 0, PingMilliseconds);
            }

            // A Start that returns early never reaches this point, so the list holds each started
            // watcher once.
            lock (_startedWatchers)
            {
                _startedWatchers.Add(this);
            }
        }

        /// <summary>
        /// Unsubscribes and closes the message queue of this watcher.
        /// </summary>
        public void Stop()
        {
            lock (_lock)
            {
                if (_host == null)
                {
                    return;
                }

                // The timer is disposed first, so no new ping starts while unsubscribing and
                // closing.
                _pingTimer.Dispose();
                _pingTimer = null;
                if (_subscriptionID != Guid.Empty)
                {
                    try
                    {
                        Call<IMessagingService>("Messaging", service => service.Unsubscribe(new UnsubscribeRequest { SubscriptionID = _subscriptionID, ClientName = ClientName }));
                    }
                    catch (Exception ex)
                    {
                        // A failed unsubscribe is logged rather than thrown, so the host is still
                        // closed.
                        _log.Trace("Unable to unsubscribe from the messages of {0}. Details: {1}", MessageServer, ex.FlattenMessage());
                    }
                    _subscriptionID = Guid.Empty;
                }

                try
                {
                    // Close can throw, for example on a faulted host; Abort then tears the host
                    // down without the graceful shutdown.
                    _host.Close();
                }
                catch (Exception)
                {
                    _host.Abort();
                }
                _host = null;
            }

            lock (_startedWatchers)
            {
                _startedWatchers.Remove(this);
            }
        }

        /// <summary>
        /// Stops every started watcher (at application exit).
        /// </summary>
        public static void DisposeMessageWatchServices()
        {
            List<MessageWatcher> watchers;
            lock (_startedWatchers)
            {
                // The list is copied under the lock because each Stop removes its watcher from it,
                // and enumerating the list directly while it changes would throw.
                watchers = _startedWatchers.ToList();
            }

            foreach (var watcher in watchers)
            {
                watcher.Stop();
            }
        }

        /// <summary>
        /// Reads the newest stored messages of the watched sources, newest first.
        /// </summary>
        public List<IntegrationMessage> ReadMessageLog(int count)
        {
            GetMessagesResponse response = null;
            // Unlike Subscribe, this does not catch, so a failed call reaches the caller. An empty
            // source list is sent as null, and a non-empty one is sent as a copy.
            Call<ILoggingService>("Logging", service => response = service.GetMessages(new GetMessagesRequest
            {
                RecordsToRetrieve = count,
                ServiceSourcesToLoad = ServiceSourcesToWatch.Count == 0 ? null : ServiceSourcesToWatch.ToList()
            }));

            if (response == null || response.Messages == null)
            {
                return new List<IntegrationMessage>();
            }

            // Null headers and headers without a message are skipped, so the result may hold fewer
            // than count messages.
            return response.Messages.Where(header => header != null && header.Message != null).Select(header => ToIntegrationMessage(header.Message)).ToList();
        }

        /// <summary>
        /// The message as the message views show it.
        /// </summary>
        public static IntegrationMessage ToIntegrationMessage(AutomationMessageContract message)
        {
            // Null strings become empty. Severity and message type are cast by numeric value, so
            // the enums on both sides must keep matching numbers.
            return new IntegrationMessage
            {
                MessageID = message.MessageID,
                MessageTimestamp = message.MessageTimestamp,
                MessageTimestampTicks = message.MessageTimestampTicks,
                MessageNumber = message.MessageNumber,
                SeverityLevel = (IntegrationMessageSeverityLevel)message.SeverityLevel,
                Message = message.Message ?? string.Empty,
                User = message.User ?? string.Empty,
                MachineName = message.MachineName ?? string.Empty,
                Source = message.Source ?? string.Empty,
                ActionGUID = message.ActionGUID,
                ParentGUID = message.ParentGUID,
                IntegrationGUID = message.IntegrationGUID,
                ConnectionGUID = message.ConnectionGUID,
                IntegrationEventGUID = message.IntegrationEventGUID,
                IntegrationFileGUID = message.IntegrationFileGUID,
                ActionName = message.ActionName ?? string.Empty,
                IntegrationName = message.IntegrationName ?? string.Empty,
                IntegrationFileName = message.IntegrationFileName ?? string.Empty,
                ServiceSource = message.ServiceSource ?? string.Empty,
                ServiceInstanceName = message.ServiceInstanceName ?? string.Empty,
                MessageType = (IntegrationMessageType)message.MessageType,
                IntegrationActionStateCompressed = message.IntegrationActionState ?? string.Empty
            };
        }

        #region IMessagingQueueService

        void IMessagingQueueService.SubmitMessage(AutomationMessageHeaderContract message)
        {
            // Copying the event first keeps a handler that is removed between the check and the
            // call from causing a null invocation.
            var received = MessageReceived;
            if (message != null && message.Message != null && received != null)
            {
                received(ToIntegrationMessage(message.Message));
            }
        }

        void IMessagingQueueService.RefreshMessagesOnClient(RefreshMessagesOnClientRequest request)
        {
            var refreshed = MessagesRefreshed;
            if (refreshed != null)
            {
                refreshed();
            }
        }

        #endregion

        /// <summary>
        /// Machine name and user name joined by a backslash, sent with every subscribe, ping and
        /// unsubscribe.
        /// </summary>
        private string ClientName
        {
            get { return string.Format("{0}\\{1}", Environment.MachineName, Environment.UserName); }
        }

        /// <summary>
        /// Subscribes, or renews the subscription (which also makes a restarted server know this
        /// watcher again).
        /// </summary>
        private void Subscribe()
        {
            try
            {
                // The sources are read again and sent on every tick, so edits to
                // ServiceSourcesToWatch reach the server with the next ping.
                var sources = ServiceSourcesToWatch.Count == 0 ? null : ServiceSourcesToWatch.ToList();
                if (_subscriptionID == Guid.Empty)
                {
                    // The returned ID is kept; if this call fails, the ID stays empty and the next
                    // tick subscribes again.
                    Call<IMessagingService>("Messaging", service => _subscriptionID = service.Subscribe(new SubscribeRequest { Address = _address, ServiceSourcesToWatch = sources, ClientName = ClientName }).SubscriptionID);
                }
                else
                {
                    Call<IMessagingService>("Messaging", service => service.Ping(new PingRequest { SubscriptionID = _subscriptionID, Address = _address, ServiceSourcesToWatch = sources, ClientName = ClientName }));
                }
            }
            catch (Exception ex)
            {
                _log.Trace("Unable to subscribe to the messages of {0}. Details: {1}", MessageServer, ex.FlattenMessage());
            }
        }

        /// <summary>
        /// Builds a new factory and channel for each single call and closes both after it. On any
        /// failure, including one inside the call itself, the factory is aborted and the exception
        /// is rethrown for the caller to handle.
        /// </summary>
        private void Call<T>(string serviceName, Action<T> call)
        {
            var address = string.Format("net.tcp://{0}:{1}/Integration/{2}", MessageServer, MessageServerPort, serviceName);
            var factory = new ChannelFactory<T>(new NetTcpBinding(), new EndpointAddress(address));
            try
            {
                T channel = factory.CreateChannel();
                call(channel);
                ((IClientChannel)channel).Close();
                factory.Close();
            }
            catch
            {
                factory.Abort();
                throw;
            }
        }

        private static int GetFreePort()
        {
            // Port 0 lets the operating system pick a free port; the listener is stopped at once
            // so the WCF host can bind that port.
            var listener = new TcpListener(IPAddress.Any, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
