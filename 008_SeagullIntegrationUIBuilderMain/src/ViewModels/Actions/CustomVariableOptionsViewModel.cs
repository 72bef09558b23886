/*
 * Custom-variable options where the base class hooks do nothing: no built-in variables, no in-use
 * tracking, no reference search, no integration list and no name-collision check.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using global::BarTender.Services.Integrations;
    using Seagull.IntegrationUI.Builder.Main.Models.Core;

    public class CustomVariableOptionsViewModel : VariableOptionsViewModelBase
    {
        public CustomVariableOptionsViewModel(VariableListProvider variableListProvider, VariableDictionary customVariableHostDictionary)
            : base(variableListProvider, customVariableHostDictionary)
        {
        }

        public override void UpdateVariableIsInUseInformation(bool skipSelectedCustomVariable = false)
        {
        }

        public override ObservableCollection<VariableInfoExt> BuiltInVariables
        {
            // Always null, so callers that bind to built-in variables get nothing from this class.
            get { return null; }
        }
        protected override void FindIntegrationActionsReferencingToVariable(string variableName, List<string> actionNameList)
        {
        }

        protected override IEnumerable<Integration> GetCanUseVariableIntegrations()
        {
            return null;
        }

        protected override void CheckNameCollision(string variableName)
        {

        }
    }
}
