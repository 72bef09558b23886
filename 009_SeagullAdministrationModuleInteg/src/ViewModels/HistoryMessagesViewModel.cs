namespace Seagull.Administration.Module.IntegrationService.ViewModels
{
    using System;
    using Caliburn.Micro;
    using Ninject;
    using Seagull.Administration.Interfaces;
    using Seagull.IntegrationUI.Management.ViewModels;
    using Seagull.IntegrationUI.Management.ViewModels.Messages;
    using Seagull.IntegrationUI.Messaging;
    using Seagull.Framework.Logging;
    using Seagull.Framework.Utility;
    using Seagull.Security.SecurityCenter;
  
    /// <summary>
    /// Add view model for Message History page.
    /// </summary>
    public class HistoryMessagesViewModel : AdministrationModuleScreen<MainViewModel>, IHandle<CollectionsChangedMessage>
    {
        /// <summary>
        /// The _log
        /// </summary>
        private static Log _log = new Log();

        /// <summary>
        /// The _integration dashboard view model
        /// </summary>
        private readonly MainIntegrationDashboardViewModel _integrationDashboardViewModel;

        /// <summary>
        /// The _event aggregator
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// The _history messages view model
        /// </summary>
        private Seagull.IntegrationUI.Messaging.ViewModels.HistoryMessagesViewModel _historyMessagesViewModel;

        /// <summary>
        /// The _last integration selected
        /// </summary>
        private Guid _lastIntegrationSelected;

        /// <summary>
        /// Initializes a new instance of the <see cref="HistoryMessagesViewModel"/> class.
        /// </summary>
        [Inject]
        public HistoryMessagesViewModel()
        {
            _integrationDashboardViewModel = IoC.Get<MainIntegrationDashboardViewModel>();

            // The filter list comes from the dashboard view model, so the history page lists the
            // same integrations as the dashboard.
            _historyMessagesViewModel = new Seagull.IntegrationUI.Messaging.ViewModels.HistoryMessagesViewModel(IoC.Get<MessageWatcher>());
            _historyMessagesViewModel.HistoryFilterItems = _integrationDashboardViewModel.HistoryFilterItems;

            _eventAggregator = IoC.Get<IEventAggregator>();

            // Ties the child's activation, deactivation and closing to this screen.
            _historyMessagesViewModel.ConductWith(this);

            InitializationInProgress = true; // Begin "Setting Properties"

            DisplayName = Properties.Resources.ModuleTitle_MessageHistory;
            Category = AdministrationModuleCategories.IntegrationServiceCategory;
            Editions = Security.Licensing.BarTenderEditions.Automation.OrAbove();
            PageId = @"Integrations\MessageHistory";
            SortKey = "000";

            HelpPath = this.GetHelpPath();
            HelpKeyword = @"Int_MessageHistory.html";

            IsRoot = false;

            InitializationInProgress = false; // End "Setting Properties"

            // Subscribed last, after every field is set, so Handle never sees a half-built
            // instance.
            _eventAggregator.Subscribe(this);
        }

        /// <summary>
        /// Gets the messages view model.
        /// </summary>
        /// <value>
        /// The messages view model.
        /// </value>
        public IScreen MessagesViewModel
        {
            get { return _historyMessagesViewModel; }
        }

        /// <summary>
        /// Called when [activate].
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            // Monitors run only while this page is active; OnDeactivate stops them again.
            _integrationDashboardViewModel.StartMonitors();
            // Filter items are re-read on every activation, not only when a
            // CollectionsChangedMessage arrives.
            _historyMessagesViewModel.HistoryFilterItems = _integrationDashboardViewModel.HistoryFilterItems;
            // Restores the integration saved in OnDeactivate; on first activation this is
            // Guid.Empty.
            _historyMessagesViewModel.SelectIntegration(_lastIntegrationSelected);
            NotifyOfPropertyChange(() => MessagesViewModel);
        }

        /// <summary>
        /// Called when [deactivate].
        /// </summary>
        /// <param name="close">if set to <c>true</c> [close].</param>
        protected override void OnDeactivate(bool close)
        {
            _integrationDashboardViewModel.StopMonitors();
            base.OnDeactivate(close);
            // With nothing selected the previously saved GUID is kept, not cleared.
            if (_historyMessagesViewModel.SelectedHistoryFilterItem != null)
            {
                _lastIntegrationSelected = _historyMessagesViewModel.SelectedHistoryFilterItem.IntegrationGUID;
            }
        }

        /// <summary>
        /// Gets the help path.
        /// </summary>
        /// <returns></returns>
        private string GetHelpPath()
        {
            return HelpUtility.GetLocalizedHelpFilePath("Help\\AdminConsole.chm");
        }

        /// <summary>
        /// Handles the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Handle(CollectionsChangedMessage message)
        {
            // A null message is ignored.
            if (message == null)
                return;

            _historyMessagesViewModel.HistoryFilterItems = _integrationDashboardViewModel.HistoryFilterItems;
            NotifyOfPropertyChange(() => _historyMessagesViewModel.HasNoHistoryFilterItems);
            NotifyOfPropertyChange(() => _historyMessagesViewModel.HasHistoryFilterItems);
        }
    }
}
