/*
 * Presents one Windows service to the view. It copies status and message from a
 * ServiceControlClient, forwards start, stop and restart to it, and derives a state index,
 * progress visibility and row visibility from the status. The client's PropertyChanged events are
 * either re-raised under the same name for pass-through properties or copied into local notifying
 * fields. Status monitoring runs only while the screen is active: OnActivate starts it, and
 * OnDeactivate cancels and disposes its token source.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Windows;
using Caliburn.Micro;
using Seagull.WindowsServices;
using Seagull.WindowsServices.Client;
using Seagull.WindowsServices.Interfaces;
using Seagull.Framework.Utility;
using Seagull.Wpf.Mvvm;

namespace Seagull.Administration.Module.WindowsServices.ViewModels
{
    public class WindowsServiceControllerViewModel : Screen
    {
        /// <summary>
        /// Non-null only between OnActivate and OnDeactivate.
        /// </summary>
        CancellationTokenSource _monitorServiceCancelSource;
        readonly ServiceControlClient _client;
        /// <summary>
        /// Client property names that this class exposes under identical names, so their change
        /// events can be re-raised unchanged.
        /// </summary>
        readonly string[] _propNames;
        readonly AutoNotifyProperty<Visibility> _serviceVisibility;
        readonly AutoNotifyProperty<WindowsServiceControllerStatus> _serviceStatus;
        readonly AutoNotifyProperty<string> _serviceMessage;

        /// <summary>
        /// Status and message start as the client's; the row stays collapsed until the client
        /// reports the service installed.
        /// </summary>
        public WindowsServiceControllerViewModel(string serviceName, string serviceTitle, string serviceDescription, ServiceControlClient client)
        {
            ServiceName = serviceName;
            ServiceTitle = serviceTitle;
            ServiceDescription = serviceDescription;
            _client = client;
            _propNames = new[]
                             {
                                 PropertyUtility.GetPropertyName(() => _client.StatusString),
                                 PropertyUtility.GetPropertyName(() => _client.CanStartService),
                                 PropertyUtility.GetPropertyName(() => _client.CanStopService),
                                 PropertyUtility.GetPropertyName(() => _client.CanRestartService)
                             };
            _serviceVisibility = new AutoNotifyProperty<Visibility>(() => ServiceVisibility, NotifyOfPropertyChange, true);
            _serviceStatus = new AutoNotifyProperty<WindowsServiceControllerStatus>(() => ServiceStatus, NotifyOfPropertyChange, true);
            _serviceMessage = new AutoNotifyProperty<string>(() => ServiceMessage, NotifyOfPropertyChange, true);

            ServiceStatus = _client.ServiceStatus;
            ServiceMessage = _client.ServiceMessage;
            // At construction, visibility follows IsServiceInstalled alone; later updates in
            // OnClientPropertyChanged decide it from ServiceStatus instead.
            ServiceVisibility = _client.IsServiceInstalled ? Visibility.Visible : Visibility.Collapsed;
            _client.PropertyChanged += OnClientPropertyChanged;
        }

        void OnClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var propertyName = e.PropertyName;
            // Pass-through properties read the client on every get, so re-raising the name is
            // enough for bindings to refresh.
            if (_propNames.Contains(propertyName))
            {
                NotifyOfPropertyChange(propertyName);
            }
            else if (propertyName == PropertyUtility.GetPropertyName(() => _client.ServiceStatus))
            {
                // Copied rather than passed through because the setter also raises the six
                // properties derived from status.
                ServiceStatus = _client.ServiceStatus;
            }
            else if (propertyName == PropertyUtility.GetPropertyName(() => _client.IsServiceInstalled))
            {
                if (!_client.IsServiceInstalled)
                {
                    // An uninstalled service is forced to Unavailable first, so the check below
                    // collapses the row; an installed service whose status is already Unavailable
                    // stays collapsed too. Example: installed with status Running gives Visible.
                    ServiceStatus = WindowsServiceControllerStatus.Unavailable;
                }
                ServiceVisibility = (ServiceStatus == WindowsServiceControllerStatus.Unavailable)
                                        ? Visibility.Collapsed
                                        : Visibility.Visible;
            }
            else if (propertyName == PropertyUtility.GetPropertyName(() => _client.ServiceMessage))
            {
                ServiceMessage = _client.ServiceMessage;
            }
        }

        [SuppressMessage(
            "Microsoft.Design", 
            "CA1062:Validate arguments of public methods")]
        public string ServiceName { get; private set; }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods")]
        public string ServiceTitle { get; private set; }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods")]
        public string ServiceDescription { get; private set; }

        public Visibility ServiceVisibility
        {
            get { return _serviceVisibility.Value; }
            private set { _serviceVisibility.Value = value; }
        }

        public WindowsServiceControllerStatus ServiceStatus
        {
            get { return _serviceStatus.Value; }
            set
            {
                // StatusString, the state index, the three Can guards and the progress visibility
                // all depend on status, so each is raised on every set, even when the value is
                // unchanged.
                _serviceStatus.Value = value;
                NotifyOfPropertyChange(() => StatusString);
                NotifyOfPropertyChange(() => ServiceStateIndex);
                NotifyOfPropertyChange(() => CanStartService);
                NotifyOfPropertyChange(() => CanStopService);
                NotifyOfPropertyChange(() => CanRestartService);
                NotifyOfPropertyChange(() => ProgressVisibility);
            }
        }

        public string StatusString
        {
            get { return _client.StatusString; }
        }

        public string ServiceMessage
        {
            get { return _serviceMessage.Value; }
            set
            {
                _serviceMessage.Value = value;
                // ServiceMessageVisibility is computed from the message, so it is raised here.
                NotifyOfPropertyChange(() => ServiceMessageVisibility);
            }
        }

        public Visibility ServiceMessageVisibility
        {
            get 
            { 
                // Null, empty and whitespace-only messages all collapse the message area.
                if (!String.IsNullOrWhiteSpace(ServiceMessage))
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
             }
        }

        public int ServiceStateIndex
        {
            get
            {
                // Example: Stopped gives 1, Starting or Stopping gives 2, and every other status,
                // Unavailable included, gives 3.
                switch (ServiceStatus)
                {
                    case WindowsServiceControllerStatus.Stopped:
                        return 1;
                    case WindowsServiceControllerStatus.Starting:
                    case WindowsServiceControllerStatus.Stopping:
                        return 2;
                    default:
                        return 3;
                }
            }
        }

        public Visibility ProgressVisibility
        {
            get
            {
                // Visible for the two transitional states and the two held states; any other
                // status, Unavailable included, hides it.
                switch (ServiceStatus)
                {
                    case WindowsServiceControllerStatus.Starting:
                    case WindowsServiceControllerStatus.Stopping:
                    case WindowsServiceControllerStatus.HoldIndefinitely:
                    case WindowsServiceControllerStatus.ServicePaused:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                }
            }
        }

        public bool CanStartService
        {
            // By Caliburn's naming convention this guards the StartService action; the value comes
            // from the client on each read.
            get { return _client.CanStartService; }
        }

        public bool CanStopService
        {
            get { return _client.CanStopService; }
        }

        public bool CanRestartService
        {
            get { return _client.CanRestartService; }
        }

        public void StartService()
        {
            // No checks here; the request goes straight to the client.
            _client.StartService();
        }

        public void StopService()
        {
            _client.StopService();
        }

        public void RestartService()
        {
            _client.RestartService();
        }

        protected override void OnActivate()
        {
            if (_client != null)
            {
                // The returned token source is kept so that OnDeactivate can stop the monitoring
                // it controls.
                _monitorServiceCancelSource = _client.MonitorServiceStatus();
            }
            base.OnActivate();
        }

        protected override void OnDeactivate(bool close)
        {
            if (_monitorServiceCancelSource != null)
            {
                // Cancelled, disposed and cleared, so the next activation starts a new monitor and
                // a repeated deactivation does nothing.
                _monitorServiceCancelSource.Cancel();
                _monitorServiceCancelSource.Dispose();
                _monitorServiceCancelSource = null;
            }
            base.OnDeactivate(close);
        }
    }
}
