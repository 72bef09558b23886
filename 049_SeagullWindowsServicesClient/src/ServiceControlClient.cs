/*
 * Mirrors the state of one named Windows service, as reported over a named pipe, and sends control
 * requests for that service. The constructor wires the pipe events. On connect, the client
 * subscribes to status updates, and each server message for this service overwrites the status,
 * message, error flag and installed flag under a lock. Whether start, stop or restart is allowed
 * depends on both the current status and the process wrapper's elevation, and these flags are
 * re-announced whenever either input changes. Every outgoing request first clears the previous
 * error and message under a separate lock.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Linq.Expressions;
using Caliburn.Micro;
using NamedPipeWrapper;
using Seagull.Framework.OS;
using Seagull.WindowsServices.Common;
using Seagull.Wpf.Mvvm;
using Seagull.Framework.Utility;
using Seagull.WindowsServices.Interfaces;

namespace Seagull.WindowsServices.Client
{
    public class ServiceControlClient : PropertyChangedBase, IWindowsServiceController
    {
        private readonly IProcessWrapperStatus _processStatus;
        private readonly NamedPipeClient<ServiceResponse, ServiceRequest> _pipeClient;
        /// <summary>
        /// Guards incoming server messages; outgoing requests use _methodLock instead, so reading
        /// and sending do not block each other.
        /// </summary>
        private readonly object _messageLock;
        private readonly object _methodLock;
        /// <summary>
        /// Backing stores for the four notifying properties, each built with its own property
        /// expression and NotifyOfPropertyChange.
        /// </summary>
        private readonly AutoNotifyProperty<bool> _hasServiceError;
        private readonly AutoNotifyProperty<WindowsServiceControllerStatus> _serviceStatus;
        private readonly AutoNotifyProperty<string> _serviceMessage;
        private readonly AutoNotifyProperty<bool> _isServiceInstalled;

        public ServiceControlClient(string serviceName, NamedPipeClient<ServiceResponse, ServiceRequest> pipeClient,
            IProcessWrapperStatus processStatus)
        {
            _messageLock = new object();
            _methodLock = new object();
            _hasServiceError = new AutoNotifyProperty<bool>(() => HasServiceError, NotifyOfPropertyChange, true);
            _serviceStatus = new AutoNotifyProperty<WindowsServiceControllerStatus>(() => ServiceStatus, NotifyOfPropertyChange, true);
            _serviceMessage = new AutoNotifyProperty<string>(() => ServiceMessage, NotifyOfPropertyChange, true);
            _isServiceInstalled = new AutoNotifyProperty<bool>(() => IsServiceInstalled, NotifyOfPropertyChange, true);

            ServiceName = serviceName;
            // Until the first server reply arrives the service is shown as Stopped and not
            // installed, so CanStartService is true as soon as the process is elevated.
            ServiceStatus = WindowsServiceControllerStatus.Stopped;
            IsServiceInstalled = false;

            _pipeClient = pipeClient;
            // Subscribing here means a connection made after construction triggers
            // MonitorServiceStatus through OnConnected.
            _pipeClient.ServerMessage += OnServerMessage;
            _pipeClient.Connected += OnConnected;
            _pipeClient.Disconnected += OnDisconnected;

            _processStatus = processStatus;
            _processStatus.PropertyChanged += OnProcessStatusPropertyChanged;
        }

        private void OnProcessStatusPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Elevation feeds every Can* getter, so a change to it or to IsStarted re-raises all
            // three.
            if (e.PropertyName == PropertyUtility.GetPropertyName(() => _processStatus.IsElevated) ||
                e.PropertyName == PropertyUtility.GetPropertyName(() => _processStatus.IsStarted))
            {
                NotifyOfPropertyChange(() => CanStartService);
                NotifyOfPropertyChange(() => CanStopService);
                NotifyOfPropertyChange(() => CanRestartService);
            }
        }

        /// <summary>
        /// Nothing is reset on disconnect, so the properties keep the last reported values.
        /// </summary>
        private void OnDisconnected(NamedPipeConnection<ServiceResponse, ServiceRequest> connection)
        {
        }

        private void OnConnected(NamedPipeConnection<ServiceResponse, ServiceRequest> connection)
        {
            // The returned token source is dropped here, so only the subscription request goes
            // out; the GetServiceStatus request registered on cancellation is not sent from this
            // path.
            MonitorServiceStatus();
        }

        private void OnServerMessage(NamedPipeConnection<ServiceResponse, ServiceRequest> connection,
            ServiceResponse message)
        {
            // Lock so that only one message is handled at a time
            lock (_messageLock)
            {
                // Only update status if this is the service we're monitoring
                if (message.ServiceName == ServiceName)
                {
                    // Assigning ServiceStatus also raises StatusString and the three Can*
                    // notifications through its setter.
                    ServiceStatus = message.ServiceStatus;
                    ServiceMessage = message.ServiceMessage;
                    HasServiceError = message.HasServiceError;
                    IsServiceInstalled = message.IsServiceInstalled;
                }
            }
        }

        public bool CanStartService
        {
            get
            {
                // Example: Stopped and elevated gives true; Stopped but not elevated gives false.
                return ServiceStatus == WindowsServiceControllerStatus.Stopped && _processStatus.IsElevated;
            }
        }

        public bool CanStopService
        {
            get
            {
                // Stopping is allowed from Running, Paused, PausePending or ContinuePending; any
                // other status, such as Stopped or Failed, gives false.
                bool can = ServiceStatus == WindowsServiceControllerStatus.Running ||
                    ServiceStatus == WindowsServiceControllerStatus.Paused ||
                    ServiceStatus == WindowsServiceControllerStatus.PausePending ||
                    ServiceStatus == WindowsServiceControllerStatus.ContinuePending;
                return can && _processStatus.IsElevated;
            }
        }

        public bool CanRestartService
        {
            get { return ServiceStatus == WindowsServiceControllerStatus.Running && _processStatus.IsElevated; }
        }

        private void SendMessage(ServiceRequestType requestType)
        {
            // Only allow one message at a time in order to properly retrieve any exceptions.
            lock (_methodLock)
            {
                // Clearing before the push means any error or message that arrives next belongs to
                // this request; the lock keeps two callers from interleaving their clear and push.
                HasServiceError = false;
                ServiceMessage = string.Empty;
                _pipeClient.PushMessage(new ServiceRequest(ServiceName, requestType));
            }
        }

        public string ServiceName { get; private set; }

        public bool HasServiceError
        {
            get { return _hasServiceError.Value; }

            private set { _hasServiceError.Value = value; }
        }

        public WindowsServiceControllerStatus ServiceStatus
        {
            get { return _serviceStatus.Value; }

            set
            {
                _serviceStatus.Value = value;

                // Update dependent properties
                NotifyOfPropertyChange(() => StatusString);
                NotifyOfPropertyChange(() => CanStartService);
                NotifyOfPropertyChange(() => CanStopService);
                NotifyOfPropertyChange(() => CanRestartService);
            }
        }

        public string ServiceMessage
        {
            get { return _serviceMessage.Value; }

            set { _serviceMessage.Value = value; }
        }

        public bool IsServiceInstalled
        {
            get { return _isServiceInstalled.Value; }

            private set { _isServiceInstalled.Value = value; }
        }

        /// <summary>
        /// Sends the subscription request immediately, and exceptions from it reach the caller.
        /// Cancelling the returned source sends a single GetServiceStatus request; if that send
        /// throws, the client is marked Failed, with the error flag set and the exception text as
        /// the message.
        /// </summary>
        public CancellationTokenSource MonitorServiceStatus()
        {
            var cts = new CancellationTokenSource();
            // The callback runs on the thread that calls Cancel.
            cts.Token.Register(() => {

                                          try
                                          {
                                              SendMessage(ServiceRequestType.GetServiceStatus);
                                          }
                                          catch (Exception e)
                                          {
                                              HasServiceError = true;
                                              ServiceStatus = WindowsServiceControllerStatus.Failed;
                                              ServiceMessage = e.Message;
                                          }
    
                               });
            SendMessage(ServiceRequestType.SubscribeToStatusUpdates);
            return cts;
        }

        public void StartService()
        {
            SendMessage(ServiceRequestType.StartService);
        }

        public void StopService()
        {
            SendMessage(ServiceRequestType.StopService);
        }

        public void RestartService()
        {
            SendMessage(ServiceRequestType.RestartService);
        }

        public string StatusString
        {
            // Derived from ServiceStatus, whose setter raises the change notification for this
            // property.
            get { return ServiceStatus.ToFriendlyString(); }
        }
    }
}
