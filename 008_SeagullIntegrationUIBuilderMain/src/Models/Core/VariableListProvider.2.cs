/*
 * Builds variable lists for the builder UI, wrapping each source variable in a VariableInfoExt.
 * The parameterless constructor covers every Integration among the current document's main-file
 * actions; the other constructors cover one integration and optionally one action.
 * Integration-level lists join built-in and then custom variables from those integrations, while
 * file-level lists read the main file directly. The action list takes an action's input variables,
 * or the output variables of all actions, and drops names already present at integration level.
 * Each read rebuilds its list, and most getters return null instead of an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using BarTender.Services.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
    /// <summary>
    /// Provider that supplies different levels of variable list
    /// </summary>
    public class VariableListProvider
    {
        #region Private Fields
        private Integration _integration = null;
        private IntegrationAction _action = null;

        /// <summary>
        /// Set only by the parameterless constructor. When true, GetIntegrations ignores
        /// _integration and reads the integrations from the document.
        /// </summary>
        private bool _allIntegrations = false;
        private bool _useAllActionVariables = false;
        #endregion

        #region Constructor
        public VariableListProvider()
        {
            _allIntegrations = true;
        }

        public VariableListProvider(Integration integration)
        {
            _integration = integration;
            _action = null;
        }

        public VariableListProvider(Integration integration, IntegrationAction action)
        {
            _integration = integration;
            _action= action;
        }
        #endregion

        #region public Properties
        /// <summary>
        /// When true, ActionVariableList uses the output variables of every action in _integration
        /// instead of the input variables of _action.
        /// </summary>
        public bool UseAllActionsVariables
        {
            get
            {
                return _useAllActionVariables;
            }
            set
            {
                _useAllActionVariables = value;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the list of all variables that contains both Built-In and Custom variables in the Integration
        /// </summary>
        public List<VariableInfoExt> IntegrationVariableList
        {
            // Built-in entries come before custom ones. Returns null when neither part contributes
            // an entry, so callers must check for null.
            get
            {
                var varList = new List<VariableInfoExt>();
                var builtinList = IntegrationBuiltInVariableList;
                if (builtinList != null)
                    varList.AddRange(builtinList);
                var customList = IntegrationCustomVariableList;
                if (customList != null)
                    varList.AddRange(customList);

                return (varList.Count() > 0) ? varList : null;
            }
        }

        /// <summary>
        /// Returns the list of Built-in variables in the Integration
        /// </summary>
        public List<VariableInfoExt> IntegrationBuiltInVariableList
        {
            get
            {
                var varList = new List<VariableInfoExt>();
                // With a single-integration constructor and a null integration, GetIntegrations
                // yields nothing, so this getter returns null.
                var integrationList = GetIntegrations();
                foreach (var  integration in integrationList)
                {
                    var builtinList = integration.GetBuiltInVariableInfoList();
                    if (builtinList != null)
                    {
                        foreach (var v in builtinList)
                            varList.Add(new VariableInfoExt(v));
                    }
                }
                // An empty result becomes null; for example, two integrations with no built-in
                // variables give null, not an empty list.
                return (varList.Count() > 0) ? varList : null;
            }
        }

        /// <summary>
        /// Returns the list of Custom variables in the Integration
        /// </summary>
        public List<VariableInfoExt> IntegrationCustomVariableList
        {
            get
            {
                var varList = new List<VariableInfoExt>();
                var integrationList = GetIntegrations();
                foreach (var integration in integrationList)
                {
                    var customList = integration.GetCustomVariableInfoList();
                    if (customList != null)
                    {
                        foreach (var v in customList)
                            varList.Add(new VariableInfoExt(v));
                    }
                }
                return (varList.Count() > 0) ? varList : null;
            }
        }

        /// <summary>
        /// Returns the Variable list of the Action
        /// </summary>
        public List<VariableInfoExt> ActionVariableList
        {
            get
            {
                // The required object depends on the mode: all-actions mode needs an integration,
                // otherwise an action is needed. For example, the integration-only constructor
                // with UseAllActionsVariables false has no action, so the getter returns null.
                if (UseAllActionsVariables ? _integration != null : _action != null)
                {
                    var varList = IntegrationVariableList;

                    // When not in all-actions mode, outputVarList holds the action's input
                    // variables despite its name.
                    var outputVarList = UseAllActionsVariables
                                            ? _integration.Actions.GetAllActionsOutputVariableInfoList()
                                            : _action.GetInputVariableInfoList();
                    if (outputVarList != null && outputVarList.Count > 0)
                    {
                        var actionVarList = new List<VariableInfoExt>();

                        foreach (var v in outputVarList)
                        {
                            if (varList != null)
                            {

                                // Skips variables whose name already appears at integration level,
                                // using an exact string match. If every candidate is skipped,
                                // actionVarList stays empty and null is returned.
                                if (varList.FindIndex(@var => @var.VariableName == v.VariableName) >= 0)
                                    continue;
                            }
                            actionVarList.Add(new VariableInfoExt(v));
                        }

                        if (actionVarList.Count > 0)
                            return actionVarList;
                    }
                }

                // No variable list for the Action
                return null;
            }
        }

        /// <summary>
        /// Returns the full list of all variables including Built-in and Custom variables available in the file under operation
        /// </summary>
        public List<VariableInfoExt> IntegrationFileVariableList
        {
            get
            {
                // Reads the document's main file rather than the provider's integrations, so the
                // constructor arguments do not affect this result.
                var varList = new List<VariableInfoExt>();
                var builtinList = IntegrationFileBuiltInVariableList;

                if (builtinList != null)
                    varList.AddRange(builtinList);

                var customList = IntegrationFileCustomVariableList;
                if (customList != null)
                    varList.AddRange(customList);

                return (varList.Count > 0) ? varList : null;
            }
        }

        /// <summary>
        /// Returns the list of all Built-In variables available in the file under operation
        /// </summary>
        public List<VariableInfoExt> IntegrationFileBuiltInVariableList
        {
            get
            {
                var file = IoC.Get<DocumentModel>().MainIntegartionFile;
                var varList = new List<VariableInfoExt>();
                // A non-null but empty list from the file yields an empty list here, unlike the
                // integration-level getters. IntegrationFileVariableList still turns an entirely
                // empty combined result into null.
                var builtinList = file.GetBuiltInVariableInfoList();

                if (builtinList != null)
                {
                    foreach (var v in builtinList)
                        varList.Add(new VariableInfoExt(v));
                    return varList;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the list of all Custom variables available in the file under operation
        /// </summary>
        public List<VariableInfoExt> IntegrationFileCustomVariableList
        {
            get
            {
                var file = IoC.Get<DocumentModel>().MainIntegartionFile;
                var varList = new List<VariableInfoExt>();
                var customList = file.GetCustomVariableInfoList();

                if (customList != null)
                {
                    foreach (var v in customList)
                        varList.Add(new VariableInfoExt(v));
                    return varList;
                }
                return null;
            }
        }


        /// <summary>
        /// Looks for the exact name "EventData" among the built-in variables of the provider's
        /// integrations. Returns false when there are none.
        /// </summary>
        public bool HasEventDataVariable()
        {
            VariableInfoExt iVarExt = null;
            var builtinList = IntegrationBuiltInVariableList;
            if (builtinList != null)
                iVarExt = builtinList.Where(v => v.VariableName == "EventData").FirstOrDefault();

            return (iVarExt != null);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// In all-integrations mode, the document's main-file actions are filtered to Integration
        /// instances lazily, so they reflect the document when enumerated. Otherwise the result
        /// holds zero or one integration.
        /// </summary>
        private IEnumerable<Integration> GetIntegrations()
        {
            if (_allIntegrations)
                // Get all integrations
                return IoC.Get<DocumentModel>().MainIntegartionFile.Actions.OfType<Integration>();

            // Get the integration that the action is owned by
            var integrations = new List<Integration>();

            if (_integration != null)
                integrations.Add(_integration);

            return integrations;
        }
        #endregion
    }
}
