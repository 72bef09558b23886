/*
 * Edits a single Integration as a Caliburn.Micro conductor that also serves as an options page.
 * The constructor stores the integration and builds the design-time variable list and the
 * variables and general-options child view models. It then subscribes to the event aggregator so
 * that service status messages refresh the service account name. Subclasses register extra pages
 * through AddOptionsPage; CreateOptionsPageHierarchy then builds an integration page (general
 * options, registered pages, then Variables) followed by the action hierarchy. Writes to
 * ContentDataType and DataInSoapMessage go through the shared UndoRedoOperation.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Caliburn.Micro;

    using Seagull.Framework.Undo;
    using Seagull.IntegrationUI.Builder.Main.Models.Core;
    using Seagull.IntegrationUI.Builder.Main.Properties;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
    using Seagull.IntegrationUI.Builder.Main.Views.Integrations;
    using global::BarTender.Services.Integrations;

    public abstract class IntegrationViewModelBase : Conductor<IScreen>, IOptionsPageViewModel, IHandle<IntegrationServiceStatusChangedMessage>
    {
        /// <summary>
        /// Filled by AddOptionsPage, and read only when CreateOptionsPageHierarchy runs, so pages
        /// registered after that call never appear. Insertion order becomes child page order.
        /// </summary>
        private readonly List<IntegrationOptionsPageInfo> _integrationOptionsPageInfoList = new List<IntegrationOptionsPageInfo>();

        public IntegrationViewModelBase(Integration integration)
        {
            // Model assignment and child view model creation run inside the UndoSuppressor scope,
            // which ends before the event aggregator subscription.
            using (UndoRedoOperation.UndoSuppressor)
            {
                Integration = integration;
                this.DesignTimeVariableListProvider = new VariableListProvider(integration) { Filter = VariableListProvider.VariableAvailableWhen.DesignTime };
                this.VariablesViewModel = new IntegrationVariableOptionsViewModel(this);
                this.GeneralOptionsViewModel = new IntegrationGeneralOptionsViewModel(this);
            }

            // Subscribing last lets Handle receive status messages only once every child view
            // model exists.
            IoC.Get<IEventAggregator>().Subscribe(this);
        }

        public string TypeName { get; protected set; }

        public Integration Integration { get; private set; }

        public IntegrationVariableOptionsViewModel VariablesViewModel { get; private set; }

        public virtual IntegrationGeneralOptionsViewModel GeneralOptionsViewModel { get; private set; }

        public VariableListProvider DesignTimeVariableListProvider { get; private set; }

        /// <summary>
        /// Uses the integration's own credentials when they are valid and otherwise falls back to
        /// the service account name, so the result can be null.
        /// </summary>
        public string CurrentAccountName
        {
            get
            {
                if (Integration.Credentials.IsValid())
                {
                    return Integration.Credentials.FullUserName;
                }

                return ParentAccountName;
            }
        }

        public string ParentAccountName
        {
            get
            {
                // An empty or whitespace-only service account name is turned into null; for
                // example, "  " yields null.
                var serviceAccountName = IoC.Get<BuilderIntegrationServices>().ServiceAccountName;
                if (!string.IsNullOrWhiteSpace(serviceAccountName))
                {
                    return serviceAccountName;
                }

                return null;
            }
        }

        public virtual void InitializeAfterWizard()
        {
        }

        protected void AddOptionsPage(string optionsPageName, Type optionsPageViewClass)
        {
            // Only the view type's Name is kept, and it later becomes the view context of the
            // child page, which is how GetView is asked for that view.
            _integrationOptionsPageInfoList.Add(new IntegrationOptionsPageInfo(optionsPageName, optionsPageViewClass.Name));
        }

        public override object GetView(object context = null)
        {
            var view = base.GetView(context);

            // Only used when the base lookup finds nothing. The single context string handled here
            // resolves IntegrationEventDataView from IoC, and any other unmatched context still
            // returns null.
            if (view == null && context != null)
            {
                if (string.Equals(context.ToString(), "IntegrationEventDataView"))
                {
                    view = IoC.Get<IntegrationEventDataView>();
                }
            }

            return view;
        }

        public virtual void OnViewAttaching(object view, object context)
        {
            // Raised on every attach so a view shown again picks up a service account name that
            // may have changed meanwhile.
            NotifyOfPropertyChange(() => ParentAccountName);
        }

        public virtual void OnCollectionChanged()
        {
        }

        internal ObservableCollection<IOptionsPage> CreateOptionsPageHierarchy(OptionsPageContainerBase optionsPageContainer)
        {
            var optionsPageCollection = new ObservableCollection<IOptionsPage>();

            var integrationOptionsName = Resources.Integration_Options_Title_Integration;
            var integrationOptionsPage = new IntegrationOptionsPage(integrationOptionsName, GeneralOptionsViewModel);
            foreach (var integrationOptionsPageInfo in _integrationOptionsPageInfoList)
            {
                integrationOptionsPage.ChildPages.Add(new IntegrationOptionsPage(integrationOptionsPageInfo.OptionsPageName, this, integrationOptionsPageInfo.OptionsPageViewContext));
            }

            integrationOptionsPage.ChildPages.Add(new IntegrationOptionsPage(Resources.EditPage_OptionsPageName_Variables, VariablesViewModel));
            optionsPageCollection.Add(integrationOptionsPage);

            // The returned root is cast with as and given the container, so its pages can reach
            // the same options page container as the rest of the tree.
            var actionOptionsPageHierarchy = ActionGroupViewModel.CreateActionViewModelHierarchy(this.Integration.Actions, this) as ActionGroupViewModel;
            actionOptionsPageHierarchy.OptionsPageContainer = optionsPageContainer;
            optionsPageCollection.Add(actionOptionsPageHierarchy);

            return optionsPageCollection;
        }

        public ContentDataType ContentDataType
        {
            get { return Integration.ContentData.ContentDataType; }
            // The callback both writes the model and raises the change notification, so any value
            // it is invoked with is shown in the UI.
            set { UndoRedoOperation.SubmitAndExecute(Integration.ContentData.ContentDataType, value, settingValue => { Integration.ContentData.ContentDataType = settingValue; NotifyOfPropertyChange(() => ContentDataType); }); }
        }

        public bool DataInSoapMessage
        {
            get { return Integration.ContentData.DataInSoapMessage; }
            set { UndoRedoOperation.SubmitAndExecute(DataInSoapMessage, value, settingValue => { Integration.ContentData.DataInSoapMessage = settingValue; NotifyOfPropertyChange(() => DataInSoapMessage); }); }
        }

        protected UndoRedoOperation UndoRedoOperation
        {
            // Resolved from IoC on every access instead of being cached in a field.
            get { return Caliburn.Micro.IoC.Get<UndoRedoOperation>(); }
        }

        /// <summary>
        /// Pairs a page's display name with the view context string taken from its view type.
        /// </summary>
        private class IntegrationOptionsPageInfo
        {
            public IntegrationOptionsPageInfo(string optionsPageName, string optionsPageViewContext)
            {
                this.OptionsPageName = optionsPageName;
                this.OptionsPageViewContext = optionsPageViewContext;
            }

            public string OptionsPageName { get; private set; }

            public string OptionsPageViewContext { get; private set; }
        }

        /// <summary>
        /// Only ParentAccountName is refreshed; no notification is raised for CurrentAccountName
        /// here.
        /// </summary>
        public void Handle(IntegrationServiceStatusChangedMessage message)
        {
            this.NotifyOfPropertyChange(() => ParentAccountName);
        }
    }
}
