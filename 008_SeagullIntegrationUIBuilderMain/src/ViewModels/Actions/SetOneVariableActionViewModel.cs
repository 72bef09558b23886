using System;
using System.Linq;
using System.Collections.Generic;

using BarTender.Services.Integrations.Actions;


namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// ViewModel for SetOneVariableAction
    /// </summary>
    internal class SetOneVariableActionViewModel : ActionViewModelBase
    {
        private SetOneVariableAction _setOneVariableAction;


        public SetOneVariableActionViewModel(SetOneVariableAction integrationAction, Integrations.IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _setOneVariableAction = integrationAction;

            // Only an action with no name gets a generated one; an existing name is kept as is.
            if (string.IsNullOrEmpty(_setOneVariableAction.VariableName))
            {
                var customVariables = _variableListProvider.IntegrationCustomVariableList;
                var actionVariables = _variableListProvider.ActionVariableList;

                var variables = new List<Models.Core.VariableInfoExt>();

                // Do not include variables that will not be defined when this action is hit since they are created
                // at start of Started event since they convert from Captures = new [] { "variablename" = "${value}"} 
                if (actionVariables != null)
                {
                    // Only action variables whose names contain the default prefix are counted,
                    // since only those can clash with a generated name.
                    variables.AddRange(actionVariables.Where(v => v.VariableName.Contains(CustomVariableViewModel.NewVariableDefaultNamePrefix)));
                }

                if (customVariables != null)
                {
                    variables.AddRange(customVariables);
                }

                var newName = CustomVariableViewModel.NewVariableDefaultNamePrefix + "1";
                // This picks the lowest free numeric suffix. With n variables, one of the suffixes
                // 1 to n+1 must be free, so the loop always breaks. For example, with Prefix1 and
                // Prefix2 taken it gives Prefix3, and with only Prefix2 taken it gives Prefix1.
                for (var i = 1; i <= variables.Count + 1; i++)
                {
                    newName = CustomVariableViewModel.NewVariableDefaultNamePrefix + i.ToString();
                    // Names are compared by exact, case-sensitive equality.
                    if (variables.FindIndex(v => v.VariableName == newName) < 0)
                    {
                        break;
                    }
                }

                _setOneVariableAction.VariableName = newName;
            }


            // this CustomVariable will be set as this actions CustomVariable property and used to change
            // the property value in the underlying IntegrationAction
            CustomVariable = new CustomVariableViewModel(_setOneVariableAction.VariableName, _setOneVariableAction.VariableValue, _variableListProvider);
            // Name and Value edits are written straight back to the underlying action, and other
            // property changes are ignored.
            CustomVariable.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == Utilities.Utility.GetPropertyName(() => CustomVariable.Name))
                {
                    _setOneVariableAction.VariableName = CustomVariable.Name;
                }
                else if (e.PropertyName == Utilities.Utility.GetPropertyName(() => CustomVariable.Value))
                {
                    _setOneVariableAction.VariableValue = CustomVariable.Value;
                }
            };
        }


        public CustomVariableViewModel CustomVariable { get; private set; }


        /// <summary>
        /// Gets the help index.
        /// </summary>
        public override string HelpIndex
        {
            get { return "Action_SetVariable.htm"; }
        }
    }
}
