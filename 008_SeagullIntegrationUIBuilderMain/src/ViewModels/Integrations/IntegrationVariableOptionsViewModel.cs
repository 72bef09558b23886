/*
 * Runs the variables options page for a single integration. The base class is given a variable
 * provider, filtered to variables available when the trigger event arrives, together with the
 * integration's variable dictionary. GetView creates the shared variable view on demand and fills
 * in titles and messages specific to integrations. A variable reference is found by searching the
 * integration's own XML with its actions detached, then walking its action groups recursively.
 * Usage information is refreshed when the page is activated, and on collection changes only while
 * it is active.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;
using Caliburn.Micro;
using Seagull.BarTender.Integration;
using Seagull.IntegrationUI.Builder.Main.Models;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Views.Controls;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.Properties;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    public class IntegrationVariableOptionsViewModel : VariableOptionsViewModelBase, IOptionsPageViewModel
    {
        #region Constructor

        /// <summary>
        /// The provider and the dictionary both come from the same integration. The 'as' cast
        /// passes null if Variables is not a VariableDictionary.
        /// </summary>
        public IntegrationVariableOptionsViewModel(IntegrationViewModelBase integrationViewModel) 
            : base(new VariableListProvider(integrationViewModel.Integration) { Filter = VariableListProvider.VariableAvailableWhen.TriggerEventArrived },
                integrationViewModel.Integration.Variables as VariableDictionary)
        {
            _integration = integrationViewModel.Integration;
        }
        #endregion


        #region Public Methods

        public override object GetView(object context = null)
        {
            object view = base.GetView(context);
            // Only when the base returns no view is a new one taken from the container and
            // customised; a view the base returns is used unchanged.
            if( view == null)
            {
                view = IoC.Get<VariableOptionsView>();

                VariableOptionsView variableView = view as VariableOptionsView;
                variableView.BuiltInVariablesTitle = Resources.VariablesOptions_Title_BuiltIn_Integration_Variables;
                variableView.BuiltInVariableDescription = Resources.VariablesOptions_BuiltIn_Integration_Variables_Description;

                // The custom-variable section is looked up by its XAML name. If it is not found,
                // only the built-in titles are set.
                var customVariableView = variableView.FindName("CustomVariableOptionsView") as CustomVariableOptionsView;
                if (customVariableView != null)
                {
                    customVariableView.Header = Resources.VariablesOptions_Title_Custom_Integration_Variables;
                    customVariableView.VariableNotReferencedMessage = Resources.VariablesOptions_ThisVariableIsNotCurrentlyReferencedByAnyIntegrationsOrActions;
                    customVariableView.VariableReferencedMessage = Resources.VariablesOptions_TheFollowingActionsReferenceThisVariable;
                }
            }
            return view;
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Runs after base activation, so the in-use marks reflect the current actions each
            // time the page is shown.
            UpdateVariableIsInUseInformation(false);
        }
        #endregion

        #region Public Properties
        public override ObservableCollection<VariableInfoExt> BuiltInVariables
        {
            get
            {
                // A new collection is built on every read, so each binding gets its own copy of
                // the provider's list.
                return new ObservableCollection<VariableInfoExt>(_variableListProvider.IntegrationBuiltInVariableList);
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// The only integration offered as able to use these variables is this one.
        /// </summary>
        protected override IEnumerable<Integration> GetCanUseVariableIntegrations()
        {
            // Make a list of the integration that can use variable.
            return new List<Integration>() { _integration };
        }

        /// <summary>
        /// Adds the integration's name if its own attributes mention the variable, then adds every
        /// referencing leaf action. A reference is the name wrapped in percent signs, so the
        /// variable Count matches %Count%.
        /// </summary>
        protected override void FindIntegrationActionsReferencingToVariable(string variableName, List<string> actionNameList)
        {
            // First check the integration itself.
            ActionGroup actions = _integration.Actions;
            // Detaching the actions makes ToXML cover only the integration's own attributes. The
            // local copy keeps the actions so they can be restored and searched afterwards.
            _integration.Actions = null;   // to only check the integration info attributes.
            if ( _integration.ToXML().IndexOf( string.Format("%{0}%", variableName)) >= 0)
            {
                actionNameList.Add(_integration.Name);
            }
            _integration.Actions = actions;

            // Now find the integration's direct child actions.
            GetActionsReferencingToVariable(variableName, actions, actionNameList);
        }

        /// <summary>
        /// A name matching an integration-file custom variable (case-sensitive ==) only shows a
        /// notification. Nothing in this method rejects or changes the name.
        /// </summary>
        protected override void CheckNameCollision(string variableName)
        {
            // Check if there is another variable with a same name.
            var collection = _variableListProvider.IntegrationFileCustomVariableList;
            if (collection != null &&
                collection.FindIndex(varInfo => varInfo.VariableName == variableName) >= 0)
            {
                string message = Resources.VariablesOptions_NameValidation_CollideWithIntegrationFileVariable;
                IoC.Get<Wpf.Mvvm.Services.INotification>().Notify(message, Resources.ApplicationTitle, Wpf.Mvvm.Services.NotificationResultOption.OK, Wpf.Mvvm.Services.NotificationImage.None);
            }
        }

        #endregion

        #region IOptionsPageViewModel implementation

        public void OnViewAttaching(object view, object context)
        {
        }

        /// <summary>
        /// Skipped while the page is inactive, because OnActivate refreshes the information when
        /// the page is shown again.
        /// </summary>
        public virtual void OnCollectionChanged()
        {
            // Update variable referencing information only when this view is active.
            if (IsActive)
            {
                UpdateVariableIsInUseInformation(false);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Walks the group depth first. A leaf action is listed if its XML contains %name%, or if
        /// its output variable list has an entry with that name. For example, an action with output
        /// variable Total is listed for Total even without %Total% in its XML. A null group adds
        /// nothing.
        /// </summary>
        private void GetActionsReferencingToVariable(string variableName, ActionGroup actionGroup, List<string> actionNameList)
        {
            if (actionGroup != null)
            {
                foreach (IntegrationAction child in actionGroup)
                {
                    if (child is ActionGroup)
                    {
                        // Recursive call and return.
                        GetActionsReferencingToVariable(variableName, child as ActionGroup, actionNameList);
                        // Skips the leaf check for the group itself, so group names never enter
                        // the list; only their leaf actions can.
                        continue;
                    }
                    if (child.ToXML().IndexOf(string.Format("%{0}%", variableName)) < 0)
                    {
                        if (child.GetOutputVariableInfoList(true).FindIndex(varInfo => varInfo.VariableName == variableName) < 0)
                            continue;
                    }
                    actionNameList.Add(child.Name);
                }
            }
        }
        #endregion

        #region Private Fields

        // This field make using <IntegrationActions> properties easier.
        private Integration _integration;
        #endregion
    }
}
