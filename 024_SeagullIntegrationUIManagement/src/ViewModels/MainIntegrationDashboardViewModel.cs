/*
 * Caliburn.Micro conductor that switches its single active screen between an integration page and
 * a service-error page. Each connected instance gets an IntegrationServer in
 * IntegrationServerCollection and an IntegrationFileChangeMonitor, whose change callback reruns
 * RefreshAllContent on the UI thread. ShowContent decides which page to show for the active server
 * and fires the host's stopped or running callback when the service state changes. ShowIntegration
 * then points the shared child view models at the chosen file and integration. Activation enables
 * the monitors, deactivation pauses them, and closing cancels them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Ninject;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.IntegrationUI.Management.Models;
using Seagull.IntegrationUI.Management.ViewModels.Messages;
using Seagull.IntegrationUI.Messaging.ViewModels;

namespace Seagull.IntegrationUI.Management.ViewModels
{
    /// <summary>
    /// The integration dashboard: connects to integration service instances, lists their
    /// integration files and integrations, and shows the page of the chosen integration, or the
    /// no-service page while the instance does not answer. While the monitors run, a change of
    /// the service's files reloads the content.
    /// </summary>
    public class MainIntegrationDashboardViewModel : Conductor<IScreen>, IHandle<SelectIntegrationMessage>
    {
        /// <summary>
        /// Passed to each monitor as its frame interval.
        /// </summary>
        private const int MonitorFrameMilliseconds = 5000;
        private static Log _log = new Log();
        private readonly IEventAggregator _eventAggregator;
        private readonly List<IntegrationFileChangeMonitor> _monitors = new List<IntegrationFileChangeMonitor>();
        private IntegrationsPageViewModel _integrationsPageViewModel;
        private ServiceConnectionErrorViewModel _serviceConnectionErrorViewModel;
        /// <summary>
        /// Null until ShowContent first runs, so the first state seen fires neither callback; after
        /// that, only a change of state does.
        /// </summary>
        private bool? _isServiceRunning;

        [Inject]
        public MainIntegrationDashboardViewModel()
        {
            // Dependencies come from Caliburn's IoC locator rather than from constructor
            // parameters; subscribing here is what routes SelectIntegrationMessage to Handle.
            _eventAggregator = IoC.Get<IEventAggregator>();
            _eventAggregator.Subscribe(this);
            IntegrationServerCollection = new IntegrationServerCollection(IoC.Get<IKernel>());
            // Copied into the integration page's view model on each ShowIntegration.
            ShowNavigationButton = true;
        }

        public AppSource AppSource { get; set; }

        public bool ShowNavigationButton { get; set; }

        /// <summary>
        /// Called when the active instance stops answering.
        /// </summary>
        public System.Action OnIntegrationServiceStopped { get; set; }

        /// <summary>
        /// Called when the active instance answers again.
        /// </summary>
        public System.Action OnIntegrationServiceRunning { get; set; }

        public IntegrationServerCollection IntegrationServerCollection { get; private set; }

        public IntegrationFileCollectionViewModel IntegrationFileCollectionViewModel { get; private set; }

        public IntegrationCollectionViewModel IntegrationCollectionViewModel { get; private set; }

        /// <summary>
        /// The integrations of all connected instances, for limiting the message history.
        /// </summary>
        public List<HistoryFilterItem> HistoryFilterItems
        {
            // Built anew on every read by flattening each server's history filter list.
            get { return IntegrationServerCollection.SelectMany(server => server.IntegrationFileCollection.HistoryFilterList).ToList(); }
        }

        /// <summary>
        /// Connects to the instances for the administration console.
        /// </summary>
        public void InitializeForAdminConsole(List<IntegrationServiceConnectionInfo> serviceConnectionInfoList)
        {
            // AppSource must be set before the first ShowIntegration, which creates the page with
            // it.
            AppSource = AppSource.AdminConsole;
            foreach (var serviceConnectionInfo in serviceConnectionInfoList)
            {
                Connect(serviceConnectionInfo);
            }
            // Content is shown once, after every instance is connected.
            ShowContent();
        }

        /// <summary>
        /// Connects to the instance the integration builder tests on; a connection made before is
        /// read again.
        /// </summary>
        public void InitializeForIntegrationBuilder(IntegrationServiceConnectionInfo serviceConnectionInfo)
        {
            AppSource = AppSource.IntegrationBuilder;
            // Address and instance name decide whether the instance is already connected, so a
            // second call adds no second server or monitor.
            if (FindServer(serviceConnectionInfo) == null)
            {
                Connect(serviceConnectionInfo);
            }
            RefreshAllContent();
        }

        /// <summary>
        /// Shows the page of an integration of a file of the instance.
        /// </summary>
        public void SelectIntegration(IntegrationServiceConnectionInfo serviceConnectionInfo, Guid integrationFileGUID, Guid integrationGUID)
        {
            var server = FindServer(serviceConnectionInfo);
            if (server == null)
            {
                return;
            }

            // A missing file or integration passes null on, which updates the integration list but
            // leaves the current page as it is.
            var integrationFile = server.IntegrationFileCollection.FirstOrDefault(file => file.GUID == integrationFileGUID);
            var integration = integrationFile == null ? null : integrationFile.IntegrationCollection.FirstOrDefault(item => item.GUID == integrationGUID);
            ShowIntegration(server, integrationFile, integration);
        }

        public void Handle(SelectIntegrationMessage message)
        {
            if (message == null || message.Integration == null)
            {
                return;
            }

            foreach (var server in IntegrationServerCollection)
            {
                var integrationFile = server.IntegrationFileCollection.FirstOrDefault(file => file.GUID == message.Integration.IntegrationFileGUID);
                if (integrationFile != null)
                {
                    // The first server holding the file wins. The loaded integration with the same
                    // GUID is preferred, else the message's own object is used. If no server has
                    // the file, nothing happens.
                    ShowIntegration(server, integrationFile, integrationFile.IntegrationCollection.FirstOrDefault(item => item.GUID == message.Integration.GUID) ?? message.Integration);
                    return;
                }
            }
        }

        /// <summary>
        /// Reads the files of every instance again, tells who listens that the collections changed
        /// and shows the content anew.
        /// </summary>
        public void RefreshAllContent()
        {
            foreach (var server in IntegrationServerCollection)
            {
                // Each server is refreshed on its own, so a failing instance is logged and the
                // rest still reload.
                try
                {
                    server.RefreshConnection();
                }
                catch (Exception ex)
                {
                    _log.Error("Unable to refresh integration server {0}. Details: {1}", server.ServiceConnectionInfo, ex.FlattenMessage());
                }
            }

            // Published after all servers have reloaded, so listeners see the new collections.
            _eventAggregator.Publish(new CollectionsChangedMessage());
            ShowContent();
        }

        /// <summary>
        /// Watches the files of every instance for changes.
        /// </summary>
        public void StartMonitors()
        {
            foreach (var monitor in _monitors)
            {
                monitor.Enabled = true;
            }
        }

        /// <summary>
        /// Pauses the watching.
        /// </summary>
        public void StopMonitors()
        {
            foreach (var monitor in _monitors)
            {
                monitor.Enabled = false;
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            StartMonitors();
        }

        protected override void OnDeactivate(bool close)
        {
            // The monitors are paused on every deactivation; only a close cancels and drops them,
            // so a later activation has none left to resume.
            StopMonitors();
            if (close)
            {
                foreach (var monitor in _monitors)
                {
                    monitor.Cancel();
                }
                _monitors.Clear();
            }
            base.OnDeactivate(close);
        }

        private void Connect(IntegrationServiceConnectionInfo serviceConnectionInfo)
        {
            var server = IntegrationServerCollection.Connect(serviceConnectionInfo);
            var monitor = new IntegrationFileChangeMonitor();
            // The change callback goes through Execute.OnUIThread so that RefreshAllContent runs
            // on the UI thread; monitoring errors are only logged.
            monitor.Monitor(server, serviceConnectionInfo, IntegrationFileChangeMonitor.MonitorMethod.Union, MonitorFrameMilliseconds,
                            () => Execute.OnUIThread(RefreshAllContent),
                            ex => _log.Error("Unable to monitor integration server {0}. Details: {1}", serviceConnectionInfo, ex.FlattenMessage()));
            _monitors.Add(monitor);
        }

        private IntegrationServer FindServer(IntegrationServiceConnectionInfo serviceConnectionInfo)
        {
            // Matches address and instance name ignoring case; the port is not compared.
            return IntegrationServerCollection.FirstOrDefault(server => server.ServiceConnectionInfo != null
                && string.Equals(server.ServiceConnectionInfo.Address, serviceConnectionInfo.Address, StringComparison.OrdinalIgnoreCase)
                && string.Equals(server.ServiceConnectionInfo.ServiceInstanceName, serviceConnectionInfo.ServiceInstanceName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Shows the active instance: its files and integrations and the page of its active
        /// integration, or the no-service page; tells the host when the instance started or
        /// stopped answering.
        /// </summary>
        private void ShowContent()
        {
            var server = IntegrationServerCollection.ActiveItem;
            // Running needs an active server, a service client on its file collection and a
            // positive check by the connection monitor.
            var isServiceRunning = server != null && server.IntegrationFileCollection.ServiceClient != null
                                   && IntegrationServiceConnectionMonitor.IsServiceRunning(server.ServiceConnectionInfo);
            var wasServiceRunning = _isServiceRunning;
            _isServiceRunning = isServiceRunning;

            // For example, a first call finds the service down: the error page shows and the
            // previous state is null, so no callback fires. The next call finds it up and the
            // previous state is false, so OnIntegrationServiceRunning fires.
            if (!isServiceRunning)
            {
                if (_serviceConnectionErrorViewModel == null)
                {
                    _serviceConnectionErrorViewModel = new ServiceConnectionErrorViewModel();
                }
                ActivateItem(_serviceConnectionErrorViewModel);
                if (wasServiceRunning == true && OnIntegrationServiceStopped != null)
                {
                    OnIntegrationServiceStopped();
                }
                return;
            }

            // The child view models are made once and conducted with this screen, so they follow
            // its activation; from then on only their collection is swapped.
            if (IntegrationFileCollectionViewModel == null)
            {
                IntegrationFileCollectionViewModel = new IntegrationFileCollectionViewModel(server.IntegrationFileCollection);
                IntegrationFileCollectionViewModel.ConductWith(this);
                IntegrationCollectionViewModel = new IntegrationCollectionViewModel();
                IntegrationCollectionViewModel.ConductWith(this);
                NotifyOfPropertyChange(() => IntegrationFileCollectionViewModel);
                NotifyOfPropertyChange(() => IntegrationCollectionViewModel);
            }
            IntegrationFileCollectionViewModel.ModelCollection = server.IntegrationFileCollection;

            var integrationFile = server.IntegrationFileCollection.ActiveItem;
            // Restores the file and integration that were active on this server.
            ShowIntegration(server, integrationFile, integrationFile == null ? null : integrationFile.IntegrationCollection.ActiveItem);

            if (wasServiceRunning == false && OnIntegrationServiceRunning != null)
            {
                OnIntegrationServiceRunning();
            }
        }

        private void ShowIntegration(IntegrationServer server, IntegrationFile integrationFile, Integration integration)
        {
            if (IntegrationCollectionViewModel != null)
            {
                // The integration list follows the file even when no integration is selected; a
                // null file empties it.
                IntegrationCollectionViewModel.IntegrationCollection = integrationFile == null ? null : integrationFile.IntegrationCollection;
            }

            if (integrationFile == null || integration == null)
            {
                return;
            }

            // Marking the integration active lets ShowContent reopen it after a refresh.
            integrationFile.IntegrationCollection.ActiveItem = integration;
            if (_integrationsPageViewModel == null)
            {
                // Created once with the AppSource of that moment; later changes of AppSource are
                // not passed to it.
                _integrationsPageViewModel = new IntegrationsPageViewModel(AppSource);
            }
            _integrationsPageViewModel.IntegrationViewModel.ShowNavigationButton = ShowNavigationButton;
            _integrationsPageViewModel.SelectIntegrationFile(integrationFile, integration, server);
            ActivateItem(_integrationsPageViewModel);
        }
    }
}
