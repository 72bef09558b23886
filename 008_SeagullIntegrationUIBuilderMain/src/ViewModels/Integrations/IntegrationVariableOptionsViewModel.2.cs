/*
 * Backs the variable options page for one integration. The base class gets the shared variable
 * list provider and the integration's variable dictionary. This class supplies the built-in
 * integration variables and restricts variable use to this one integration. It finds the actions
 * that reference a variable by searching serialized XML for %name% and by checking action outputs.
 * Usage information is refreshed when the page activates, and again when the custom variable
 * collection changes while the page is active.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Views.Controls;
using BarTender.Services.Integrations;
using Seagull.Wpf.Mvvm.Services;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    public class IntegrationVariableOptionsViewModel : VariableOptionsViewModelBase, IOptionsPageViewModel
    {
        /// <summary>
        /// The integration whose settings and action tree are searched for variable references.
        /// </summary>
        private Integration _integration;

        /// <summary>
        /// If Variables is not a VariableDictionary, the as cast yields null and the base receives
        /// null.
        /// </summary>
        public IntegrationVariableOptionsViewModel(IntegrationViewModelBase integrationViewModel)
            : base(integrationViewModel.VariableListProvider, integrationViewModel.Integration.Variables as VariableDictionary)
        {
            this._integration = integrationViewModel.Integration;
        }

        public override object GetView(object context = null)
        {
            object view = base.GetView(context);

            // A view the base already holds is returned as is; only a freshly resolved
            // VariableOptionsView gets the integration-specific titles and messages.
            if (view == null)
            {
                view = IoC.Get<VariableOptionsView>();
                VariableOptionsView varOptView = view as VariableOptionsView;

                varOptView.BuiltInVariablesTitle =
                    Properties.Resources.VariablesOptions_Title_BuiltIn_Integration_Variables;
                varOptView.BuiltInVariableDescription =
                    Properties.Resources.VariablesOptions_BuiltIn_Integration_Variables_Description;

                // The custom section is found by element name; if no element with that name and
                // type exists, its header and messages stay unset.
                CustomVariableOptionsView customVariableView =
                    varOptView.FindName("CustomVariableOptionsView") as Main.Views.Controls.CustomVariableOptionsView;
                if (customVariableView != null)
                {
                    customVariableView.Header =
                        Properties.Resources.VariablesOptions_Title_Custom_Integration_Variables;
                    customVariableView.VariableNotReferencedMessage =
                        Properties.Resources.VariablesOptions_ThisVariableIsNotCurrentlyReferencedByAnyIntegrationsOrActions;
                    customVariableView.VariableReferencedMessage =
                        Properties.Resources.VariablesOptions_TheFollowingActionsReferenceThisVariable;
                }
            }

            return view;
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // Runs after base activation so the in-use flags match the integration's current
            // actions.
            this.UpdateVariableIsInUseInformation(false);
        }

        public override ObservableCollection<VariableInfoExt> BuiltInVariables
        {
            // Builds a new collection on every read, so changes made to the returned collection
            // are not kept.
            get { return new ObservableCollection<VariableInfoExt>(_variableListProvider.IntegrationBuiltInVariableList); }
        }

        protected override IEnumerable<Integration> GetCanUseVariableIntegrations()
        {
            // Only this integration can use its variables, so the list always has exactly one
            // entry.
            return new List<Integration> { _integration };
        }

        /// <summary>
        /// Adds the integration's name when its own settings mention the variable, then adds every
        /// nested action that references it. For example, variable Qty matches any XML text
        /// containing %Qty%.
        /// </summary>
        protected override void FindIntegrationActionsReferencingToVariable(string variableName, List<string> actionNameList)
        {
            ActionGroup actionGroup = _integration.Actions;

            // Actions are detached so the XML holds only the integration's own settings; otherwise
            // text inside any action would also list the integration.
            _integration.Actions = null;
            // Plain substring search: a %name% match anywhere in the XML counts.
            if (_integration.ToXML().IndexOf(string.Format("%{0}%", variableName)) >= 0)
            {
                actionNameList.Add(_integration.Name);
            }
            // The original action group is reattached before the recursive search, so the
            // integration ends up as it was.
            _integration.Actions = actionGroup;

            GetActionsReferencingToVariable(variableName, actionGroup, actionNameList);
        }

        protected override void CheckNameCollision(string variableName)
        {
            // A name already used by a file-level custom variable brings up an error notification;
            // a null list skips the check.
            List<VariableInfoExt> fileCustomVariables = this._variableListProvider.IntegrationFileCustomVariableList;
            if (fileCustomVariables != null)
            {
                if (fileCustomVariables.FindIndex(varInfo => varInfo.VariableName == variableName) >= 0)
                {
                    // Only notifies the user; the method returns nothing to the caller.
                    IoC.Get<INotification>().Notify(
                        Properties.Resources.VariablesOptions_NameValidation_CollideWithIntegrationFileVariable,
                        Properties.Resources.ApplicationTitle,
                        NotificationResultOption.OK,
                        NotificationImage.Error);
                }
            }
        }

        #region IOptionsPageViewModel
        public void OnViewAttaching(object view, object context)
        {
        }
        #endregion IOptionsPageViewModel

        #region Override methods for the CustomVariableOptionsView
        /// <summary>
        /// Handle the event when the collection of the custom variables is changed
        /// No matter if the collection changed event is triggered only when the variables
        /// are added or removed
        /// The checking for the variable being referenced by the integration is always
        /// needed.
        /// </summary>
        public virtual void OnCollectionChanged()
        {
            // Skipped while the page is inactive, because OnActivate refreshes the usage
            // information when the page is shown.
            if (IsActive)
            {
                UpdateVariableIsInUseInformation(false);
            }
        }
        #endregion

        #region Private method for the InteileViewModelBase
        /// <summary>
        /// Get the actions which reference the integration variable
        /// </summary>
        /// <param name="variableName"></param>
        /// <param name="actionGroup"></param>
        /// <param name="actionNameList"></param>
        private void GetActionsReferencingToVariable(string variableName, ActionGroup actionGroup, List<string> actionNameList)
        {
            // A null group adds nothing.
            if (actionGroup != null)
            {
                foreach (IntegrationAction action in actionGroup)
                {
                    // Check whether the action is a group or a action
                    if (action is ActionGroup)
                    {
                        // Groups are searched recursively, so actions at any depth are found; a
                        // group's own name is never added.
                        GetActionsReferencingToVariable(variableName, action as ActionGroup, actionNameList);
                    }
                    else
                    {
                        // An action counts if its XML contains %name% or its output variables
                        // include the name; the name comparison is case-sensitive.
                        if (action.ToXML().IndexOf(string.Format("%{0}%", variableName)) >= 0 ||
                            action.GetOutputVariableInfoList(true).FindIndex(varInfo => varInfo.VariableName == variableName) >= 0)
                        {
                            actionNameList.Add(action.Name);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
