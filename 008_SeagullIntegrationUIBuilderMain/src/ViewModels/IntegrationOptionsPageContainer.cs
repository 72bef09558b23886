/*
 * Drives the integration editor's page tree. It builds the tree from the integration view model,
 * picks the default page, activates the selected page's view model, and decides which action group
 * new actions go into. That group is the selected group, the parent of a selected action, or the
 * root actions group when nothing in the action tree is selected, and every create and can-create
 * check runs against it. The selected page can be saved as a semicolon-separated index path and
 * restored from it. Integration renames in the general options are raised again as IntegrationName
 * changes and published as an IntegrationChangeMessage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Logging.ActionLog;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewActionWizard;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using BarTender.Services.Integrations;
using Seagull.Wpf;
using Seagull.Wpf.Mvvm.Services;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
	public class IntegrationOptionsPageContainer : OptionsPageContainerBase
	{
        /// <summary>
        /// Subscribes to the general options at construction, so name changes are forwarded from
        /// the start. The can-execute helpers wrap the check methods so bindings can pass a
        /// category or an action type.
        /// </summary>
        public IntegrationOptionsPageContainer(IntegrationViewModelBase integrationViewModelBase)
            : base(integrationViewModelBase)
        {
            CanContainPrintAction = true;

            IntegrationViewModel.GeneralOptionsViewModel.PropertyChanged += GeneralOptionsViewModel_PropertyChanged;

            CanExecuteNewAction = new CheckCanExecuteNewActionHelper<string>
                { 
                    Checker = (a) => 
                    {
                        return CheckCanExecuteNewAction(a);
                    }
                };

            CanExecuteNewSpecifiedAction = new CheckCanExecuteNewActionHelper<ActionTypeInfo>
                {
                    Checker = (a) =>
                    {
                        return CheckCanExecuteNewSpecifiedAction(a);
                    }
                };
        }

        /// <summary>
        /// Picks a help topic by testing the concrete integration view model type in order. Any
        /// other type falls back to HelpHelper.DefaultHelpIndex.
        /// </summary>
        public void ExecuteHelp()
        {
            string index = HelpHelper.DefaultHelpIndex;
            if (IntegrationViewModel is DatabaseIntegrationViewModel)
            {
                index = "Integrations_Database.htm";
            }
            else if (IntegrationViewModel is EmailTriggerIntegrationViewModel)
            {
                index = "Integrations_Email.htm";
            }
            else if (IntegrationViewModel is FileTriggerIntegrationViewModel)
            {
                index = "Integrations_File.htm";
            }
            else if (IntegrationViewModel is MessageQueueIntegrationViewModel)
            {
                index = "Integrations_MessageQueue.htm";
            }
            else if (IntegrationViewModel is SocketIntegrationViewModel)
            {
                index = "Integrations_NetworkSocket.htm";
            }
            else if (IntegrationViewModel is SerialPortIntegrationViewModel)
            {
                index = "Integrations_SerialPort.htm";
            }
            else if (IntegrationViewModel is ScheduledEventIntegrationViewModel)
            {
                index = "Integrations_TimeSchedule.htm";
            }
            else if (IntegrationViewModel is WebRequestIntegrationViewModel)
            {
                index = "Integrations_WebService.htm";
            }

            HelpHelper.ShowBuilderHelp(index);
        }

        public bool CanExecuteHelp
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The page tree comes from the integration view model, which is given this container.
        /// </summary>
        protected override ObservableCollection<IOptionsPage> CreateOptionsPageCollection()
        {
            return IntegrationViewModel.CreateOptionsPageHierarchy(this);
        }

        /// <summary>
        /// Selects the first child of the first top-level page. Returns null when the collection is
        /// missing or empty, or when that page has no children.
        /// </summary>
        protected override IOptionsPage GetDefaultSelectedPage(ObservableCollection<IOptionsPage> optionsPageCollection)
        {
            if (optionsPageCollection != null && optionsPageCollection.Count > 0 && optionsPageCollection[0].ChildPages.Count > 0)
            {
                return optionsPageCollection[0].ChildPages[0];
            }

            return null;
        }

        /// <summary>
        /// Activates the new page's screen unless it is the integration view model itself. Only
        /// when that branch is not taken is the previous page's screen deactivated, without closing
        /// it.
        /// </summary>
        protected override void ActivateSelectedPage(IOptionsPage oldSelectedPage, IOptionsPage newSelectedPage)
        {
            if (newSelectedPage != null && newSelectedPage.ViewModel != IntegrationViewModel)
            {
                ActivateItem(newSelectedPage.ViewModel as IScreen);
            }
            else if (oldSelectedPage != null && oldSelectedPage.ViewModel != IntegrationViewModel)
            {
                DeactivateItem(oldSelectedPage.ViewModel as IScreen, false);
            }
        }

        #region Integration

        public Integration Integration
        {
            get
            {
                return IntegrationViewModel.Integration;
            }
        }

        /// <summary>
        /// Reads and writes the name kept in the general options. The setter raises
        /// IntegrationName, and the change handler below also raises it when the general options
        /// report the change.
        /// </summary>
        public string IntegrationName
        {
            get
            {
                return IntegrationViewModel.GeneralOptionsViewModel.IntegrationActionName;
            }

            set
            {
                IntegrationViewModel.GeneralOptionsViewModel.IntegrationActionName = value;
                NotifyOfPropertyChange(() => IntegrationName);
            }
        }

        public VariableListProvider DesignTimeVariableListProvider
        {
            get
            {
                return IntegrationViewModel.DesignTimeVariableListProvider;
            }
        }

        #endregion

        #region Action

        /// <summary>
        /// Null when nothing is selected or the selection is not an action page;
        /// GetCurrentActionGroup then falls back to the root actions group.
        /// </summary>
        public IOptionsPage SelectedActionPage
        {
            get
            {
                if (SelectedOptionsPage is ActionViewModelBase)
                {
                    return SelectedOptionsPage;
                }
                else
                {
                    return null;
                }
            }
        }

        public IOptionsPage RootActionsGroupPage
        {
            get
            {
                return GetRootActionsGroupPage();
            }
        }

        /// <summary>
        /// True when a root actions group exists and holds at least one child page.
        /// </summary>
        public bool HasRootActions
        {
            get
            {
                IOptionsPage rootActionsGroupPage = GetRootActionsGroupPage();
                if (rootActionsGroupPage != null && rootActionsGroupPage.ChildPages.Count >= 1)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Uses an empty category and no action type, the same arguments as a generic new-action
        /// check with no category.
        /// </summary>
        public bool CanExecuteShowMruAction
        {
            get
            {
                return CanCreateNewActionUnderCurrentActionGroup("", null);
            }
        }

        /// <summary>
        /// Creates the given action type directly in the current group without showing the wizard.
        /// </summary>
        public void ExecuteNewSpecifiedAction(ActionTypeInfo info)
        {
            BusyCursor.Wait();
            bool showWizard = false;
            NewAction("", info, showWizard);
        }

        public CheckCanExecuteNewActionHelper<ActionTypeInfo> CanExecuteNewSpecifiedAction { get; private set; }
        public bool CheckCanExecuteNewSpecifiedAction(ActionTypeInfo info)
        {
            return CanCreateNewActionUnderCurrentActionGroup(null, info);
        }

        /// <summary>
        /// Creates a Print action through the same path as any other specified action type.
        /// </summary>
        public void ExecuteNewPrintDocumentAction()
        {
            ExecuteNewSpecifiedAction(NewActionWizardViewModel.GetActionTypeInfo(IntegrationActionFactory.ActionTypeId.Print));
        }

        public bool CanExecuteNewPrintDocumentAction
        {
            get
            {
                return CanCreateNewActionUnderCurrentActionGroup("", NewActionWizardViewModel.GetActionTypeInfo(IntegrationActionFactory.ActionTypeId.Print));
            }
        }

        public void ExecuteNewAction(string category)
        {
            BusyCursor.Wait();
            NewAction(category);
        }

        public CheckCanExecuteNewActionHelper<string> CanExecuteNewAction { get; private set; }
        private bool CheckCanExecuteNewAction(string category)
        {
            return CanCreateNewActionUnderCurrentActionGroup(category, null);
        }
        
        public void ExecuteNewActionGroup()
        {
            BusyCursor.Wait();
            NewActionGroup();
        }

        public bool CanExecuteNewActionGroup
        {
            get
            {
                return CanCreateNewActionUnderCurrentActionGroup("", NewActionWizardViewModel.GetActionTypeInfo(IntegrationActionFactory.ActionTypeId.ActionGroup));
            }
        }

        /// <summary>
        /// By default the wizard opens for any category. Nothing is created when no current group
        /// resolves, for example before the page tree exists and with nothing selected.
        /// </summary>
        public void NewAction(string category = "", ActionTypeInfo info = null, bool showWizard = true)
        {
            BusyCursor.Wait();
            ActionGroupViewModel currentActionGroup = GetCurrentActionGroup();
            if (currentActionGroup != null)
            {
                currentActionGroup.CreateNewAction(category, info, showWizard, true);
            }
        }

        public void NewActionGroup()
        {
            BusyCursor.Wait();
            ActionGroupViewModel currentActionGroup = GetCurrentActionGroup();
            if (currentActionGroup != null)
            {
                currentActionGroup.NewActionGroup();
            }
        }

        /// <summary>
        /// Resolves where new actions go: the root actions group when no action is selected, the
        /// selected group itself, or the OptionsParent of a selected plain action, which is null if
        /// that parent is not an action group.
        /// </summary>
        public ActionGroupViewModel GetCurrentActionGroup()
        {
            if (SelectedActionPage == null)
            {
                return GetRootActionsGroupPage() as ActionGroupViewModel;
            }
            else if (SelectedActionPage is ActionGroupViewModel)
            {
                return SelectedActionPage as ActionGroupViewModel;
            }
            else
            {
                return SelectedActionPage.OptionsParent as ActionGroupViewModel;
            }
        }

        /// <summary>
        /// False when no current group resolves; otherwise that group's CanCreateNewAction decides.
        /// </summary>
        public bool CanCreateNewActionUnderCurrentActionGroup(string category, ActionTypeInfo actionTypeInfo)
        {
            ActionGroupViewModel currentActionGroup = GetCurrentActionGroup();
            if (currentActionGroup == null)
            {
                return false;
            }

            return currentActionGroup.CanCreateNewAction(category, actionTypeInfo);
        }

        /// <summary>
        /// Null, not an empty list, when no current group resolves.
        /// </summary>
        public List<ActionTypeInfo> AllowedActionTypesForCurrentActionGroup
        {
            get
            {
                ActionGroupViewModel currentActionGroup = GetCurrentActionGroup();
                if (currentActionGroup == null)
                {
                    return null;
                }
                else
                {
                    return currentActionGroup.AllowedChildActionTypes;
                }
            }
        }

        /// <summary>
        /// Encodes the selection as a path of indexes. Action pages start with 1 for the top-level
        /// slot, followed by each index from the root group down: an action at index 2 of a group
        /// that is child 0 of the root group gives 1;0;2, and the root group itself gives 1. Other
        /// pages give 0 and their index among the first top-level page's children. Returns null
        /// when nothing is selected.
        /// </summary>
        public string GetSelectedOptionsPageByIndex()
        {
            if (SelectedOptionsPage != null)
            {
                if (SelectedOptionsPage is ActionViewModelBase)
                {
                    StringBuilder buf = new StringBuilder();
                    ActionViewModelBase action = SelectedOptionsPage as ActionViewModelBase;
                    while (action.ParentActionGroupViewModel != null)
                    {
                        ActionGroupViewModel parentGroup = action.ParentActionGroupViewModel;
                        // Prepending while climbing puts the outermost index first; the trailing
                        // semicolon is trimmed afterwards.
                        buf.Insert(0, string.Format("{0};", parentGroup.ChildPages.IndexOf(action)));
                        action = parentGroup;
                    }

                    buf.Insert(0, string.Format("1;"));
                    return buf.ToString().TrimEnd(';');
                }
                else
                {
                    return string.Format("0;{0}", OptionsPageCollection[0].ChildPages.IndexOf(SelectedOptionsPage).ToString());
                }
            }

            return null;
        }

        /// <summary>
        /// Reverses GetSelectedOptionsPageByIndex: the first number indexes the top-level
        /// collection and each later one a child list, so 1;0;2 selects
        /// OptionsPageCollection[1].ChildPages[0].ChildPages[2]. A non-numeric part or an
        /// out-of-range index stops the walk and returns false without changing the selection.
        /// </summary>
        public bool SetSelectedOptionsPageByIndex(string indexes)
        {
            if (String.IsNullOrEmpty(indexes))
            {
                return false;
            }

            string[] temp = indexes.Split(';');
            IOptionsPage page = null;
            for (int i = 0; i < temp.Length; i++)
            {
                try
                {
                    int index = int.Parse(temp[i]);
                    if (page == null)
                    {
                        page = OptionsPageCollection[index];
                    }
                    else
                    {
                        page = page.ChildPages[index];
                    }
                }
                catch
                {
                    // Any parse or index failure discards the partial path, so an intermediate
                    // page is never selected.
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

        #endregion Action

        /// <summary>
        /// Reacts only to the integration name; other general option changes are ignored here.
        /// Subscribers receive an Update change carrying this integration's GUID and the changed
        /// property name.
        /// </summary>
        private void GeneralOptionsViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Utility.GetPropertyName(() => IntegrationViewModel.GeneralOptionsViewModel.IntegrationActionName))
            {
                NotifyOfPropertyChange(() => IntegrationName);

                // Notify Actions to update
                IoC.Get<IEventAggregator>().Publish(new ViewModels.Messages.IntegrationChangeMessage(
                    ViewModels.Messages.IntegrationChangeMessage.ChangeType.Update,
                    IntegrationViewModel.Integration.GUID,
                    e.PropertyName));
            }
        }

        /// <summary>
        /// Returns the first top-level page that is an action group, which callers treat as the
        /// root actions group. Returns null before the collection is created or when no such page
        /// exists.
        /// </summary>
        private IOptionsPage GetRootActionsGroupPage()
        {
            if (OptionsPageCollection == null)
            {
                return null;
            }

            foreach (IOptionsPage page in OptionsPageCollection)
            {
                if (page is ActionGroupViewModel)
                {
                    return page;
                }
            }
            
            return null;
        }



    }
}
