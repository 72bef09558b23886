/*
 * Edits a GotoAction in its Goto, Break, Continue and SelectCase modes. Goto targets a named
 * action, and SelectCase targets a case condition of the enclosing SelectCaseAction. The setters
 * for Mode, TargetActionName and TargetSelectCaseCondition each submit an old and a new snapshot
 * to UndoRedoOperation, and each snapshot pairs the setting with a matching action name, so one
 * undo step restores both. The user cannot type the name: GenerateGotoActionName derives it from
 * the mode and target, and GetFinalTargetActionName resolves chains of Gotos for it. Handle
 * listens on the current container's event aggregator and keeps the target and name in step when
 * other actions or cases are renamed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Caliburn.Micro;
using Seagull.Framework.Collections;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class GotoActionViewModel : ActionViewModelBase, IHandle<PropertyChangedEventArgsEx>
    {
        #region Private Fields

        /// <summary>
        /// These are the base texts for generated names. Goto and SelectCase append a target in
        /// parentheses to "Go To", and Break and Continue become compound names when the parent is
        /// not the root group.
        /// </summary>
        private const string ModeGotoActionDefaultName = "Go To";
        private const string ModeContinueActionDefaultName = "Next Loop Iteration";
        private const string ModeBreakActionDefaultName = "End of Group";

        /// <summary>
        /// Typed reference to the edited action, given at construction, so mode and target fields
        /// are read without casts.
        /// </summary>
        private GotoAction _gotoAction;

        #endregion

        #region Constructor(s) & Initialization

        public GotoActionViewModel(GotoAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _gotoAction = integrationAction;
        }

        #endregion

        #region Properties

        public GotoActionMode Mode
        {
            get { return _gotoAction.Mode; }
            set
            {
                // Setting the current mode returns early and creates no undo step.
                if (_gotoAction.Mode == value)
                    return;

                // Each snapshot carries the name that belongs to its mode, so undo brings back the
                // old name along with the old mode. The anonymous objects are read through dynamic
                // inside doUpdate.
                var orgSettingValue = new
                {
                    Mode = _gotoAction.Mode,
                    ActionName = Action.Name
                };

                var newSettingValue = new
                {
                    Mode = value,
                    ActionName = GenerateGotoActionName(value)
                };

                Action<dynamic> doUpdate = settingValue =>
                {
                    _gotoAction.Mode = settingValue.Mode;
                    NotifyOfPropertyChange(() => Mode);
                    // The name change runs under UndoSuppressor so it does not become a second
                    // undo entry; the submitted step already carries it.
                    using (UndoRedoOperation.UndoSuppressor)
                    {
                        ActionName = settingValue.ActionName;
                    }
                    // AllowContinueMode reads Mode and is true whenever Mode is Continue, so it
                    // must be raised again after a mode change.
                    NotifyOfPropertyChange(() => AllowContinueMode);
                };

                UndoRedoOperation.SubmitAndExecute(orgSettingValue, newSettingValue, doUpdate);
            }
        }

        public List<string> ReachableActions
        {
            get
            {
                var reachableActions = new List<string>();
                // Walks the root group of this Goto and keeps every action other than this Goto
                // that it can reach. The root group is added under its localized display name.
                var rootActionGroup = BackendHelper.FindRootActionGroup(_gotoAction);
                rootActionGroup.ForEach(x =>
                {
                    if (x != _gotoAction && _gotoAction.IsReachable(x))
                    {
                        if (x.IsRootActionGroup)
                        {
                            reachableActions.Add(Properties.Resources.EditPage_OptionsPageName_Actions);
                        }
                        else
                        {
                            // GetFinalTargetActionName returns null only when the Goto chain from
                            // this action leads back to a Goto already visited, starting with this
                            // one, so actions that would form a loop are not offered.
                            if (GetFinalTargetActionName(x.Name) != null)
                                reachableActions.Add(x.Name);
                        }
                    }
                });

                // The sort uses invariant culture and ignores case, so the order does not depend
                // on the user's locale.
                reachableActions.Sort((x, y) => StringComparer.InvariantCultureIgnoreCase.Compare(x, y));

                return reachableActions;
            }
        }

        public string DisplayTargetActionName
        {
            get
            {
                // "Actions" is the stored target name for the root group. It is swapped for the
                // localized text on display and mapped back on set, so the stored value is the
                // same in every UI language.
                return TargetActionName == "Actions" ? Properties.Resources.EditPage_OptionsPageName_Actions : TargetActionName;
            }
            set
            {
                if (value == Properties.Resources.EditPage_OptionsPageName_Actions)
                {
                    TargetActionName = "Actions";
                }
                else
                {
                    TargetActionName = value;
                }
            }
        }

        private string TargetActionName
        {
            get { return _gotoAction.TargetActionName; }
            set
            {
                if (_gotoAction.TargetActionName == value)
                    return;

                var orgSettingValue = new
                {
                    TargetActionName = _gotoAction.TargetActionName,
                    ActionName = Action.Name
                };

                // Passing value ?? "" keeps a null target as an explicit argument.
                // GenerateGotoActionName reads null as "use the current target" and would
                // otherwise build the name from the old target.
                var newSettingValue = new
                {
                    TargetActionName = value,
                    ActionName = GenerateGotoActionName(newTargetActionName: value ?? "")
                };

                Action<dynamic> doUpdate = settingValue =>
                {
                    _gotoAction.TargetActionName = settingValue.TargetActionName;
                    using (UndoRedoOperation.UndoSuppressor)
                    {
                        ActionName = settingValue.ActionName;
                    }
                    NotifyOfPropertyChange(() => DisplayTargetActionName);
                    NotifyOfPropertyChange(() => ReachableActions);
                };

                UndoRedoOperation.SubmitAndExecute(orgSettingValue, newSettingValue, doUpdate);
            }
        }

        public bool AllowContinueMode
        {
            get
            {
                // Continue mode stays allowed while it is selected, so the current choice remains
                // valid. Otherwise the parent must be a While, ForEachDatabaseRecord or For loop,
                // or run more than one iteration: a plain group with LoopIterations 1 gives false,
                // as does having no parent.
                if (Mode == GotoActionMode.Continue)
                    return true;

                if (ParentActionGroupViewModel != null
                    && (ParentActionGroupViewModel.ActionGroup is WhileActionGroup
                     || ParentActionGroupViewModel.ActionGroup is ForEachDatabaseRecordAction
                     || ParentActionGroupViewModel.ActionGroup is ForLoopActionGroup
                     || ParentActionGroupViewModel.LoopIterations > 1))
                    return true;

                return false;
            }
        }

        public bool AllowSpecifySelectCaseMode
        {
            get
            {
                // True only when FindAncestor finds a SelectCaseAction above this Goto.
                var selectCaseAction = IntegrationAction.FindAncestor<SelectCaseAction>(_gotoAction, null);
                if (selectCaseAction == null)
                    return false;

                return true;
            }
        }

        public List<string> SelectCaseActionConditions
        {
            get
            {
                // Gathers the condition of each CaseAction child in culture-invariant form, in
                // child order. Duplicate conditions appear once. The list is empty when there is
                // no SelectCaseAction ancestor.
                var selectCaseAction = IntegrationAction.FindAncestor<SelectCaseAction>(_gotoAction, null);
                var result = new List<string>();
                if (selectCaseAction != null)
                {
                    foreach (var action in selectCaseAction.Actions)
                    {
                        var caseAction = action as CaseAction;
                        if (caseAction != null)
                        {
                            string caseConditionString = caseAction.CaseActionCondition.ToCultureInvariantRepresentation();
                            if (result.FindIndex(x => x == caseConditionString) < 0)
                            {
                                result.Add(caseConditionString);
                            }
                        }
                    }
                }

                return result;
            }
        }

        public string TargetSelectCaseCondition
        {
            get { return _gotoAction.TargetSelectCaseCondition; }
            set
            {
                if (_gotoAction.TargetSelectCaseCondition == value)
                    return;

                var orgSettingValue = new
                {
                    TargetSelectCaseCondition = _gotoAction.TargetSelectCaseCondition,
                    ActionName = Action.Name
                };

                // The empty-string fallback stops a null condition from being replaced by the
                // current one; a blank condition then produces the "?" placeholder in the name.
                var newSettingValue = new
                {
                    TargetSelectCaseCondition = value,
                    ActionName = GenerateGotoActionName(newTargetSelectCaseCondition: value ?? "")
                };

                Action<dynamic> doUpdate = settingValue =>
                {
                    _gotoAction.TargetSelectCaseCondition = settingValue.TargetSelectCaseCondition;
                    NotifyOfPropertyChange(() => TargetSelectCaseCondition);
                    using (UndoRedoOperation.UndoSuppressor)
                    {
                        ActionName = settingValue.ActionName;
                    }
                };

                UndoRedoOperation.SubmitAndExecute(orgSettingValue, newSettingValue, doUpdate);
            }
        }

        public override bool CanModifyActionName
        {
            get
            {
                // The default ActionName is based on a template and user shouldn't modify it.
                return false;
            }
        }

        #endregion

        #region Functions

        #region Overrides

        protected override void OnParentActionGroupChanged(ActionGroupViewModel orgParent, bool undoAddBack, bool isMoving)
        {
            base.OnParentActionGroupChanged(orgParent, undoAddBack, isMoving);

            // Break and Continue names include the parent group, so the name is rebuilt whenever
            // the parent changes. An undo that re-adds a removed action keeps its old serial
            // number, while a fresh add may get a new one.
            if (ParentActionGroupViewModel != null && _gotoAction != null)
            {
                // If removed (undoAddBack) coming back, keep the original serial number.
                bool keepSerialNumber = undoAddBack;
                ActionName = GenerateGotoActionName(keepSerialNumber: keepSerialNumber);
            }
        }

        public override void OnCollectionChanged()
        {
            base.OnCollectionChanged();

            // Renames or deletions elsewhere can change the resolved target text, so the name is
            // regenerated keeping its serial number. If this editor is active, the list for the
            // current mode is raised again.
            bool keepSerialNumber = true;
            ActionName = GenerateGotoActionName(keepSerialNumber: keepSerialNumber);

            if (IsActive)
            {
                switch (Mode)
                {
                    case GotoActionMode.Goto:
                        NotifyOfPropertyChange(() => ReachableActions);
                        break;
                    case GotoActionMode.SelectCase:
                        NotifyOfPropertyChange(() => SelectCaseActionConditions);
                        break;
                }
            }
        }

        protected override void OnOptionsPageContainerChanged(OptionsPageContainerBase oldOptionsPageContainer)
        {
            // Moves the subscription from the previous container's aggregator to the current one,
            // so Handle stops hearing rename messages from the old container.
            if (oldOptionsPageContainer != null)
            {
                oldOptionsPageContainer.EventAggregator.Unsubscribe(this);
            }

            if (OptionsPageContainer != null)
            {
                OptionsPageContainer.EventAggregator.Subscribe(this);
            }
        }

        public override string OptionsPageName
        {
            get
            {
                // Break and Continue pages show the short form of the compound action name; the
                // other modes use the base page name.
                switch (Mode)
                {
                    case GotoActionMode.Break:
                    case GotoActionMode.Continue:
                        return Action.GetShortNameFromCompoundName(ActionName);
                    case GotoActionMode.Goto:
                    case GotoActionMode.SelectCase:
                    default:
                        return base.OptionsPageName;
                }
            }
        }

        #endregion

        #region Implement interface IHandle<PropertyChangedEventArgsEx>

        /// <summary>
        /// Prevent from cyclic update loop.
        /// </summary>
        public void Handle(PropertyChangedEventArgsEx message)
        {
            // Every write in this handler runs under UndoSuppressor, so follow-on renames are
            // applied directly instead of being pushed as separate undo steps.
            using (UndoRedoOperation.UndoSuppressor)
            {
                var sourceActionViewModel = message.Source as ActionViewModelBase;
                if (sourceActionViewModel != null
                    && message.PropertyName == Utility.GetPropertyName(() => ActionName))
                {
                    var oldActionName = message.OldValue as string;
                    var newActionName = message.NewValue as string;
                    if (oldActionName == null && newActionName == null)
                        return;

                    // If any goto action points to this action, update the target action name.
                    if (!string.IsNullOrEmpty(oldActionName) && !string.IsNullOrEmpty(newActionName)
                        && _gotoAction.TargetActionName == oldActionName)
                    {
                        _gotoAction.TargetActionName = newActionName;

                        // Only Goto mode shows the target in its name. A rename from this Goto
                        // itself is not answered with another rename, and the early return skips
                        // the parent check.
                        if (Mode == GotoActionMode.Goto
                            && sourceActionViewModel.Action != _gotoAction)
                        {
                            // Commit changes immediately but not pushed to undo/redo stack.
                            var keepSerialNumber = true;
                            ActionName = GenerateGotoActionName(keepSerialNumber: keepSerialNumber);
                            return;
                        }
                    }

                    if (sourceActionViewModel == ParentActionGroupViewModel)
                    {
                        // If associated action group name is modified, update the default ActionName.
                        if (Mode == GotoActionMode.Break || Mode == GotoActionMode.Continue)
                        {
                            // Commit changes immediately but not pushed to undo/redo stack.
                            var keepSerialNumber = true;
                            ActionName = GenerateGotoActionName(keepSerialNumber: keepSerialNumber);
                            return;
                        }
                    }
                }

                var caseActionViewModel = message.Source as CaseActionViewModel;
                if (caseActionViewModel != null
                    && message.PropertyName == Utility.GetPropertyName(() => caseActionViewModel.CaseAction.CaseActionCondition))
                {
                    // Renaming a case from this Goto's target condition to a non-empty value is
                    // handled in two ways. If no case keeps the old condition and the renamed case
                    // is the one that now matches the new condition, the target follows it: case A
                    // renamed to B makes the target B. If another case still has A, the target
                    // stays and only the name is refreshed.
                    var oldCondition = message.OldValue as string;
                    var newCondition = message.NewValue as string;

                    if (oldCondition == this.TargetSelectCaseCondition
                        && !string.IsNullOrEmpty(newCondition))
                    {
                        var selectCaseAction = IntegrationAction.FindAncestor<SelectCaseAction>(_gotoAction, null);
                        var caseAction = _gotoAction.FindCaseAction(selectCaseAction, oldCondition);
                        if (caseAction == null)
                        {
                            caseAction = _gotoAction.FindCaseAction(selectCaseAction, newCondition);
                            if (caseActionViewModel.Action == caseAction && caseAction != null)
                            {
                                _gotoAction.TargetSelectCaseCondition = newCondition;
                            }
                        }

                        // The name is regenerated only in SelectCase mode and only when a matching
                        // case was found.
                        if (caseAction != null && Mode == GotoActionMode.SelectCase)
                        {
                            // Commit changes immediately but not pushed to undo/redo stack.
                            var keepSerialNumber = true;
                            ActionName = GenerateGotoActionName(keepSerialNumber: keepSerialNumber);
                        }
                    }
                }
            }
        }

        #endregion

        public override string HelpIndex
        {
            get { return "Action_Goto.htm"; }
        }

        /// <summary>
        /// Builds the name from a mode and targets, each defaulting to the current value when null.
        /// Examples: Goto to Print gives "Go To (Print)", SelectCase with a blank condition gives
        /// "Go To (?)", and Break in the root group gives "End of Group".
        /// </summary>
        private string GenerateGotoActionName(GotoActionMode? newMode = null, string newTargetActionName = null,
            string newTargetSelectCaseCondition = null, bool keepSerialNumber = false)
        {
            if (!newMode.HasValue)
                newMode = Mode;
            if (newTargetActionName == null)
                newTargetActionName = this.TargetActionName;
            if (newTargetSelectCaseCondition == null)
                newTargetSelectCaseCondition = this.TargetSelectCaseCondition;

            // Generate as the default action name
            string suggestedActionName = ModeGotoActionDefaultName;

            if (newMode != null)
            {
                switch (newMode.Value)
                {
                    case GotoActionMode.Break:
                        // If this GotoAction is located at the root action group level, don't specify the parent name
                        if (this.ParentActionGroupViewModel.IsRootActionGroup)
                            suggestedActionName = ModeBreakActionDefaultName;
                        else
                            suggestedActionName = Action.GetCompoundName(ModeBreakActionDefaultName);
                        break;
                    case GotoActionMode.Continue:
                        // If this GotoAction is located at the root action group level, don't specify the parent name
                        if (this.ParentActionGroupViewModel.IsRootActionGroup)
                            suggestedActionName = ModeContinueActionDefaultName;
                        else
                            suggestedActionName = Action.GetCompoundName(ModeContinueActionDefaultName);
                        break;
                    case GotoActionMode.SelectCase:
                        suggestedActionName += " (" + (string.IsNullOrWhiteSpace(newTargetSelectCaseCondition) ? "?" : newTargetSelectCaseCondition) + ")";
                        break;
                    default:
                        var finalTargetActionName = GetFinalTargetActionName(newTargetActionName);
                        // A blank resolved target, or a null from a Goto loop, shows as "?".
                        if (string.IsNullOrWhiteSpace(finalTargetActionName))
                            finalTargetActionName = "?";
                        suggestedActionName += " (" + finalTargetActionName + ")";
                        break;
                }
            }

            // The current name is kept when it equals the suggestion. It is also kept when serial
            // numbers are kept and it parses as the suggestion plus a serial number, so repeated
            // regeneration leaves names stable.
            if (Action.Name != null && Action.Name.StartsWith(suggestedActionName))
            {
                // Keep same name.
                if (Action.Name == suggestedActionName)
                    return Action.Name;

                // Keep serial number unchanged.
                string actionNameWithoutSerialNumber;
                int serialNumber;
                if (keepSerialNumber
                    && BackendHelper.TryParseNameWithSerialNumber(Action.Name, out actionNameWithoutSerialNumber, out serialNumber)
                    && suggestedActionName == actionNameWithoutSerialNumber)
                    return Action.Name;
            }

            // Verify the suggested new name, then find a new unique name.
            string newActionName = null;
            string orgActionNameWithoutSerialNumber;
            int orgSerialNumber;
            // Otherwise the old serial number is moved onto the new base text if that combination
            // is unused. Failing that, or when serial numbers are not kept,
            // GenerateUniqueActionName picks a fresh unique name.
            if (keepSerialNumber
                && BackendHelper.TryParseNameWithSerialNumber(Action.Name, out orgActionNameWithoutSerialNumber, out orgSerialNumber))
            {
                string possibleNewName = BackendHelper.MakeNameWithSerialNumber(suggestedActionName, orgSerialNumber);
                if (IsActionNameUnique(possibleNewName))
                    newActionName = possibleNewName;
            }

            if (newActionName == null)
            {
                newActionName = GenerateUniqueActionName(suggestedActionName);
            }

            return newActionName;
        }

        /// <summary>
        /// Resolves the text shown for a target. A missing target or a non-Goto target returns the
        /// given name. A SelectCase Goto returns its condition. A Break or Continue Goto returns
        /// that Goto's own name. A Goto in Goto mode is added to the history and followed
        /// recursively.
        /// </summary>
        private string GetFinalTargetActionName(string targetActionName,
            List<GotoAction> historyGotoActionList = null)
        {
            if (targetActionName == "Actions")
            {
                return Properties.Resources.EditPage_OptionsPageName_Actions;
            }

            // If there is more than one goto along the action path, only display the terminal (final) target action name.
            // Background:
            //  1) An action Goto might become obsolete when the referred action is deleted.
            //     In this case, the display target action name is replaced by the name of deleted action inside parenthesis.
            //  2) An acton Goto can target another Goto, thus forming a sequence of Gotos.
            //     For clear understanding, the target action name displayed is always the terminal target action name.
            //  3) For GotoActionMode.SelectCase, the target action name is generate from the select case condition.

            if (historyGotoActionList == null)
            {
                // The capacity is only a starting size; the list grows if a chain is longer.
                const int defaultCapacity = 20;
                historyGotoActionList = new List<GotoAction>(capacity: defaultCapacity);
                historyGotoActionList.Add(_gotoAction);
            }

            // Avoid from dead loop
            var targetAction = _gotoAction.FindTargetAction(targetActionName);
            // Loop check: if A targets B and B targets A, resolving from A adds B, finds A in the
            // history, and returns null. A missing target (null) is never found in the history
            // here.
            if (historyGotoActionList.Find(x => x == targetAction) != null)
                return null;

            if (targetAction == null)
                return targetActionName;

            var targetGotoAction = targetAction as GotoAction;
            if (targetGotoAction == null)
                return targetActionName;

            switch (targetGotoAction.Mode)
            {
                case GotoActionMode.SelectCase:
                    return targetGotoAction.TargetSelectCaseCondition;

                case GotoActionMode.Goto:
                    historyGotoActionList.Add(targetGotoAction);
                    return GetFinalTargetActionName(targetGotoAction.TargetActionName, historyGotoActionList);

                case GotoActionMode.Break:
                case GotoActionMode.Continue:
                default:
                    return targetGotoAction.Name;
            }
        }

        #endregion
    }
}
