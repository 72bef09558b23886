/*
 * A variable options page for a whole integration file. It gives the base class a new
 * VariableListProvider and the file's variable dictionary, then supplies the file-level specifics.
 * It lists the file's built-in variables and treats every Integration among the file's actions as
 * a possible user of a variable. It finds references by serializing each integration to XML for
 * the base check. When the base lookup finds no view, it builds a VariableOptionsView with
 * integration-file titles.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;
using Seagull.BarTender.Print;
using BarTender.Services.Integrations;
using Seagull.Framework.Serialization;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Views.Controls;
using Seagull.Wpf.Mvvm.Services;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    internal class IntegrationFileVariableOptionsViewModel : VariableOptionsViewModelBase
    {
        #region fields
        private IntegrationFile _integrationFile;
        #endregion

        public IntegrationFileVariableOptionsViewModel(IntegrationFile integrationFile)
            : base(new VariableListProvider(), integrationFile.Actions.Variables as VariableDictionary)
        {
            _integrationFile = integrationFile;
            UpdateVariableIsInUseInformation(false);
        }

        /// <summary>
        /// The variables view, with the integration file's titles: no view bears this view model's
        /// name.
        /// </summary>
        public override object GetView(object context = null)
        {
            object view = base.GetView(context);
            // A view found by the base lookup is returned unchanged; only the fallback view gets
            // the integration-file titles and messages.
            if (view == null)
            {
                var variableView = new VariableOptionsView();
                variableView.BuiltInVariablesTitle = Resources.VariablesOptions_Title_BuiltIn_IntegrationFile_Variables;
                variableView.BuiltInVariableDescription = Resources.VariablesOptions_BuiltIn_IntegrationFile_Variables_Description;

                var customVariableView = variableView.FindName("CustomVariableOptionsView") as CustomVariableOptionsView;
                // If no element named CustomVariableOptionsView is found, the custom section keeps
                // its own header and messages.
                if (customVariableView != null)
                {
                    customVariableView.Header = Resources.VariablesOptions_Title_Custom_IntegrationFile_Variables;
                    customVariableView.VariableNotReferencedMessage = Resources.VariablesOptions_ThisVariableIsNotCurrentlyReferencedByAnyIntegrations;
                    customVariableView.VariableReferencedMessage = Resources.VariablesOptions_TheFollowingIntegrationsReferenceThisVariable;
                }
                view = variableView;
            }
            return view;
        }

        public override ObservableCollection<VariableInfoExt> BuiltInVariables
        {
            get
            {
                // A new collection is created on every read, so changes made to a returned
                // collection do not carry over to the next read.
                return new ObservableCollection<VariableInfoExt>(_variableListProvider.IntegrationFileBuiltInVariableList);
            }
        }

        protected override IEnumerable<Integration> GetCanUseVariableIntegrations()
        {
            return _integrationFile.Actions.OfType<Integration>();
        }

        protected override void FindIntegrationActionsReferencingToVariable(
            string variableName, List<string> actionNameList)
        {
            foreach (var integration in GetCanUseVariableIntegrations())
            {
                // Each integration is serialized again on every call, so the cost grows with the
                // number and size of the integrations. An integration's name is added once when
                // the check succeeds.
                string integrationXml = integration.ToXML();
                if (IsVariableUsedInIntegration(variableName, integrationXml, integration.Actions))
                {
                    actionNameList.Add(integration.Name);
                }
            }
        }

        protected override string NewVariableDefaultNamePrefix
        {
            get
            {
                return "NewVariable";
            }
        }

        protected override void CheckNameCollision(string variableName)
        {
            List<VariableInfoExt> systemVariables = _variableListProvider.IntegrationCustomVariableList;
            if (systemVariables != null)
            {
                // This is an exact, case-sensitive match against the integration-level custom
                // variables. A match only shows a warning, because nothing in this method rejects
                // the name.
                int index = systemVariables.FindIndex(varInfo => varInfo.VariableName == variableName);
                if (index >= 0)
                {
                    IoC.Get<INotification>().Notify(
                          Resources.VariablesOptions_NameValidation_CollideWithIntegrationVariable
                        , Resources.ApplicationTitle
                        , NotificationResultOption.Yes
                        , NotificationImage.Warning);
                }
            }
        }
    }
}
