/*
 * Variable options for an integration file, plugging file-level data into the shared
 * variable-options base. It supplies the file's variable dictionary and the built-in variable list
 * for files. It treats the integrations among the file's actions as the places where variables can
 * be used, and it checks new names against integration custom variables.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Models.Repositories;
using Seagull.IntegrationUI.Builder.Main.Services.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Caliburn.Micro;
using Seagull.Wpf.Mvvm.Services;


namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    class IntegrationFileVariableOptionsViewModel : VariableOptionsViewModelBase
    {
        private IntegrationFile _integrationFile;

        public IntegrationFileVariableOptionsViewModel(IntegrationFile integrationFile)
            : base(new VariableListProvider(), integrationFile.Actions.Variables as VariableDictionary)
        {
            _integrationFile = integrationFile;
            // The file is stored before this call, so any override reached from it sees the file.
            UpdateVariableIsInUseInformation(false);
        }

        public override ObservableCollection<VariableInfoExt> BuiltInVariables
        {
            // A new collection is built on every read.
            get { return new ObservableCollection<VariableInfoExt>(_variableListProvider.IntegrationFileBuiltInVariableList); }
        }

        protected override IEnumerable<Integration> GetCanUseVariableIntegrations()
        {
            return _integrationFile.Actions.OfType<Integration>();
        }

        protected override void FindIntegrationActionsReferencingToVariable(string variableName, List<string> actionNameList)
        {
            // Each integration is serialized to XML and checked together with its own actions.
            // Names of matching integrations are appended, and the list is never cleared here.
            foreach (var integration in GetCanUseVariableIntegrations())
            {
                var commandArgumentString = integration.ToXML();
                if (IsVariableUsedInIntegration(variableName, commandArgumentString, integration.Actions))
                {
                    actionNameList.Add(integration.Name);
                }
            }
        }

        protected override string NewVariableDefaultNamePrefix
        { 
            get { return Resources.VariablesOptions_IntegrationFile_New_Variable_Prefix; }
        }

        protected override void CheckNameCollision(string variableName)
        {
            var customVariables = _variableListProvider.IntegrationCustomVariableList;
            if (customVariables != null)
            {
                // The match is exact and case-sensitive. A hit only shows an error notification;
                // nothing is returned or thrown, so the caller is not told of the collision.
                var index = customVariables.FindIndex(varInfo => varInfo.VariableName == variableName);
                if (index >= 0)
                {
                    var notification = IoC.Get<INotification>();
                    notification.Notify(Resources.VariablesOptions_NameValidation_CollideWithIntegrationVariable, Resources.ApplicationTitle, NotificationResultOption.OK, NotificationImage.Error);
                }
            }
        }
    }
}
