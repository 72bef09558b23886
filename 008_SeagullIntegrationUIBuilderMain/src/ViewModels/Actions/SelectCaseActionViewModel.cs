/*
 * View model for a select-case action group whose only allowed children are case actions, one of
 * which may be flagged as the default case. The condition variable name is read and written on the
 * underlying SelectCaseAction. Each change goes through the undo/redo operation and regenerates
 * the action name from it. The default case view model is obtained lazily the first time
 * UseDefaultCase is set: it is either created new or taken from the child at DefaultCaseIndex. It
 * is then added or deleted inside the undo delegate. New cases are inserted at DefaultCaseIndex.
 * The add and remove overrides re-notify UseDefaultCase whenever the default case itself enters or
 * leaves the group.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using Seagull.HelperObjects.Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewActionWizard;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.Wpf.Mvvm;
using Seagull.Wpf.Mvvm.Services;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class SelectCaseActionViewModel : ActionGroupViewModel
    {
        private SelectCaseAction _selectCaseAction;
        private CaseActionViewModel _defaultCaseActionViewModel;

        /// <summary>
        /// Static, so the allowed-types list is built once and shared by all instances.
        /// </summary>
        private static List<ActionTypeInfo> _allowedChildActionTypes;

        public SelectCaseActionViewModel(SelectCaseAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _selectCaseAction = integrationAction;

            // An action with no condition variable gets a default one with undo suppressed, so
            // this setup is not recorded as a user edit.
            if (string.IsNullOrEmpty(ConditionVariableName))
            {
                using (UndoRedoOperation.UndoSuppressor)
                {
                    var conditionVariableName = ActionGeneralOptionsViewModel.ConditionDefaultVariableName;
                    // EventDate and EventTime are replaced by the first integration custom
                    // variable, or by "IntegrationName" when that list is null or empty.
                    if (conditionVariableName == "EventDate" ||
                        conditionVariableName == "EventTime")
                    {
                        var customVarList = _variableListProvider.IntegrationCustomVariableList;
                        conditionVariableName = customVarList == null || customVarList.Count == 0
                            ? "IntegrationName"
                            : customVarList[0].VariableName;
                    }

                    ConditionVariableName = conditionVariableName;
                    UpdateActionName();
                }
            }
        }

        #region Presentation Model Properties

        /// <summary>
        /// This method will generate a case block name of some description.
        /// </summary>
        public void UpdateActionName()
        {
            // The resource format is filled with the variable name. That text and the root action
            // group are then passed to BackendHelper.GetUpdatedActionName, which returns the name
            // to assign.
            var actionName = string.Format(Resources.SelectCaseAction_FriendlyNameFormat, ConditionVariableName);

            if (!string.IsNullOrEmpty(actionName))
            {
                ActionName = BackendHelper.GetUpdatedActionName(BackendHelper.FindRootActionGroup(Action), Action, actionName);
            }
        }

        public string ConditionVariableName
        {
            get { return _selectCaseAction.ConditionVariableName; }
            set
            {
                // Treat like blank line entry
                if (string.IsNullOrEmpty(value))
                {
                    // An empty name only shows a warning and leaves the value and undo stack
                    // untouched. Other values are normalized by ValidateVariableFormat before
                    // being submitted.
                    IoC.Get<INotification>().Notify(Resources.SelectCaseAction_Validation_VariableNameEmpty, Resources.ApplicationTitle, NotificationResultOption.OK, NotificationImage.Warning);
                    return;
                }

                var previousValue = ConditionVariableName;
                var settingValue = VariableNameHelper.ValidateVariableFormat(value);
                UndoRedoOperation.SubmitAndExecute(previousValue, settingValue, SetConditionVariableName);
            }
        }

        /// <summary>
        /// Undo and redo call this with the old or new name, so the action name and OptionsPageName
        /// are refreshed in both directions.
        /// </summary>
        private void SetConditionVariableName(string settingValue)
        {
            _selectCaseAction.ConditionVariableName = settingValue;
            UpdateActionName();

            NotifyOfPropertyChange(() => ConditionVariableName);
            NotifyOfPropertyChange(() => OptionsPageName);
        }

        /// <summary>
        /// Property to determine if a default action needs to be included in the SelectCase
        /// This default action will occur if none of the CaseActions are selected
        /// </summary>
        public bool UseDefaultCase
        {
            get { return _selectCaseAction.DefaultCase != null; }
            set
            {
                // If this is the first time you need to default case action
                if (_defaultCaseActionViewModel == null)
                {
                    // this is to make sure it loads and handles the undo stack properly
                    int index = DefaultCaseIndex;
                    // An index of -1 means no default case exists among the children. A new
                    // CaseAction flagged as default is created and wrapped with undo suppressed,
                    // so creating it is not an undo step. Otherwise the existing child at that
                    // index is reused.
                    if (index == -1)
                    {
                        using (UndoRedoOperation.UndoSuppressor)
                        {
                            var defaultCaseAction = IntegrationActionFactory.CreateIntegrationAction(IntegrationActionFactory.ActionTypeId.CaseAction) as CaseAction;
                            defaultCaseAction.IsDefaultCase = true;
                            _defaultCaseActionViewModel = InitializeActionViewModel(defaultCaseAction, true) as CaseActionViewModel;
                        }
                    }
                    else
                    {
                        _defaultCaseActionViewModel = ChildPages[index] as CaseActionViewModel;
                    }
                }

                // The add and delete run with undo suppressed, so the only undo entry is this
                // boolean change. Undoing replays the delegate with the old value, which reverses
                // the add or delete.
                UndoRedoOperation.SubmitAndExecute(UseDefaultCase, value, delegate(bool settingValue)
                {
                    if (settingValue)
                    {
                        using (UndoRedoOperation.UndoSuppressor)
                        {
                            _defaultCaseActionViewModel.AddToActionGroup(this, -1);
                        }
                    }
                    else
                    {
                        using (UndoRedoOperation.UndoSuppressor)
                        {
                            _defaultCaseActionViewModel.DeleteAction();
                        }
                    }

                    NotifyOfPropertyChange(() => UseDefaultCase);
                });

            }
        }

        /// <summary>
        /// Taken from the underlying action; the UseDefaultCase setter treats -1 as "no default
        /// case".
        /// </summary>
        public int DefaultCaseIndex
        {
            get { return _selectCaseAction.DefaultCaseIndex; }
        }

        public override bool CanModifyActionName
        {
            // The name is generated from the condition variable by UpdateActionName, so it cannot
            // be edited directly.
            get { return false; }
        }

        #endregion

        #region Presentation Model Methods

        public override void AddAction(ActionViewModelBase action, int index)
        {
            // Any out-of-range index is replaced by DefaultCaseIndex. For example, with three
            // children and the default case at 2, an index of 5 or -1 becomes 2.
            if (index < 0 || index >= ChildPages.Count)
            {
                index = DefaultCaseIndex;
            }
            
            base.AddAction(action, index);

            // Only the default case affects UseDefaultCase, so only its arrival raises that
            // notification.
            if ((action.Action as CaseAction).IsDefaultCase)
                NotifyOfPropertyChange(() => UseDefaultCase);
        }

        public override void RemoveAction(ActionViewModelBase action)
        {
            // A null action is ignored before anything is removed.
            if (action == null)
                return;

            base.RemoveAction(action);

            if ((action.Action as CaseAction).IsDefaultCase)
                NotifyOfPropertyChange(() => UseDefaultCase);
        }

        #endregion

        #region ActionGroupViewModel Overrides

        public override void NewAction(string category = "", bool switchToNewAction = true)
        {
            // NewAction never shows a wizard; it always creates a case directly.
            CreateNewAction(category, null, false, switchToNewAction);
        }

        public override void CreateNewAction(string category = "", ActionTypeInfo info = null, bool showWizard = true, bool switchToNewAction = true)
        {
            // Refuses any type other than CaseAction and, when no type is given, any non-blank
            // category.
            if (!CanCreateNewAction(category, info)) return;

            // Each new case gets a default condition built for this group and is inserted at
            // DefaultCaseIndex.
            var action = IntegrationActionFactory.CreateIntegrationAction(IntegrationActionFactory.ActionTypeId.CaseAction) as CaseAction;
            action.CaseActionCondition = CaseActionConditionViewModel.CreateDefaultCaseActionCondition(this);

            AddNewAction(action, true, switchToNewAction, DefaultCaseIndex);
        }

        public override List<ActionTypeInfo> AllowedChildActionTypes
        {
            get
            {
                if (_allowedChildActionTypes == null)
                {
                    _allowedChildActionTypes = new List<ActionTypeInfo>();
                    _allowedChildActionTypes.Add(NewActionWizardViewModel.GetActionTypeInfo(IntegrationActionFactory.ActionTypeId.CaseAction));
                }

                return _allowedChildActionTypes;
            }
        }

        public override bool CanCreateNewAction(string category, ActionTypeInfo info)
        {
            if (info != null)
                return info.TypeId == IntegrationActionFactory.ActionTypeId.CaseAction;

            return string.IsNullOrWhiteSpace(category);
        }

        #endregion

        #region Help

        public override string HelpIndex
        {
            get { return "Action_SelectCase.htm"; }
        }

        #endregion
    }
}
