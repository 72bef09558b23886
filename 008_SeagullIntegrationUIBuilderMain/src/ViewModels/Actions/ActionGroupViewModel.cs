/*
 * Wraps an ActionGroup model for editing, mirroring its child actions in ChildPages and exposing
 * its run method and loop count as undoable properties. CreateActionViewModelHierarchy builds a
 * view-model tree from a model tree, recursing into nested groups. New actions come from one
 * lazily created wizard view model shared by every instance. Each result is briefly added to the
 * model so its view models can be built, renamed against every name under the root group, and
 * optionally initialized. It is then attached in a single undoable step that also moves the
 * selection in the options page container.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Caliburn.Micro;
    using Seagull.BarTender.Print;
    using Seagull.Framework.Logging;
    using Seagull.Framework.Undo;
    using global::BarTender.Services.Integrations;
    using Seagull.IntegrationUI.Builder.Main.Properties;
    using Seagull.IntegrationUI.Builder.Main.Utilities;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewActionWizard;
    using Seagull.Wpf;
    using Seagull.Wpf.Mvvm.Services;

    public class ActionGroupViewModel : ActionViewModelBase
    {
        private ActionGroup _actionGroup;
        private IntegrationViewModelBase _parentIntegrationViewModel;
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// Static, so settings one call puts on the wizard, such as the selected category or
        /// HidePrintCategory, stay in place for later calls from any group.
        /// </summary>
        private static NewActionWizardViewModel _newActionWizardViewModel;

        public ActionGroupViewModel(ActionGroup integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            this._actionGroup = integrationAction;
            this._parentIntegrationViewModel = integrationViewModel;
            this._eventAggregator = IoC.Get<IEventAggregator>();
        }

        public ActionGroup ActionGroup
        {
            get { return this._actionGroup; }
        }

        public ActionGroupRunMethod RunMethod
        {
            get
            {
                return this._actionGroup.RunMethod;
            }

            set
            {
                // The lambda receives the value to apply, so the same code both writes the model
                // and raises the change notification for the new value and for the old one.
                UndoRedoOperation operation = this.UndoRedoOperation;
                bool updateCurrentValues = true;
                operation.SubmitAndExecute(
                    this.RunMethod,
                    value,
                    (settingValue) =>
                    {
                        this._actionGroup.RunMethod = settingValue;
                        this.NotifyOfPropertyChange(() => this.RunMethod);
                    }, updateCurrentValues);
            }
        }

        public int LoopIterations
        {
            get
            {
                return this._actionGroup.LoopIterations;
            }

            set
            {
                // Follows the same undoable pattern as RunMethod; no range check is made on the
                // count here.
                UndoRedoOperation operation = this.UndoRedoOperation;
                bool updateCurrentValues = true;
                operation.SubmitAndExecute(
                    this.LoopIterations,
                    value,
                    (settingValue) =>
                    {
                        this._actionGroup.LoopIterations = settingValue;
                        this.NotifyOfPropertyChange(() => this.LoopIterations);
                    }, updateCurrentValues);
            }
        }

        public static ActionViewModelBase CreateActionViewModelHierarchy(
            IntegrationAction action, IntegrationViewModelBase integrationViewModel)
        {
            // The factory key comes from the model's runtime type: an ActionGroup gives
            // "ActionGroupViewModel" and a LoadFileAction gives "LoadFileActionViewModel".
            string viewModelName = string.Format("{0}ViewModel", action.GetType().Name);

            if (action is ActionGroup)
            {
                var actionGroupViewModel = IoC.Get<IViewModelFactory>().
                    GetActionViewModelInstance(viewModelName, action, integrationViewModel) as ActionGroupViewModel;

                // Children are built depth-first; a child whose view model could not be created
                // comes back null and is skipped, so the model can hold actions that have no page.
                foreach (IntegrationAction childAction in (action as ActionGroup).Actions)
                {
                    ActionViewModelBase childActionViewModel = CreateActionViewModelHierarchy(childAction,
                        integrationViewModel);

                    if (childActionViewModel != null)
                    {
                        // Attaching during construction is kept out of the undo history, so
                        // loading a tree creates no undo steps.
                        using (IoC.Get<UndoRedoOperation>().UndoSuppressor)
                        {
                            childActionViewModel.AddToActionGroup(actionGroupViewModel, -1, false, false);
                        }
                    }
                }

                // Runs only on this group's direct children, after all of them are attached;
                // deeper levels got the same call inside their own recursive call.
                foreach (ActionViewModelBase viewModel in actionGroupViewModel.ChildPages)
                {
                    viewModel.OnHierarchyInitialized();
                }
                return actionGroupViewModel;
            }
            else
            {
                // Only the non-group branch catches factory exceptions: it logs the message and
                // any inner message, then falls through to return null. Failures while building a
                // group propagate.
                try
                {
                    return IoC.Get<IViewModelFactory>().
                        GetActionViewModelInstance(viewModelName, action, integrationViewModel) as ActionViewModelBase;
                }
                catch (Exception e)
                {
                    Log logger = IoC.Get<Log>();
                    logger.Error("Create {0} instance exception: {1}", viewModelName, e.Message);
                    if (e.InnerException != null)
                    {
                        logger.Error("\t{0}", e.InnerException.Message);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Safe to call twice with the same action because each list is checked first. The view
        /// model goes in at index only when it is between 0 and Count. With three children, index 3
        /// appends, and -1 or 7 also appends.
        /// </summary>
        public virtual void AddAction(ActionViewModelBase action, int index)
        {
            if (!this.ActionGroup.Contains(action.Action))
            {
                this.ActionGroup.Add(action.Action, index);
            }

            if (!this.ChildPages.Contains(action))
            {
                if (index >= 0 && index <= this.ChildPages.Count)
                {
                    this.ChildPages.Insert(index, action);
                }
                else
                {
                    this.ChildPages.Add(action);
                }
            }
        }

        /// <summary>
        /// Removes the action from both the model and ChildPages; an action absent from either is
        /// simply not found there.
        /// </summary>
        public virtual void RemoveAction(ActionViewModelBase action)
        {
            this.ActionGroup.Actions.Remove(action.Action);
            this.ChildPages.Remove(action);
        }

        /// <summary>
        /// category is a space-separated list of category keys, so "a b" gives ["a", "b"]. A blank
        /// category leaves ShowCategories null. When info is given, its category's IconResKey joins
        /// a non-null list if it is missing.
        /// </summary>
        public virtual void CreateNewAction(string category = "", ActionTypeInfo info = null, bool showWizard = true,
            bool switchToNewAction = true)
        {
            if (!this.CanCreateNewAction(category, info))
            {
                return;
            }

            List<string> categories = string.IsNullOrWhiteSpace(category) ? null : new List<string>(category.Split(' '));

            if (info != null)
            {
                NewActionWizardViewModel.SelectedActionCategory = info.Category;
                NewActionWizardViewModel.SelectedActionTypeInfo = info;
                if (categories != null && !categories.Contains(info.Category.IconResKey))
                {
                    categories.Add(info.Category.IconResKey);
                }
            }

            NewActionWizardViewModel.ShowCategories = categories;
            if (this.OptionsPageContainer != null && !this.OptionsPageContainer.CanContainPrintAction)
            {
                NewActionWizardViewModel.HidePrintCategory = true;
            }

            // The wizard may already hold a result from an earlier selection. The dialog is
            // skipped only when showWizard is false and a result exists. A closed or cancelled
            // dialog, meaning any result other than true, gives null and adds nothing.
            IntegrationAction result = NewActionWizardViewModel.GetResultingIntegrationAction();
            if (showWizard || result == null)
            {
                result = IoC.Get<IWindowManager>().
                    ShowDialog(NewActionWizardViewModel).Equals(true) ? NewActionWizardViewModel.GetResultingIntegrationAction() : null;
            }
            if (result != null)
            {
                // The properties panel is requested before the add, and doNewActionInit is true,
                // so wizard-created actions always get InitializeAfterWizard.
                BusyCursor.Wait();
                this._eventAggregator.Publish(new ShowPanelMessage(ShowPanelMessage.PanelView.Properties));
                this.AddNewAction(result, true, switchToNewAction);
            }
        }

        public virtual bool CanCreateNewAction(string category, ActionTypeInfo info)
        {
            // Creation is refused only for action types the wizard reports as internal; a null
            // info is always allowed.
            return info == null || !NewActionWizardViewModel.IsInternalAction(info);
        }

        public virtual List<ActionTypeInfo> AllowedChildActionTypes
        {
            get
            {
                return NewActionWizardViewModel.GetActionTypeInfoList("All");
            }
        }

        public virtual void NewAction(string category = "", bool switchToNewAction = true)
        {
            this.CreateNewAction(category, null, true, switchToNewAction);
        }

        public void NewActionGroup()
        {
            // Preselects the action group type and passes showWizard false, so a group is added
            // without a dialog whenever the wizard can produce it directly.
            this.CreateNewAction("", NewActionWizardViewModel.GetActionTypeInfo(IntegrationActionFactory.ActionTypeId.ActionGroup), false);
        }

        internal void AddNewAction(IntegrationAction action, bool doNewActionInit, int index = -1)
        {
            AddNewAction(action, doNewActionInit, true, index);
        }

        internal void AddNewAction(IntegrationAction action, bool doNewActionInit, bool switchToNewAction, int index = -1)
        {
            ActionViewModelBase newActionViewModel = InitializeActionViewModel(action, doNewActionInit);
            if (newActionViewModel != null)
            {
                // The previous selection is captured before the change, so an undo can restore it.
                IOptionsPage oldSelectedOptionsPage =
                    this.OptionsPageContainer != null ? this.OptionsPageContainer.SelectedOptionsPage : null;

                // The old value is null and the new value is this group. Applying passes this
                // group and undoing passes null to AddToActionGroup. Selection moves to the new
                // action only when applying with switchToNewAction set; otherwise it returns to
                // the page selected before.
                this.UndoRedoOperation.SubmitAndExecute(null, this, 
                (settingValue) =>
                {
                    newActionViewModel.AddToActionGroup(settingValue, index, true, false);
                    newActionViewModel.NotifyOfPropertyChange(() => newActionViewModel.ParentActionGroupViewModel);

                    if (this.OptionsPageContainer != null)
                    {
                        this.OptionsPageContainer.SelectedOptionsPage = (settingValue != null && switchToNewAction)
                                                                        ? newActionViewModel : oldSelectedOptionsPage;
                        this.OptionsPageContainer.NotifyOfCollectionChanged();
                    }
                });
            }
            else
            {
                // Reached when no view model exists for the action's type or its factory call
                // threw.
                INotification myNotification = IoC.Get<INotification>();
                myNotification.Notify("Sorry. This action is not yet supported.");
            }
        }

        /// <summary>
        /// The action is in the model group only while its view-model hierarchy is built and is
        /// removed again afterwards. The lasting add is left to the caller's undoable step. Names
        /// are made unique before InitializeAfterWizard runs, and that initialization creates no
        /// undo entries.
        /// </summary>
        protected internal ActionViewModelBase InitializeActionViewModel(IntegrationAction action, bool doNewActionInit)
        {
            this._actionGroup.Add(action);
            ActionViewModelBase newActionViewModel = CreateActionViewModelHierarchy(action, this._parentIntegrationViewModel);
            this._actionGroup.Remove(action);

            if (newActionViewModel != null)
            {
                this.ResolveNewActionNameConflicts(newActionViewModel);

                if (doNewActionInit)
                {
                    using (this.UndoRedoOperation.UndoSuppressor)
                    {
                        newActionViewModel.InitializeAfterWizard(this._parentIntegrationViewModel.Integration);
                    }
                }
            }

            return newActionViewModel;
        }

        /// <summary>
        /// Pre-order walk: this group first, then each child. Nested groups recurse and so visit
        /// themselves before their children. Child pages that are not action view models are
        /// skipped, and a null operation does nothing.
        /// </summary>
        public void ForEach(Action<ActionViewModelBase> doOperation)
        {
            if (doOperation != null)
            {
                doOperation(this);

                if (this.ChildPages == null || this.ChildPages.Count == 0)
                {
                    return;
                }

                foreach (IOptionsPage childPage in this.ChildPages)
                {
                    ActionViewModelBase actionViewModel = childPage as ActionViewModelBase;
                    if (actionViewModel != null)
                    {
                        ActionGroupViewModel actionGroupViewModel = actionViewModel as ActionGroupViewModel;
                        if (actionGroupViewModel != null)
                        {
                            actionGroupViewModel.ForEach(doOperation);
                        }
                        else
                        {
                            doOperation(actionViewModel);
                        }
                    }
                }
            }

        }

        #region Private

        private static NewActionWizardViewModel NewActionWizardViewModel
        {
            get
            {
                if (_newActionWizardViewModel == null)
                {
                    _newActionWizardViewModel = new NewActionWizardViewModel();
                }

                return _newActionWizardViewModel;
            }
        }

        /// <summary>
        /// Names are gathered from the root group, so uniqueness holds across the whole integration
        /// and not just this group. A plain action only has its own name adjusted.
        /// </summary>
        private void ResolveNewActionNameConflicts(ActionViewModelBase newActionViewModel)
        {
            if (newActionViewModel == null)
            {
                return;
            }

            // collect all the names from root action group
            List<string> nameList = BackendHelper.CollectNamesInActionGroup(BackendHelper.FindRootActionGroup(this.ActionGroup)).ToList();

            ActionGroupViewModel newActionGroupViewModel = newActionViewModel as ActionGroupViewModel;
            if (newActionGroupViewModel == null)
            {
                newActionViewModel.Action.Name = BackendHelper.GetUniqueName(nameList, newActionViewModel.Action.Name);

                return;
            }

            // The new group gets its own container carrying the collected names as reserved before
            // any renaming starts.
            OptionsPageContainerBase tmpOptionsPageContainer = new ActionOptionsPageContainer(newActionGroupViewModel.ActionGroup,
                this._parentIntegrationViewModel, false)
            {
                ReservedActionNameList = nameList
            };
            newActionGroupViewModel.OptionsPageContainer = tmpOptionsPageContainer;

            // ForEach puts the group itself first in the list, followed by every descendant.
            List<ActionViewModelBase> newActionViewModelList = new List<ActionViewModelBase>(); // including the newActionGroupViewModel
            newActionGroupViewModel.ForEach((x) => newActionViewModelList.Add(x));
            using (this.UndoRedoOperation.UndoSuppressor)
            {
                // A group with an empty name gets a generated one and is dropped from the list so
                // it is not renamed a second time. A group that already has a name is renamed
                // along with its descendants.
                if (string.IsNullOrEmpty(newActionGroupViewModel.Action.Name))
                {
                    newActionGroupViewModel.Action.Name = "Actions";
                    newActionGroupViewModel.ActionName = newActionGroupViewModel.GenerateUniqueActionName(Resources.NewActionWizard_ActionGroupAction_Name);
                    newActionViewModelList.Remove(newActionGroupViewModel); // done with newActionGroupViewModel
                }

                foreach (ActionViewModelBase viewModel in newActionViewModelList)
                {
                    viewModel.ActionName = viewModel.GenerateUniqueActionName();
                }
            }
        }

        #endregion

        #region Public Properties

        public override string HelpIndex
        {
            get
            {
                // The root group and nested groups open different help pages.
                if (this.IsRootActionGroup)
                {
                    return "Actions_PropertiesPage.htm";
                }

                return "Action_Group.htm";
            }
        }

        #endregion
    }
}
