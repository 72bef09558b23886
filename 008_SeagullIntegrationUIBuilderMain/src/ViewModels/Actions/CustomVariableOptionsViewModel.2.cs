/*
 * Provides variable options over a custom variable dictionary with empty in-use tracking,
 * reference search and collision checks. Its integration list and built-in variable collection are
 * null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using BarTender.Services.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class CustomVariableOptionsViewModel : VariableOptionsViewModelBase
    {
        public CustomVariableOptionsViewModel(VariableListProvider variableListProvider, VariableDictionary customVariableHostDictionary)
            : base(variableListProvider, customVariableHostDictionary) { }

        public override void UpdateVariableIsInUseInformation(bool skipSelectedCustomVariable = false) { }
        protected override void FindIntegrationActionsReferencingToVariable(string variableName, List<string> actionNameList) { }
        /// <summary>
        /// Returns null rather than an empty sequence, so callers in the base class receive null.
        /// </summary>
        protected override IEnumerable<Integration> GetCanUseVariableIntegrations() { return null; }
        protected override void CheckNameCollision(string variableName) { }
        public override ObservableCollection<VariableInfoExt> BuiltInVariables { get { return null; } }
    }
}
