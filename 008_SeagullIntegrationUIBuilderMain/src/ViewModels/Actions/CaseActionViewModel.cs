/*
 * Presents one case branch of a select-case action group. It owns a condition view model, derives
 * its action name from the condition, and blocks moving, copying, cutting and duplicating the
 * default case. The condition view model's changes and the parent group's changes both arrive in
 * ViewModel_PropertyChanged. There, a condition change or a change to the parent's ActionName or
 * UseDefaultCase recomputes the name. Extended change events from the condition view model are
 * also republished on the options page's event aggregator.
 */
using System;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using System.ComponentModel;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class CaseActionViewModel : ActionGroupViewModel
    {
        public CaseActionViewModel(CaseAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            // Created before the subscription, so the notifications raised while its constructor
            // first reads the condition are not seen here.
            CaseActionConditionViewModel = new CaseActionConditionViewModel(this);
            CaseActionConditionViewModel.PropertyChanged += ViewModel_PropertyChanged;

            // Case branches cannot change their run type and cannot use credentials.
            ActionGeneralOptionsViewModel.CanEditRunType = false;
            ActionGeneralOptionsViewModel.EnableCredential = false;
        }

        #region INotifyPropertyChanged Members

        public CaseAction CaseAction { get { return Action as CaseAction; } }
        public CaseActionConditionViewModel CaseActionConditionViewModel { get; private set; }

        public bool IsDefaultCase { get { return (Action as CaseAction).IsDefaultCase; } }

        public override string OptionsPageName
        {
            get
            {
                // use base name if no serial number is found
                string baseActionName;
                int serialNumber;
                // When the name splits into a base and a serial number, only the base is
                // shortened; otherwise the full ActionName is used.
                if (!BackendHelper.TryParseNameWithSerialNumber(ActionName, out baseActionName, out serialNumber))
                {
                    baseActionName = ActionName;
                }
                return Action.GetShortNameFromCompoundName(baseActionName);
            }
        }

        /// <summary>
        /// The name comes from the condition, so it cannot be edited directly.
        /// </summary>
        public override bool CanModifyActionName
        {
            get
            {
                return false;
            }
        }
        #endregion

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // Only a select-case parent drives renaming and republishing. Under any other parent,
            // every event is ignored.
            SelectCaseActionViewModel caseActionGroupParent = ParentActionGroupViewModel as SelectCaseActionViewModel;
            if (caseActionGroupParent == null)
            {
                return;
            }

            // Matching is by property name only, whichever object raised the event.
            if (eventArgs.PropertyName ==
                Utility.GetPropertyName<CaseActionCondition>(() => CaseActionConditionViewModel.Condition)
                ||
                eventArgs.PropertyName ==
                Utility.GetPropertyName<string>(() => caseActionGroupParent.ActionName)
                ||
                eventArgs.PropertyName ==
                Utility.GetPropertyName<bool>(() => caseActionGroupParent.UseDefaultCase))
            {
                UpdateActionName();
                NotifyOfPropertyChange(() => OptionsPageName);
                NotifyOfPropertyChange(() => IsDefaultCase);
            }

            if (sender is CaseActionConditionViewModel)
            {
                if (OptionsPageContainer != null)
                {
                    // send message that the Condition of CaseAction changed
                    var changedEventArgs = eventArgs as PropertyChangedEventArgsEx;

                    // Only extended events that carry old and new values are forwarded, renamed as
                    // a change to CaseAction.CaseActionCondition on this view model.
                    if (changedEventArgs != null)
                    {
                        OptionsPageContainer.EventAggregator.Publish(new PropertyChangedEventArgsEx(this,
                                                                                                    Utility.
                                                                                                        GetPropertyName
                                                                                                        <
                                                                                                        CaseActionCondition
                                                                                                        >(
                                                                                                        () =>
                                                                                                        CaseAction.
                                                                                                            CaseActionCondition),
                                                                                                    changedEventArgs.
                                                                                                        OldValue,
                                                                                                    changedEventArgs.
                                                                                                        NewValue));
                    }
                }
            }
        }

        private void UpdateActionName()
        {
            // The compound name is built from the condition's string form. An empty result leaves
            // ActionName unchanged.
            string propertyValueName = Action.GetCompoundName(CaseAction.CaseActionCondition.ToString());
            if (!string.IsNullOrEmpty(propertyValueName))
            {
                // Update ActionName to reflect other peer CaseAction actions
                ActionName = BackendHelper.GetUpdatedActionName(BackendHelper.FindRootActionGroup(Action),
                                                                Action, propertyValueName);
            }
        }

        internal override void OnHierarchyInitialized()
        {
            // Called once the tree is built, with no previous parent, to subscribe to the current
            // parent and set the first name.
            OnParentActionGroupChanged(null, false, false);
        }

        protected override void OnParentActionGroupChanged(ActionGroupViewModel orgParent, bool undoAddBack, bool isMoving)
        {
            // Moves the subscription from the old parent to the new one before renaming, because
            // the name depends on the peers under the parent.
            if (orgParent != null)
            {
                orgParent.PropertyChanged -= ViewModel_PropertyChanged;
            }
            if (ParentActionGroupViewModel != null)
            {
                ParentActionGroupViewModel.PropertyChanged += ViewModel_PropertyChanged;
            }
            UpdateActionName();
        }

        public override bool IsActionMovable
        {
            get { return !IsDefaultCase && base.IsActionMovable; }
        }

        public override bool CanExecuteDuplicate
        {
            get { return !IsDefaultCase && base.CanExecuteDuplicate; }
        }

        public override bool CanExecuteCopy
        {
            get { return !IsDefaultCase && base.CanExecuteCopy; }
        }
        public override bool CanExecuteCut
        {
            get { return !IsDefaultCase && base.CanExecuteCut; }
        }
        public override bool CanExecuteMoveDown
        {
            get
            {
                if (!base.CanExecuteMoveDown)
                {
                    return false;
                }
                
                var parent = ParentActionGroupViewModel as SelectCaseActionViewModel;
                if(parent == null)
                {
                    return false;
                }

                // Blocks a move into the slot just above the default case. With DefaultCaseIndex
                // 3, the case at index 2 cannot move down.
                return !(parent.DefaultCaseIndex - 1 == parent.ChildPages.IndexOf(this));
            }
        }

        public override bool CanAccept(object droppingData, Behaviors.DropPositions dropPosition)
        {
            // Nothing may be dropped after the default case.
            if (dropPosition == Behaviors.DropPositions.AfterItem && IsDefaultCase)
            {
                return false;
            }
            return base.CanAccept(droppingData, dropPosition);
        }

        public override string HelpIndex
        {
            get
            {
                return @"Action_Case.htm";
            }
        }
    }
}
