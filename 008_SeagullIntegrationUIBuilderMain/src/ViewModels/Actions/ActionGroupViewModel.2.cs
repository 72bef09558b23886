/*
 * View model for an action group: it exposes the group's run method and loop count as undoable
 * properties, builds view-model trees for actions, and adds new actions to the group. NewAction
 * shows a wizard dialog and NewActionGroup asks a factory for an empty group; both pass the new
 * action to AddAction. AddAction gives the action a name unique in the whole tree, builds its view
 * models, initializes them without recording undo steps, and then attaches it to this group in one
 * undoable step. One wizard instance is kept in a static field and shared by every group view
 * model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Seagull.Framework;
using Seagull.Framework.Logging;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewActionWizard;
using Seagull.Wpf;
using Seagull.Wpf.Mvvm.Services;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class ActionGroupViewModel : ActionViewModelBase
    {
        #region Private Fields

        ActionGroup _actionGroup;
        IntegrationViewModelBase _parentIntegrationViewModel;
        IEventAggregator _eventAggregator;

        /// <summary>
        /// Created on the first NewAction call and reused after that, so it is shared by all
        /// instances of this class.
        /// </summary>
        static NewActionWizardViewModel _newActionWizardViewModel;

        #endregion

        #region Constructors

        public ActionGroupViewModel(ActionGroup integrationAction, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel
                                    , OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            _actionGroup = integrationAction;
            _parentIntegrationViewModel = integrationViewModel;
            // Resolved once from the IoC container and used to publish the panel message when a
            // wizard action is added.
            _eventAggregator = IoC.Get<IEventAggregator>();
        }

        #endregion

        #region Public Properties

        public ActionGroup ActionGroup
        {
            get { return _actionGroup; }
        }

        public ActionGroupRunMethod RunMethod
        {
            get { return _actionGroup.RunMethod; }
            set
            {
                // The change goes through the undo system with the old and new values;
                // SetRunMethod applies it and raises the notification, so undo and redo take the
                // same path.
                UndoRedoOperation.SubmitAndExecute(RunMethod, value, SetRunMethod, true, false);
            }
        }

        public int LoopIterations
        {
            get { return _actionGroup.LoopIterations; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(LoopIterations, value, SetLoopIterations, true, false);
            }
        }

        #endregion

        #region Public Methods

        public static ActionViewModelBase CreateActionViewModelHierarchy(IntegrationAction action, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel
                                                                        , OptionsPageContainerBase optionsPageContainer)
        {
            // The factory finds the view model by a name built from the action's runtime type, so
            // an action of type ActionGroup maps to "ActionGroupViewModel".
            string viewModelClassName = string.Format("{0}ViewModel", action.GetType().Name);

            if (action is ActionGroup)
            {
                ActionGroupViewModel newActionGroupViewModel = IoC.Get<IViewModelFactory>().GetActionViewModelInstance(viewModelClassName, action, parentActionGroupViewModel, integrationViewModel
                                                                                                                                            , optionsPageContainer) as ActionGroupViewModel;
                // Each child is built recursively with the new group view model as its parent, so
                // nested groups are built to any depth. The returned child view models are not
                // stored here.
                foreach (IntegrationAction childAction in (action as ActionGroup).Actions)
                    CreateActionViewModelHierarchy(childAction, newActionGroupViewModel, integrationViewModel, optionsPageContainer);
                return newActionGroupViewModel;
            }
            else
            {
                // Only this branch catches factory exceptions. A failure is logged with its inner
                // message and null is returned, and AddAction turns that null into a "not
                // supported" notice.
                Seagull.Framework.Logging.Log logger;
                try
                {
                    return IoC.Get<IViewModelFactory>().GetActionViewModelInstance(viewModelClassName, action, parentActionGroupViewModel, integrationViewModel, optionsPageContainer) as ActionViewModelBase;
                }
                catch (Exception ex)
                {
                    logger = IoC.Get<Seagull.Framework.Logging.Log>();
                    logger.Error("Create {0} instance exception: {1}", viewModelClassName, ex.Message);
                    if (ex.InnerException != null)
                        logger.Error("\t{0}", ex.InnerException.Message);
                    return null;
                }
            }
        }

        public void NewAction(string category = "")
        {
            if (_newActionWizardViewModel == null)
            {
                _newActionWizardViewModel = new NewActionWizardViewModel();
            }

            // The category string is split on spaces, so "Print Database" becomes the list
            // ["Print", "Database"]. A null or empty string sets ShowCategories to null.
            _newActionWizardViewModel.ShowCategories = string.IsNullOrEmpty(category) ? null : new List<string>(category.Split(' '));

            if (!_optionsPageContainer.CanContainPrintAction)
                _newActionWizardViewModel.HidePrintCategory = true;

            IntegrationAction newAction = null;

            // ShowDialog returns a nullable bool, and Equals(true) treats both false and null as a
            // cancel.
            if (IoC.Get<IWindowManager>().ShowDialog(_newActionWizardViewModel).Equals(true))
            {
                // Generate IntegrationAction from the NewActionWizard
                if ((newAction = _newActionWizardViewModel.GetResultingIntegrationAction()) != null)
                {
                    BusyCursor.Wait();

                    // The properties panel is asked to show before the action is added, so it is
                    // visible when the new action becomes the selected page.
                    _eventAggregator.Publish(new ShowPanelMessage(ShowPanelMessage.PanelView.Properties));
                    AddAction(newAction);
                }
            }
        }

        public void NewActionGroup()
        {
            var newAction = IntegrationActionFactory.CreateIntegrationAction(IntegrationActionFactory.ActionTypeId.ActionGroup);
            AddAction(newAction);
        }

        #endregion

        #region Onternal Methods

        /// <summary>
        /// The index is passed unchanged to AddToActionGroup, and -1 is the default when the caller
        /// gives none.
        /// </summary>
        internal void AddAction(IntegrationAction newAction, int index = -1)
        {
            // The name is checked against the whole tree from the root group, not only against
            // this group's children.
            BackendHelper.MakeUniqueActionName(BackendHelper.FindRootActionGroup(ActionGroup), newAction, newAction.DisplayName);
            var newActionViewModel = CreateActionViewModelHierarchy(newAction, this, _parentIntegrationViewModel, _optionsPageContainer);

            if (newActionViewModel != null)
            {
                // Changes made during initialization are not recorded as undo steps, so only the
                // attach below can be undone.
                using (UndoRedoOperation.UndoSuppressor)
                {
                    newActionViewModel.InitializeAfterWizard(_parentIntegrationViewModel.Integration);
                }

                // The current selection is saved first so that undo can restore it.
                IOptionsPage oldSelectedOptionsPage = _optionsPageContainer != null ? _optionsPageContainer.SelectedOptionsPage : null;

                // Submitted with null as the old value and this group as the new one. Execute and
                // redo run the lambda with this group, which attaches the action and selects it.
                // Undo runs it with null, which passes null to AddToActionGroup and selects the
                // saved page again.
                UndoRedoOperation.SubmitAndExecute((ActionGroupViewModel)null, this
                    , settingValue =>
                        {
                            newActionViewModel.AddToActionGroup(settingValue, index);
                            // Raised so that bindings on the parent group update after each attach
                            // and detach.
                            newActionViewModel.NotifyOfPropertyChange(() => newActionViewModel.ParentActionGroupViewModel);
                            if (_optionsPageContainer != null)
                            {
                                _optionsPageContainer.SelectedOptionsPage = settingValue != null ? newActionViewModel : oldSelectedOptionsPage;
                                _optionsPageContainer.NotifyOfCollectionChanged();
                            }
                        }, true, false);
            }
            else
            {
                INotification messagebox = IoC.Get<INotification>();
                messagebox.Notify("Sorry. This action is not yet supported.");
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The root group opens the general actions help page, and a nested group opens the
        /// action-group page.
        /// </summary>
        public override string HelpIndex
        {
            get { return IsRootActionGroup ?  "Actions_PropertiesPage.htm" : "Action_Group.htm"; }
        }

        #endregion

        #region SetProperty methods

        /// <summary>
        /// Used as the apply step for the undo system, so each do, undo and redo writes the model
        /// and notifies bindings.
        /// </summary>
        private void SetRunMethod(ActionGroupRunMethod settingValue)
        {
            _actionGroup.RunMethod = settingValue;
            NotifyOfPropertyChange(() => RunMethod);
        }

        private void SetLoopIterations(int settingValue)
        {
            _actionGroup.LoopIterations = settingValue;
            NotifyOfPropertyChange(() => LoopIterations);
        }

        #endregion
    }
}
