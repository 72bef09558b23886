/*
 * Provides the shared view model for one integration: it keeps the Integration model, builds the
 * options-page tree shown for it, and routes content-data edits through the undo system. Derived
 * classes call AddOptionsPage to register extra pages, and CreateOptionsPageHierarchy later turns
 * those records into child pages whose view context is the view class name. GetView resolves that
 * context through the normal lookup and, for the event-data view only, falls back to the IoC
 * container. The account shown for the integration is its own valid credentials or else the
 * service account, and it is re-announced when the service status message arrives or a view
 * attaches.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Caliburn.Micro;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.SecureData.Actions;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    /// <summary>
    /// Defines the base view model class for all integrations.
    /// </summary>
    public abstract class IntegrationViewModelBase : Conductor<IScreen>, IOptionsPageViewModel, IHandle<IntegrationServiceStatusChangedMessage>
    {
        #region Fields

        /// <summary>
        /// Pages registered by derived classes, kept in registration order and read by
        /// CreateOptionsPageHierarchy; duplicates are not filtered.
        /// </summary>
        private List<IntegrationOptionsPageInfo> _integrationOptionsPageInfoList = new List<IntegrationOptionsPageInfo>();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationViewModelBase"/> class.
        /// </summary>
        /// <param name="integration">The integration used to initialize the view model.</param>
        public IntegrationViewModelBase(Integration integration)
        {
            // The suppressor scope covers only the model assignment and child view model creation,
            // and it ends before the event subscription below.
            using (UndoRedoOperation.UndoSuppressor)
            {
                Integration = integration;
                VariableListProvider = new VariableListProvider(integration);
                // Integration and VariableListProvider are already assigned here, so the child
                // constructors see them if they read them from this.
                VariablesViewModel = new IntegrationVariableOptionsViewModel(this);
                GeneralOptionsViewModel = new IntegrationGeneralOptionsViewModel(this);
            }

            // Registers this instance for IntegrationServiceStatusChangedMessage, which Handle
            // receives.
            IoC.Get<IEventAggregator>().Subscribe(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the type name of this integration.
        /// </summary>
        public string TypeName { get; protected set; }

        /// <summary>
        /// Gets the integration the view model used to initialize.
        /// </summary>
        public Integration Integration { get; private set; }

        /// <summary>
        /// Gets the variable options view model.
        /// </summary>
        public IntegrationVariableOptionsViewModel VariablesViewModel { get; private set; }

        /// <summary>
        /// Gets the general options view model.
        /// </summary>
        public virtual IntegrationGeneralOptionsViewModel GeneralOptionsViewModel { get; private set; }

        public VariableListProvider VariableListProvider { get; private set; }

        /// <summary>
        /// Returns the integration's own user name when its credentials are valid, otherwise the
        /// service account name, which may be null.
        /// </summary>
        public string CurrentAccountName
        {
            get
            {
                return (Integration.Credentials.IsValid()) ?
                    Integration.Credentials.FullUserName : ParentAccountName;
            }
        }

        public string ParentAccountName
        {
            get
            {
                string serviceAccountName = IoC.Get<BuilderIntegrationServices>().ServiceAccountName;
                // Empty or whitespace-only names become null, so callers only need a null check.
                return string.IsNullOrWhiteSpace(serviceAccountName) ? null : serviceAccountName;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Hook for derived classes with no base behavior.
        /// </summary>
        public virtual void InitializeAfterWizard()
        {
        }

        protected void AddOptionsPage(string optionsPageName, System.Type optionsPageViewClass)
        {
            // Only the simple type name is kept, not the namespace; for example, passing
            // typeof(IntegrationEventDataView) stores "IntegrationEventDataView", which GetView
            // matches.
            _integrationOptionsPageInfoList.Add(new IntegrationOptionsPageInfo(optionsPageName, optionsPageViewClass.Name));
        }

        public override object GetView(object context = null)
        {
            var viewContext = base.GetView(context);
            // The fallback runs only when the base lookup found nothing and the context text is
            // exactly "IntegrationEventDataView"; any other unresolved context returns null.
            if (viewContext == null && context != null && string.Equals(context.ToString(), "IntegrationEventDataView"))
            {
                viewContext = IoC.Get<IntegrationEventDataView>();
            }
            return viewContext;
        }

        public virtual void OnViewAttaching(object view, object context)
        {
            // Re-raises ParentAccountName so a newly attached view reads the current service
            // account.
            NotifyOfPropertyChange(() => ParentAccountName);
        }

        public virtual void OnCollectionChanged()
        {
        }

        /// <summary>
        /// Produces two roots: the integration page, which uses the general options view model, and
        /// the action group tree built from Integration.Actions.
        /// </summary>
        internal ObservableCollection<IOptionsPage> CreateOptionsPageHierarchy(OptionsPageContainerBase optionsPageContainer)
        {
            ObservableCollection<IOptionsPage> hierarchy = new ObservableCollection<IOptionsPage>();

            string integrationOptionsPageName = Resources.Integration_Options_Title_Integration;
            IntegrationOptionsPage integrationOptionsPage = new IntegrationOptionsPage(integrationOptionsPageName, this.GeneralOptionsViewModel);

            foreach (var optionsPageInfo in _integrationOptionsPageInfoList)
            {
                // Each registered page uses this view model together with its stored view class
                // name as the view context.
                integrationOptionsPage.ChildPages.Add(new IntegrationOptionsPage(optionsPageInfo.OptionsPageName, this, optionsPageInfo.OptionsPageViewContext));
            }
            // Variables is added after every registered page, so it is always the last child.
            integrationOptionsPage.ChildPages.Add(new IntegrationOptionsPage(Resources.EditPage_OptionsPageName_Variables, VariablesViewModel));
            hierarchy.Add(integrationOptionsPage);

            var actionGroupViewModel = ActionGroupViewModel.CreateActionViewModelHierarchy(Integration.Actions, null, this, optionsPageContainer) as ActionGroupViewModel;
            hierarchy.Add(actionGroupViewModel);

            return hierarchy;
        }

        public ContentDataType ContentDataType
        {
            get
            {
                return Integration.ContentData.ContentDataType;
            }
            set
            {
                // The current model value, the new value and one apply lambda go to the undo
                // system; the lambda both writes the model and raises the change notification.
                UndoRedoOperation.SubmitAndExecute<ContentDataType>(
                    Integration.ContentData.ContentDataType, value,
                    (settingValue) =>
                    {
                        Integration.ContentData.ContentDataType = settingValue;
                        NotifyOfPropertyChange(() => ContentDataType);
                    }
                );
            }
        }

        public bool DataInSoapMessage
        {
            get
            {
                return Integration.ContentData.DataInSoapMessage;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(
                    DataInSoapMessage, value,
                    (settingValue) =>
                    {
                        Integration.ContentData.DataInSoapMessage = settingValue;
                        NotifyOfPropertyChange(() => DataInSoapMessage);
                    }
                );
            }
        }

        protected UndoRedoOperation UndoRedoOperation
        {
            get
            {
                // Resolved from the container on every access rather than cached.
                return IoC.Get<UndoRedoOperation>();
            }
        }

        #endregion

        #region IHandle<IntegrationServiceStatusChangedMessage>

        /// <summary>
        /// Handles the service status changed message.
        /// </summary>
        /// <param name="message">The service status changed message for update information.</param>
        public void Handle(IntegrationServiceStatusChangedMessage message)
        {
            // The service account may have changed, so bindings re-read ParentAccountName.
            NotifyOfPropertyChange(() => ParentAccountName);
        }

        #endregion

        /// <summary>
        /// Pairs a page title with the view class name used as that page's view context.
        /// </summary>
        private class IntegrationOptionsPageInfo
        {
            public IntegrationOptionsPageInfo(string optionsPageName, string optionsPageViewContext)
            {
                OptionsPageName = optionsPageName;
                OptionsPageViewContext = optionsPageViewContext;
            }
            public string OptionsPageName { get; private set; }
            public string OptionsPageViewContext { get; private set; } 
        }
    }
}
