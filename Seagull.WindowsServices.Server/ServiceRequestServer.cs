/*
 * Runs a named-pipe server that lets clients query, watch and control Windows services through the
 * service control manager. Connect and disconnect keep a set of watched service names for each
 * connection. Each request is answered from OnClientMessage, and start, stop and restart run on a
 * task. Run blocks, polling every watched service once a second and pushing a status only when it
 * differs from the last one sent for that service. _lock guards the subscription table, the
 * last-sent table and the connection count, while status queries and pipe writes happen outside
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using NamedPipeWrapper;
using Seagull.WindowsServices.Common;
using Seagull.WindowsServices.Interfaces;

namespace Seagull.WindowsServices.Server
{
    /// <summary>
    /// Answers service requests with the service control manager: a status request and a
    /// subscription are answered at once with the service's status; start, stop and restart are
    /// answered with the status after the command, or with the command's error. While a client is
    /// subscribed to a service, every change of its status is sent to it.
    /// </summary>
    internal class ServiceRequestServer
    {
        /// <summary>
        /// Win32 error code compared with the inner Win32Exception in GetStatus, to tell a missing
        /// service from other read failures.
        /// </summary>
        private const int ErrorServiceDoesNotExist = 1060;
        /// <summary>
        /// Serves both as the wait slice of Run and as the polling period of SendChanges, so a
        /// status change reaches subscribers about a second later, plus query time.
        /// </summary>
        private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(1);
        /// <summary>
        /// How long a restart waits for Stopped. If the wait runs out, WaitForStatus throws and the
        /// command is answered with an error.
        /// </summary>
        private static readonly TimeSpan RestartTimeout = TimeSpan.FromSeconds(30);

        private readonly NamedPipeServer<ServiceRequest, ServiceResponse> _server;
        private readonly object _lock = new object();
        /// <summary>
        /// The keys are the live connections. Each value holds the service names that connection
        /// watches, with repeated subscriptions collapsed by the HashSet.
        /// </summary>
        private readonly Dictionary<NamedPipeConnection<ServiceRequest, ServiceResponse>, HashSet<string>> _subscriptions =
            new Dictionary<NamedPipeConnection<ServiceRequest, ServiceResponse>, HashSet<string>>();
        /// <summary>
        /// Shared by all clients and keyed only by service name, so each service's status is
        /// compared once per poll, not once per subscriber.
        /// </summary>
        private readonly Dictionary<string, ServiceResponse> _lastSent = new Dictionary<string, ServiceResponse>();
        /// <summary>
        /// Set only when a disconnect brings _connections to zero, so Run keeps serving until at
        /// least one client has connected and then all have left.
        /// </summary>
        private readonly ManualResetEvent _allGone = new ManualResetEvent(false);
        private int _connections;

        public ServiceRequestServer(string pipeName, PipeSecurity security)
        {
            _server = new NamedPipeServer<ServiceRequest, ServiceResponse>(pipeName, security);
            _server.ClientConnected += OnClientConnected;
            _server.ClientDisconnected += OnClientDisconnected;
            _server.ClientMessage += OnClientMessage;
        }

        /// <summary>
        /// Serves until the last client has disconnected.
        /// </summary>
        public void Run()
        {
            _server.Start();
            // WaitOne returns false on timeout, so the loop polls once per interval and ends as
            // soon as _allGone is set.
            while (!_allGone.WaitOne(PollInterval))
            {
                SendChanges();
            }
        }

        private void OnClientConnected(NamedPipeConnection<ServiceRequest, ServiceResponse> connection)
        {
            lock (_lock)
            {
                _connections++;
                // An empty set is made here so that later subscribe requests from this connection
                // can index it directly.
                _subscriptions[connection] = new HashSet<string>();
            }
        }

        private void OnClientDisconnected(NamedPipeConnection<ServiceRequest, ServiceResponse> connection)
        {
            lock (_lock)
            {
                _subscriptions.Remove(connection);
                // Decremented under the same lock as the increment in OnClientConnected, so the
                // count stays consistent across threads.
                if (--_connections == 0)
                {
                    _allGone.Set();
                }
            }
        }

        private void OnClientMessage(NamedPipeConnection<ServiceRequest, ServiceResponse> connection, ServiceRequest request)
        {
            switch (request.RequestType)
            {
                case ServiceRequestType.SubscribeToStatusUpdates:
                    // The status is read before the lock is taken, so the controller query never
                    // holds _lock.
                    var status = GetStatus(request.ServiceName);
                    lock (_lock)
                    {
                        _subscriptions[connection].Add(request.ServiceName);
                        // Recording the status sent here keeps the next poll from sending it again
                        // when nothing has changed.
                        _lastSent[request.ServiceName] = status;
                    }
                    connection.PushMessage(status);
                    break;
                case ServiceRequestType.GetServiceStatus:
                    connection.PushMessage(GetStatus(request.ServiceName));
                    break;
                case ServiceRequestType.StartService:
                case ServiceRequestType.StopService:
                case ServiceRequestType.RestartService:
                    // A restart waits for the service to stop; requests of the meantime are still answered.
                    Task.Run(() => Send(connection, Control(request)));
                    break;
            }
        }

        /// <summary>
        /// Runs on a pool task. On success it returns the fresh status. Any exception from the
        /// command or the wait becomes a response with the status read afterwards, HasServiceError
        /// set and the exception's message.
        /// </summary>
        private static ServiceResponse Control(ServiceRequest request)
        {
            try
            {
                using (var controller = new ServiceController(request.ServiceName))
                {
                    switch (request.RequestType)
                    {
                        case ServiceRequestType.StartService:
                            controller.Start();
                            break;
                        case ServiceRequestType.StopService:
                            controller.Stop();
                            break;
                        default:
                            controller.Stop();
                            // Restart is Stop, then a wait of up to RestartTimeout for Stopped,
                            // then Start. If the wait throws, Start is not attempted.
                            controller.WaitForStatus(ServiceControllerStatus.Stopped, RestartTimeout);
                            controller.Start();
                            break;
                    }
                }
                return GetStatus(request.ServiceName);
            }
            catch (Exception e)
            {
                var status = GetStatus(request.ServiceName);
                // Keeps the installed flag and status from the follow-up read but takes the error
                // flag and message from the command. For example, starting a service that is
                // already running gives Running plus the controller's message.
                return new ServiceResponse(request.ServiceName, status.IsServiceInstalled, status.ServiceStatus, true, e.Message);
            }
        }

        /// <summary>
        /// A service that does not exist is reported not installed and Unavailable; a status that
        /// cannot be read is reported as Failed, with the reason.
        /// </summary>
        private static ServiceResponse GetStatus(string serviceName)
        {
            try
            {
                using (var controller = new ServiceController(serviceName))
                {
                    // Reading Status is what queries the service control manager, and it can
                    // throw.
                    return new ServiceResponse(serviceName, true, ToControllerStatus(controller.Status), false, string.Empty);
                }
            }
            catch (Exception e)
            {
                // A missing service surfaces as an exception whose inner Win32Exception carries
                // the native code. Every other failure, including one without that inner
                // exception, is reported as installed and Failed, with the message.
                var win32 = e.InnerException as Win32Exception;
                if (win32 != null && win32.NativeErrorCode == ErrorServiceDoesNotExist)
                {
                    return new ServiceResponse(serviceName, false, WindowsServiceControllerStatus.Unavailable, false, string.Empty);
                }
                return new ServiceResponse(serviceName, true, WindowsServiceControllerStatus.Failed, true, e.Message);
            }
        }

        private static WindowsServiceControllerStatus ToControllerStatus(ServiceControllerStatus status)
        {
            switch (status)
            {
                case ServiceControllerStatus.StartPending:
                    return WindowsServiceControllerStatus.Starting;
                case ServiceControllerStatus.StopPending:
                    return WindowsServiceControllerStatus.Stopping;
                case ServiceControllerStatus.Running:
                    return WindowsServiceControllerStatus.Running;
                case ServiceControllerStatus.ContinuePending:
                    return WindowsServiceControllerStatus.ContinuePending;
                case ServiceControllerStatus.PausePending:
                    return WindowsServiceControllerStatus.PausePending;
                case ServiceControllerStatus.Paused:
                    return WindowsServiceControllerStatus.Paused;
                // Stopped and any value not listed above both map to Stopped.
                default:
                    return WindowsServiceControllerStatus.Stopped;
            }
        }

        /// <summary>
        /// Sends each subscribed service's status to its subscribers when it differs from the last
        /// one sent.
        /// </summary>
        private void SendChanges()
        {
            List<KeyValuePair<NamedPipeConnection<ServiceRequest, ServiceResponse>, string[]>> subscriptions;
            lock (_lock)
            {
                // Copies each set to an array under the lock, so the rest of the poll works on a
                // snapshot while clients may subscribe or disconnect.
                subscriptions = _subscriptions.Select(s => new KeyValuePair<NamedPipeConnection<ServiceRequest, ServiceResponse>, string[]>(s.Key, s.Value.ToArray())).ToList();
            }

            // Distinct queries each watched service once per poll. For example, two clients on
            // service A and one on B give two status reads.
            foreach (var serviceName in subscriptions.SelectMany(s => s.Value).Distinct())
            {
                var status = GetStatus(serviceName);
                lock (_lock)
                {
                    ServiceResponse last;
                    // Compares the installed flag, status, error flag and message field by field,
                    // and a change in any one of them is sent.
                    if (_lastSent.TryGetValue(serviceName, out last) && last.ServiceStatus == status.ServiceStatus &&
                        last.IsServiceInstalled == status.IsServiceInstalled && last.HasServiceError == status.HasServiceError &&
                        last.ServiceMessage == status.ServiceMessage)
                    {
                        continue;
                    }
                    // Updated before sending, so a send that fails is not retried on the next
                    // poll.
                    _lastSent[serviceName] = status;
                }

                // Uses the snapshot, so a client that subscribed after the snapshot was taken
                // hears of this service first through its subscribe reply.
                foreach (var subscription in subscriptions.Where(s => s.Value.Contains(serviceName)))
                {
                    Send(subscription.Key, status);
                }
            }
        }

        /// <summary>
        /// A client that has gone meanwhile is left to its disconnect.
        /// </summary>
        private static void Send(NamedPipeConnection<ServiceRequest, ServiceResponse> connection, ServiceResponse response)
        {
            // Only IOException and ObjectDisposedException are swallowed. Any other exception from
            // PushMessage reaches the caller.
            try
            {
                connection.PushMessage(response);
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
