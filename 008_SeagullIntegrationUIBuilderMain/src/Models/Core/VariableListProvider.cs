/*
 * Builds the variable lists the editor offers at one point of an integration design: built-in and
 * custom integration variables, action inputs or outputs, main integration file variables and
 * process environment variables. The constructor fixes the scope: every Integration in the main
 * file, one integration, or one integration and action. Filter then narrows the lists by
 * trigger-event stage. Each list is rebuilt from the current model on every read, and most return
 * null instead of an empty list, so callers must test for null. GetDefaultInputVariableName and
 * GetVariableType answer per-variable questions from the same scope.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using BarTender.Services.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
    public class VariableListProvider 
    {
        /// <summary>
        /// Stages are compared with &lt; and &gt;, so their declared order matters: moving a member
        /// changes which lists are produced.
        /// </summary>
        public enum VariableAvailableWhen
        {
            DesignTime,
            TriggerEventArrived,
            TriggerEventBeingProcessed,
            TriggerEventCompleted
        };

        private Integration _integration;   // can be null
        private IntegrationAction _action;  // can be null
        /// <summary>
        /// Set only by the parameterless constructor. In that scope _integration and _action stay
        /// null, GetIntegrations reads the main file, and ActionVariableList is always null.
        /// </summary>
        private bool _allIntegrations;

        // NOTE!!! Default Variable Availability filter value is not 'DesignTime'
        // NOTE!!! The consumer is required to set the availability value.
        private VariableAvailableWhen _filter = VariableAvailableWhen.TriggerEventBeingProcessed;

        /// <summary>
        /// Constructor for getting ALL integrations variables
        /// </summary>
        public VariableListProvider()
        {
            _allIntegrations = true;
        }

        /// <summary>
        /// Constructor for getting Integration variables (actually any action variables)
        /// </summary>
        /// <param name="integration">Integration</param>
        public VariableListProvider(Integration integration)
        {
            _integration = integration;
            _action = null;
        }

        /// <summary>
        /// Constructor for getting an Action variables (actually any action variables)
        /// </summary>
        /// <param name="integration">Integration</param>
        /// <param name="action">Action</param>
        public VariableListProvider(Integration integration, IntegrationAction action)
        {
            _integration = integration;
            _action = action;
        }

        /// <summary>
        /// Filter available variables based on integration evens
        /// </summary>
        public VariableAvailableWhen Filter 
        {
            get { return _filter; }
            set { _filter = value; }
        }

        /// <summary>
        /// Gets a combined list of Integration built-in and custom IntegrationViewModel variables.
        /// NOTE: The integration can be null when _allIntegrations is true.
        /// </summary>
        public List<VariableInfoExt> IntegrationVariableList
        {
            get
            {
                // Built-ins come before customs: two built-ins and one custom give three entries
                // in that order, while none of either gives null.
                List<VariableInfoExt> integrationVars = new List<VariableInfoExt>();

                var builtInVars = IntegrationBuiltInVariableList;
                if (builtInVars != null)
                {
                    integrationVars.AddRange(builtInVars);
                }
              
                var customVars = IntegrationCustomVariableList;
                if (customVars != null)
                {
                    integrationVars.AddRange(customVars);
                }

                if (integrationVars.Count > 0)
                {
                    return integrationVars;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets a list of integration built-in variables
        /// NOTE: Available only when 'TriggerEventArrived'
        /// </summary>
        public List<VariableInfoExt> IntegrationBuiltInVariableList
        {
            get
            {
                // Walks every integration in scope; with none in scope the result is null.
                List<VariableInfoExt> integrationBuiltInVars = new List<VariableInfoExt>();

                foreach (Integration integration in GetIntegrations())
                {
                    // Provide built-in variable only when 'TriggerEventArrived'
                    List<VariableInfo> builtInVars = integration.GetBuiltInVariableInfoList((Filter > VariableAvailableWhen.DesignTime));
                    if (builtInVars != null)
                    {
                        foreach (VariableInfo builtInVar in builtInVars)
                        {
                            integrationBuiltInVars.Add(new VariableInfoExt(builtInVar));
                        }
                    }
                }
                if (integrationBuiltInVars.Count > 0)
                {
                    return integrationBuiltInVars;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets a list of integration custom variables
        /// </summary>
        public List<VariableInfoExt> IntegrationCustomVariableList
        {
            get
            {
                List<VariableInfoExt> integrationCustomVars = new List<VariableInfoExt>();

                foreach (Integration integration in GetIntegrations())
                {
                    // Unlike the built-ins, custom variables do not depend on Filter.
                    List<VariableInfo> customVars = integration.GetCustomVariableInfoList();
                    if (customVars != null)
                    {
                        foreach (VariableInfo customVar in customVars)
                        {
                            integrationCustomVars.Add(new VariableInfoExt(customVar));
                        }
                    }
                }
                if (integrationCustomVars.Count > 0)
                {
                    return integrationCustomVars;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets a list of integration action variables.
        /// </summary>
        /// <remarks>
        /// Integration varibles are not included in the resulting list.
        /// </remarks>
        public List<VariableInfoExt> ActionVariableList
        {
            get
            {
                // DesignTime and TriggerEventArrived offer no action variables.
                if(Filter <= VariableAvailableWhen.TriggerEventArrived)
                    return null;

                // TriggerEventBeingProcessed uses the action's inputs; TriggerEventCompleted uses
                // the outputs of every action in the integration.
                bool useIntegrationTriggerEventCompletedVariables = (Filter == VariableAvailableWhen.TriggerEventCompleted);
                // Without an action, only TriggerEventCompleted continues. It uses the outputs of
                // all actions in _integration, so it needs an integration.
                if ((!useIntegrationTriggerEventCompletedVariables && _action == null) || (useIntegrationTriggerEventCompletedVariables && _integration == null))
                {
                    return null; 
                }

                // Read once here and used to hide action variables whose names are already
                // integration variables.
                List<VariableInfoExt> integrationVars = IntegrationVariableList;

                List<VariableInfo> actionVars = useIntegrationTriggerEventCompletedVariables ? _integration.Actions.GetAllActionsOutputVariableInfoList() : _action.GetInputVariableInfoList();
                if (actionVars != null && actionVars.Count > 0)
                {
                    List<VariableInfoExt> actionVarList = new List<VariableInfoExt>();
                    foreach (VariableInfo actionVar in actionVars)
                    {
                        if (integrationVars != null)
                        {   // Filter integration variable with the same name of the action variable
                            // Example: inputs EventData and Count, with EventData among the
                            // integration variables, yield only Count. Names are compared with ==,
                            // so case must match.
                            if (integrationVars.FindIndex(var => var.VariableName == actionVar.VariableName) >= 0)
                            {
                                continue;
                            }
                        }
                        actionVarList.Add(new VariableInfoExt(actionVar));
                    }
                    // If every action variable was a duplicate, the result is null rather than
                    // empty.
                    if (actionVarList.Count > 0)
                    {
                        // Return action variables ONLY
                        return actionVarList;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets a combined list of IntegrationFile built-in and custom variables.
        /// </summary>
        public List<VariableInfoExt> IntegrationFileVariableList
        {
            get
            {
                // File built-ins come before file customs; null when both sources give nothing.
                List<VariableInfoExt> varList = new List<VariableInfoExt>();

                List<VariableInfoExt> builtInVars = IntegrationFileBuiltInVariableList;
                if (builtInVars != null)
                {
                    varList.AddRange(builtInVars);
                }

                List<VariableInfoExt> customVars = IntegrationFileCustomVariableList;
                if (customVars != null)
                {
                    varList.AddRange(customVars);
                }

                if (varList.Count > 0)
                {
                    return varList;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets a list of integration file built-in variables.
        /// </summary>
        public List<VariableInfoExt> IntegrationFileBuiltInVariableList
        {
            get
            {
                // The main file is fetched from the IoC container on every read, so the list
                // follows the currently open document.
                IntegrationFile integrationFile = IoC.Get<DocumentModel>().MainIntegartionFile;

                List<VariableInfoExt> varList = new List<VariableInfoExt>();
                List<VariableInfo> builtInVars = integrationFile.GetBuiltInVariableInfoList();
                // A non-null source gives a list here even when it is empty, while the custom list
                // below turns an empty source into null.
                if (builtInVars != null)
                {
                    foreach (VariableInfo builtInVar in builtInVars)
                    {
                        varList.Add(new VariableInfoExt(builtInVar));
                    }
                    return varList;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets a list of integration file custom variables.
        /// </summary>
        public List<VariableInfoExt> IntegrationFileCustomVariableList
        {
            get
            {
                IntegrationFile integrationFile = IoC.Get<DocumentModel>().MainIntegartionFile;

                List<VariableInfoExt> varList = new List<VariableInfoExt>();
                List<VariableInfo> customVars = integrationFile.GetCustomVariableInfoList();
                if (customVars != null && customVars.Count != 0)
                {
                    foreach (VariableInfo customVar in customVars)
                    {
                        varList.Add(new VariableInfoExt(customVar));
                    }
                    return varList;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets a list of environment variables.
        /// </summary>
        public static List<VariableInfoExt> GetEnvironmentVariableList()
        {
            // Static: reads the current process environment on each call, types every entry as
            // string and fetches each value again by name.
            List<VariableInfoExt> varList = new List<VariableInfoExt>();
            IDictionary variables = Environment.GetEnvironmentVariables();
            foreach (string name in variables.Keys)
            {
                varList.Add(new VariableInfoExt(name, typeof(string), Environment.GetEnvironmentVariable(name)));
            }
            if (varList.Count > 0)
            {
                return varList;
            }
            return null;
        }

        #region Public Methods

        /// <summary>
        /// Checks in a fixed order: all-integrations scope, then the TriggerEventCompleted stage,
        /// then the action's own default, then EventData or EventTime. Example: an action scope at
        /// TriggerEventBeingProcessed, whose action has no default and whose integration has
        /// EventData among its built-ins, returns "EventData".
        /// </summary>
        public string GetDefaultInputVariableName()
        {
            if (_allIntegrations)
            {
                return "IntegrationFileName"; // filter integration file variable names
            }

            if (Filter == VariableAvailableWhen.TriggerEventCompleted)
            {
                return "Response";
            }

            if (_action != null)
            {
                string variableName = _action.GetDefaultInputVariableName();
                if (!String.IsNullOrWhiteSpace(variableName))
                {
                    return variableName;    // override
                }

                // Use EventData if available
                if (HasEventDataVariable())
                {
                    return "EventData";
                }
                else
                {
                    return "EventTime";
                }
            }
            // Reached only for a single-integration scope without an action, at any stage except
            // TriggerEventCompleted.
            return "IntegrationName";       // filter integration variable names (default)
        }

        /// <summary>
        /// Fills the three lists from the properties above; any of them can come back null.
        /// </summary>
        public void GetVariableLists(bool allowReadonlyVariables, out List<VariableInfoExt> actionVariableList, out List<VariableInfoExt> integrationVariableList, out List<VariableInfoExt> integrationFileVariableList)
        {
            actionVariableList = ActionVariableList;
            integrationVariableList = IntegrationVariableList;
            integrationFileVariableList = IntegrationFileVariableList;
        }

        /// <summary>
        /// The action wins over the integration; with neither, as in the all-integrations scope,
        /// every name maps to string.
        /// </summary>
        public Type GetVariableType(string variableName)
        {
            if (_action != null)
            {
                return _action.GetVariableType(variableName);
            }

            if (_integration != null)
            {
                return _integration.GetVariableType(variableName);
            }
            return typeof(string);
        }

        /// <summary>
        /// Depends on Filter through the built-in list, and matches the name exactly.
        /// </summary>
        public bool HasEventDataVariable()
        {
            List<VariableInfoExt> integrationBuiltInVarList = IntegrationBuiltInVariableList;

            if (integrationBuiltInVarList != null)
            {
                var eventData = integrationBuiltInVarList.FirstOrDefault(v => v.VariableName == "EventData");
                return (eventData != null);
            }
            return false;
        }

        /// <summary>
        /// In the all-integrations scope, it enumerates the Integration entries of the main file's
        /// Actions lazily, so each caller reads them afresh. Otherwise it yields the one
        /// integration, or nothing when that is null.
        /// </summary>
        private IEnumerable<Integration> GetIntegrations()
        {
            if (_allIntegrations)
            {
                var integrationFile = IoC.Get<DocumentModel>().MainIntegartionFile;
                return integrationFile.Actions.OfType<Integration>();
            }
            else
            {
                List<Integration> integrations = new List<Integration>();
                if (_integration != null)
                {
                    integrations.Add(_integration);
                }
                return integrations;
            }
        }

        #endregion
    }
}
