/*
 * Hosts the option page tree that the integration view model builds and tracks which page is
 * selected. When the selection changes, the page's view model is activated or deactivated as a
 * Caliburn screen. Help requests are routed to a topic chosen by integration type. New actions or
 * action groups are added relative to the current selection. The selected page can be saved and
 * restored as a semicolon-separated index path. The general options' integration action name is
 * mirrored as IntegrationName, and changes made there are re-announced.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using Caliburn.Micro;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.Wpf;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    public class IntegrationOptionsPageContainer : OptionsPageContainerBase
    {
        #region Constructors

        public IntegrationOptionsPageContainer(IntegrationViewModelBase integrationViewModelBase)
            : base(integrationViewModelBase)
        {
            CanContainPrintAction = true;
            // Without this subscription, edits to the action name made on the general options page
            // would not reach bindings on IntegrationName.
            IntegrationViewModel.GeneralOptionsViewModel.PropertyChanged +=
                GeneralOptionsViewModel_PropertyChanged;
        }

        #endregion // Constructors

        #region Methods
        #region Commands
        public void ExecuteHelp()
        {
            // The type checks are first-match; an unlisted integration type falls back to the
            // default help index.
            string helpTopic = HelpHelper.DefaultHelpIndex;

            if (IntegrationViewModel is DatabaseIntegrationViewModel)
                helpTopic = "Integrations_Database.htm";
            else if (IntegrationViewModel is EmailTriggerIntegrationViewModel)
                helpTopic = "Integrations_Email.htm";
            else if (IntegrationViewModel is FileTriggerIntegrationViewModel)
                helpTopic = "Integrations_File.htm";
            else if (IntegrationViewModel is MessageQueueIntegrationViewModel)
                helpTopic = "Integrations_MessageQueue.htm";
            else if (IntegrationViewModel is SocketIntegrationViewModel)
                helpTopic = "Integrations_NetworkSocket.htm";
            else if (IntegrationViewModel is SerialPortIntegrationViewModel)
                helpTopic = "Integrations_SerialPort.htm";
            else if (IntegrationViewModel is ScheduledEventIntegrationViewModel)
                helpTopic = "Integrations_TimeSchedule.htm";
            else if (IntegrationViewModel is WebRequestIntegrationViewModel)
                helpTopic = "Integrations_WebService.htm";

            HelpHelper.ShowBuilderHelp(helpTopic);
        }

        public bool CanExecuteHelp
        {
            get { return true; }
        }
        #endregion // Commands

        #region Overrides

        protected override ObservableCollection<IOptionsPage> CreateOptionsPageCollection()
        {
            // The integration view model builds the tree and receives this container as the owner
            // of the pages.
            return IntegrationViewModel.CreateOptionsPageHierarchy(this);
        }

        protected override IOptionsPage GetDefaultSelectedPage(
            ObservableCollection<IOptionsPage> optionsPageCollection)
        {
            // The default selection is the first child of the first top-level page. It is null
            // when the tree is empty or that page has no children.
            if (optionsPageCollection != null && optionsPageCollection.Count > 0 &&
                optionsPageCollection[0].ChildPages.Count > 0)
            {
                return optionsPageCollection[0].ChildPages[0];
            }

            return null;
        }

        protected override void ActivateSelectedPage(IOptionsPage oldSelectedPage, IOptionsPage newSelectedPage)
        {
            // Pages backed by the integration view model itself are never activated or deactivated
            // as child screens. The old page is explicitly deactivated, without closing, only when
            // the new page is not activated.
            if (newSelectedPage != null && newSelectedPage.ViewModel != IntegrationViewModel)
            {
                ActivateItem(newSelectedPage.ViewModel as IScreen);
            }
            else if (oldSelectedPage != null && oldSelectedPage.ViewModel != IntegrationViewModel)
            {
                DeactivateItem(oldSelectedPage.ViewModel as IScreen, false);
            }
        }

        #endregion // Overrides

        #region Properties

        public Integration Integration => IntegrationViewModel.Integration;

        public string IntegrationName
        {
            get { return IntegrationViewModel.GeneralOptionsViewModel.IntegrationActionName; }
            set
            {
                IntegrationViewModel.GeneralOptionsViewModel.IntegrationActionName = value;
                NotifyOfPropertyChange(() => IntegrationName);
            }
        }

        public VariableListProvider VariableListProvider => IntegrationViewModel.VariableListProvider;

        public IOptionsPage SelectedActionPage
        {
            get
            {
                // Non-action pages, such as general options, yield null here, which the
                // action-creation methods treat as "nothing selected".
                var vm = SelectedOptionsPage as ActionViewModelBase;
                return vm != null ? SelectedOptionsPage : null;
            }
        }

        public IOptionsPage RootActionsGroupPage => GetRootActionsGroupPage();

        public bool HasRootActions
        {
            get
            {
                IOptionsPage rootActionsGroupPage = GetRootActionsGroupPage();
                // True when the first top-level action group has at least one child.
                if (rootActionsGroupPage != null && rootActionsGroupPage.ChildPages.Count >= 1)
                {
                    return true;
                }

                return false;
            }
        }

        #endregion // Properties

        #region Methods

        public void NewAction(string category)
        {
            BusyCursor.Wait();
            // The target group is the root actions group when no action is selected, the selected
            // group itself, or the selected action's parent if that is a group. Otherwise nothing
            // is added.
            if (SelectedActionPage == null)
            {
                var files = RootActionsGroupPage as ActionGroupViewModel;

                files?.NewAction(category);
                return;
            }

            if (SelectedActionPage is ActionGroupViewModel)
            {
                (SelectedActionPage as ActionGroupViewModel)?.NewAction(category);
                return;
            }

            if (SelectedActionPage.OptionsParent is ActionGroupViewModel)
            {
                ((ActionGroupViewModel)SelectedActionPage.OptionsParent).NewAction(category);
            }
        }

        public void NewActionGroup()
        {
            BusyCursor.Wait();
            if (SelectedActionPage == null)
            {
                var files = RootActionsGroupPage as ActionGroupViewModel;

                files?.NewActionGroup();
                return;
            }

            if (SelectedActionPage is ActionGroupViewModel)
            {
                ((ActionGroupViewModel)SelectedActionPage).NewActionGroup();
                return;
            }

            if (SelectedActionPage.OptionsParent is ActionGroupViewModel)
            {
                ((ActionGroupViewModel)SelectedActionPage.OptionsParent).NewActionGroup();
            }
        }

        /// <summary>
        /// Builds a path that SetSelectedOptionsPageByIndex can replay, or returns null when
        /// nothing is selected.
        /// </summary>
        public string GetSelectedOptionsPageByIndex()
        {
            if (SelectedOptionsPage != null)
            {
                if (SelectedOptionsPage is ActionViewModelBase)
                {
                    StringBuilder indexes = new StringBuilder();
                    // The loop walks up parent groups, prepending each child's index. For example,
                    // an action at child index 2 of a group that is child 0 of the root gives
                    // "2;", then "0;2;", and stops at the root.
                    for (ActionViewModelBase avmb = SelectedOptionsPage as ActionViewModelBase;
                        avmb.ParentActionGroupViewModel != null;
                        avmb = avmb.ParentActionGroupViewModel)
                    {
                        ActionViewModelBase avm = avmb.ParentActionGroupViewModel;
                        indexes.Insert(0, string.Format("{0};", avm.ChildPages.IndexOf(avmb)));
                    }

                    // Action paths get a hard-coded top-level index of 1 in front, so the example
                    // becomes "1;0;2" after trimming.
                    indexes.Insert(0, string.Format("{0};", 1));
                    return indexes.ToString().TrimEnd(';');
                }

                // Other pages are addressed as children of the first top-level page. A page not
                // found there gives "0;-1", which restore rejects.
                return string.Format("{0};{1}", 0, OptionsPageCollection[0].ChildPages.IndexOf(
                                                       SelectedOptionsPage).ToString());
            }

            return null;
        }

        public bool SetSelectedOptionsPageByIndex(string indexes)
        {
            if (string.IsNullOrEmpty(indexes))
            {
                return false;
            }

            // The first number indexes OptionsPageCollection, and each later number indexes the
            // previous page's ChildPages.
            var values = indexes.Split(';');
            IOptionsPage page = null;

            for (int index = 0; index < values.Length; index++)
            {
                try
                {
                    int value = int.Parse(values[index]);
                    if (page == null)
                    {
                        page = OptionsPageCollection[value];
                    }
                    else
                    {
                        page = page.ChildPages[value];
                    }
                }
                catch (Exception)
                {
                    // A non-numeric segment, such as one produced by a trailing ";", or an
                    // out-of-range index aborts the walk. The method then returns false and leaves
                    // the selection unchanged.
                    page = null;
                    break;
                }
            }

            if (page != null)
            {
                SelectedOptionsPage = page;
                return true;
            }

            return false;
        }

        #endregion // Methods

        #region Event Handlers

        private void GeneralOptionsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to the integration action name is forwarded. Other general option
            // changes are ignored here.
            if (e.PropertyName == Utility.GetPropertyName(() => IntegrationViewModel.GeneralOptionsViewModel.
                                                                          IntegrationActionName))
            {
                NotifyOfPropertyChange(() => IntegrationName);
            }
        }

        #endregion // Event Handlers

        #region Helpers

        private IOptionsPage GetRootActionsGroupPage()
        {
            // The collection is null until the base class has created the page tree.
            if (OptionsPageCollection == null)
            {
                return null;
            }

            // The first top-level ActionGroupViewModel serves as the root actions group.
            foreach (IOptionsPage optionsPage in OptionsPageCollection)
            {
                if (optionsPage is ActionGroupViewModel)
                {
                    return optionsPage;
                }
            }

            return null;
        }
        #endregion // Helpers
        #endregion // Methods
    }
}
