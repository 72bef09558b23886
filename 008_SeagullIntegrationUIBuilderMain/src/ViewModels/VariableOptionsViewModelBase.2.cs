/*
 * Manages a sorted, selectable list of custom variables backed by a host VariableDictionary, and
 * derived classes supply the built-in variables and the integrations to inspect. The constructor
 * loads existing dictionary entries, except names that VariableNames.FindName reports, in the
 * order set by the comparer and selects the first one. Adding, deleting and changing the selection
 * go through undoable commands, and each of these keeps the list, the dictionary and the selection
 * consistent. Only the selected variable's PropertyChanged is observed: a rename re-sorts it in
 * place, and a value change recomputes which other variables are in use. A variable counts as in
 * use when "%name%" occurs in an integration's XML or an action lists it as an output variable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using Caliburn.Micro;
using Seagull.Framework.Collections;
using Seagull.Framework.Undo;
using Seagull.Framework.Utility;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using resx = Seagull.IntegrationUI.Builder.Main.Properties.Resources;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// Defines a view model base class for variable options.
    /// </summary>
    public abstract class VariableOptionsViewModelBase : Screen, IHelpIndexProvider
    {
        #region Fields

        /// <summary>
        /// Backing store of the variable values, and the only source read when the constructor
        /// builds the list.
        /// </summary>
        private VariableDictionary _customVariableHostDictionary;
        protected VariableListProvider _variableListProvider;
        
        /// <summary>
        /// Set directly only in the constructor; otherwise it changes through the undo-recorded
        /// SelectedCustomVariable setter, which also moves the PropertyChanged subscription.
        /// </summary>
        private CustomVariableViewModel _selectedCustomVariable;

        /// <summary>
        /// The same comparer is used for insertion and for re-sorting after a rename, so both keep
        /// one order.
        /// </summary>
        private NaturalStringComparer _comparer = new NaturalStringComparer();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableOptionsViewModelBase"/> class.
        /// </summary>
        public VariableOptionsViewModelBase(VariableListProvider variableListProvider, VariableDictionary customVariableHostDictionary)
        {
            _variableListProvider = variableListProvider;
            // The field is assigned before the check, but a null argument still throws
            // ArgumentNullException before any other work.
            if (_variableListProvider == null)
            {
                throw new ArgumentNullException("variableListProvider");
            }
            _customVariableHostDictionary = customVariableHostDictionary;
            if (_customVariableHostDictionary == null)
            {
                throw new ArgumentNullException("customVariableHostDictionary");
            }
            CustomVariables = new ObservableCollection<CustomVariableViewModel>();
            foreach (string variableName in _customVariableHostDictionary.Dictionary.Keys)
            {
                // Names found by VariableNames.FindName are skipped and never become custom
                // variable view models.
                if (!VariableNames.FindName(variableName))
                {
                   CustomVariableViewModel newVariable = new CustomVariableViewModel(
                       variableName, _customVariableHostDictionary[variableName], _variableListProvider);
                   // Collision checks from the variable are forwarded to the virtual
                   // CheckNameCollision, which does nothing in this base class.
                   newVariable.CheckNameCollisionAction += x => CheckNameCollision(x);
                   newVariable.AddToHostDictionary(_customVariableHostDictionary);
                   InsertCustomVariable(newVariable);
                }
            }
            // The first sorted variable is selected without going through the undo system, and it
            // gets the same handler that the setter would attach.
            if (CustomVariables.Count > 0)
            {
                _selectedCustomVariable = CustomVariables[0];
                _selectedCustomVariable.PropertyChanged += SelectedCustomVariable_PropertyChanged;
            }
        }

        #endregion

        #region Properties

        public abstract ObservableCollection<VariableInfoExt> BuiltInVariables
        {
            get;
        }

        public ObservableCollection<CustomVariableViewModel> CustomVariables
        {
            get;
            private set;
        }

        public CustomVariableViewModel SelectedCustomVariable
        {
            get
            {
                return _selectedCustomVariable;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<CustomVariableViewModel>(
                    _selectedCustomVariable, value,
                    (settingValue) =>
                    {
                        // The handler moves from the old selection to the new one, so only the
                        // selected variable's changes are observed.
                        if (_selectedCustomVariable != null)
                        {
                            _selectedCustomVariable.PropertyChanged -= SelectedCustomVariable_PropertyChanged;
                        }
                        _selectedCustomVariable = settingValue;
                        if (_selectedCustomVariable != null)
                        {
                            _selectedCustomVariable.PropertyChanged += SelectedCustomVariable_PropertyChanged;
                        }
                        NotifyOfPropertyChange(() => SelectedCustomVariable);
                        // The referencing-action list depends on the selection, so it is announced
                        // together with it.
                        NotifyOfPropertyChange(() => ActionsReferenceToSelectedCustomVariable);
                    }
                );
            }
        }

        /// <summary>
        /// Each read recomputes the list through the abstract lookup and, as a side effect, sets
        /// IsInUse on the selected variable; with no selection, it returns an empty list.
        /// </summary>
        public List<string> ActionsReferenceToSelectedCustomVariable
        {
            get
            {
                List<string> actionNameList = new List<string>();
                if (SelectedCustomVariable != null)
                {
                    FindIntegrationActionsReferencingToVariable(SelectedCustomVariable.Name, actionNameList);
                    SelectedCustomVariable.IsInUse = actionNameList.Count > 0;
                }
                return actionNameList;
            }
        }

        #endregion

        #region Methods

        public void AddNewCustomVariable()
        {
            string newVariableName = NewVariableDefaultNamePrefix + "1";
            int index;

            // The loop tries names prefix plus 1 through prefix plus Count+1. With n variables at
            // most n names are taken, so one of these n+1 candidates is free; for example, with
            // prefix+1 and prefix+3 present, prefix+1 is taken and prefix+2 is chosen.
            for (index = 0; index < CustomVariables.Count + 1; index++)
            {
                newVariableName = string.Format("{0}{1}", NewVariableDefaultNamePrefix, index + 1);
                if (CustomVariables.Count(v => v.Name == newVariableName) == 0)
                {
                    break;
                }
            }

            CustomVariableViewModel newVariable = new CustomVariableViewModel(newVariableName, string.Empty, _variableListProvider);
            newVariable.CheckNameCollisionAction += x => CheckNameCollision(x);
            IUndoableCommand command = new UndoableCommand<CustomVariableViewModel>(
                newVariable,
                newVariable,
                (settingValue) =>
                {
                    // Execute inserts the variable in sorted position, selects it and only then
                    // adds it to the host dictionary.
                    InsertCustomVariable(settingValue);
                    SelectedCustomVariable = settingValue;
                    settingValue.AddToHostDictionary(_customVariableHostDictionary);
                },
                (settingValue) =>
                {
                    // Undo removes the variable through DeleteCustomVariable, which applies its
                    // own IsInUse check and submits its own command.
                    DeleteCustomVariable(settingValue);
                },
                false
            );

            UndoRedoOperation.SubmitAndExecute(command);
        }

        public void DeleteCustomVariable(CustomVariableViewModel variable)
        {
            // Variables marked in use are silently left alone, and a variable not in the list is
            // also ignored.
            if (variable.IsInUse)
            {
                return;
            }
            int index = CustomVariables.IndexOf(variable);
            if (index >= 0)
            {
                // The index and the previous selection are captured once, so redo reuses them.
                CustomVariableViewModel oldSelectedVariable = SelectedCustomVariable;
                IUndoableCommand command = new UndoableCommand<CustomVariableViewModel>(
                    variable,
                    variable,
                    (settingValue) =>
                    {
                        CustomVariables.RemoveAt(index);
                        if (oldSelectedVariable != null && oldSelectedVariable.Name == settingValue.Name)
                        {
                            // The item that moves into the removed slot is selected, or the new
                            // last item if the last item was removed; for example, removing index
                            // 2 of three leaves Count 2, and Math.Min(2, 1) selects index 1. This
                            // happens only when the removed variable was the selected one, matched
                            // by name.
                            SelectedCustomVariable = CustomVariables.Count > 0 ?
                                CustomVariables[Math.Min(index, CustomVariables.Count - 1)] : null;
                        }
                        variable.RemoveFromHostDictionary();
                        UpdateVariableIsInUseInformation();
                    },
                    (settingValue) =>
                    {
                        // Undo re-inserts by sort order rather than at the captured index,
                        // restores the dictionary entry and the earlier selection, and then
                        // refreshes the usage flags.
                        InsertCustomVariable(settingValue);
                        variable.AddToHostDictionary(_customVariableHostDictionary);
                        SelectedCustomVariable = oldSelectedVariable;
                        UpdateVariableIsInUseInformation();
                    },
                    false
                );

                UndoRedoOperation.SubmitAndExecute(command);
            }
        }

        public void DeleteSelectedVariable()
        {
            if (SelectedCustomVariable != null)
            {
                DeleteCustomVariable(SelectedCustomVariable);
            }
        }

        public void ImportCustomVariableValueFromFile()
        {
            IntegrationFileDialog fileDialog = IoC.Get<IntegrationFileDialog>();
            fileDialog.Filter = resx.IntegrationFileDialog_AllFilesDescription;
            fileDialog.ShowVault = false;
            fileDialog.Open(
                (selectedFileName) =>
                {
                    try
                    {
                        // The whole file text replaces the selected variable's value; a selection
                        // must exist, because SelectedCustomVariable is dereferenced without a
                        // check.
                        SelectedCustomVariable.Value = File.ReadAllText(selectedFileName);
                    }
                    catch (Exception e)
                    {
                        // Read errors are shown to the user through the notification service and
                        // are not rethrown.
                        IoC.Get<Wpf.Mvvm.Services.INotification>().Notify(e.Message, Resources.ApplicationTitle);
                    }
                }
            );
        }

        public void ExportCustomVariableValueToFile()
        {
            IntegrationFileDialog fileDialog = IoC.Get<IntegrationFileDialog>();
            fileDialog.Filter = resx.IntegrationFileDialog_AllFilesDescription;
            fileDialog.ShowVault = false;
            fileDialog.Save(
                string.Empty,
                (selectedFileName) =>
                {
                    // Export writes the value as UTF-8 with a byte order mark (the encoding's
                    // preamble), which the import reads back. An error is shown, not thrown.
                    const bool throwIfError = false;
                    // The value is cast to string before writing.
                    FileUtility.SaveAllTextToFile(selectedFileName, Encoding.UTF8, (string)SelectedCustomVariable.Value, throwIfError);
                }
            );
        }

        #endregion

        #region Protected Method

        protected virtual string NewVariableDefaultNamePrefix
        {
            get
            {
                return resx.VariablesOptions_Integration_New_Variable_Prefix;
            }
        }

        /// <summary>
        /// Implementations add to actionNameList the names of actions that reference the variable;
        /// a non-empty result marks the selected variable as in use.
        /// </summary>
        protected abstract void FindIntegrationActionsReferencingToVariable(string variableName, List<string> actionNameList);
        
        /// <summary>
        /// Supplies the integrations that UpdateVariableIsInUseInformation scans.
        /// </summary>
        protected abstract IEnumerable<Integration> GetCanUseVariableIntegrations();

        private void SelectedCustomVariable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A rename re-announces the referencing actions and moves the selected variable to its
            // sorted position.
            if (e.PropertyName == Utility.GetPropertyName(() => SelectedCustomVariable.Name))
            {
                NotifyOfPropertyChange(() => ActionsReferenceToSelectedCustomVariable);
                int oldIndex = CustomVariables.IndexOf(SelectedCustomVariable);
                int newIndex = CustomVariables.Count;
                for (int index = 0; index < CustomVariables.Count; index++)
                {
                    // Finds the first other item that ranks at or after the new name; if there is
                    // none, newIndex stays at Count, the end of the list.
                    if (index != oldIndex && _comparer.Compare(CustomVariables[index].Name, SelectedCustomVariable.Name) >= 0)
                    {
                        newIndex = index;
                        break;
                    }
                }
                // Move removes the item first, so a target after the old position shifts one place
                // left. For example, in three items with the selection at 0 and the first match at
                // 2, newIndex becomes 1 and Move(0, 1) runs.
                if (newIndex > oldIndex)
                {
                    newIndex--;
                }
                if (newIndex != oldIndex)
                {
                    CustomVariables.Move(oldIndex, newIndex);
                }
            }
            else if (e.PropertyName == Utility.GetPropertyName(() => SelectedCustomVariable.Value))
            {
                // A value change can affect other variables' usage but not the selected one, which
                // keeps its flag.
                UpdateVariableIsInUseInformation(true);
            }
        }

        private void InsertCustomVariable(CustomVariableViewModel variable)
        {
            // Inserts before the first item that ranks at or after the new name, so an equal name
            // goes ahead of the existing one; otherwise the variable is appended.
            for (int index = 0; index < CustomVariables.Count; index++)
            {
                if (_comparer.Compare(CustomVariables[index].Name, variable.Name) >= 0)
                {
                    CustomVariables.Insert(index, variable);
                    return;
                }
            }
            CustomVariables.Add(variable);
        }

        /// <summary>
        /// Updates the variables usage information for the Variables list.
        /// </summary>
        /// <param name="skipSelectedCustomVariable">If true, skip the selected custom variable</param>
        public virtual void UpdateVariableIsInUseInformation(bool skipSelectedCustomVariable = false)
        {
            // Announcing the property lets bindings re-read its getter, which refreshes the
            // selected variable's flag.
            if (!skipSelectedCustomVariable)
            {
                NotifyOfPropertyChange(() => ActionsReferenceToSelectedCustomVariable);
            }
            // Every unselected flag is cleared before the scan, so the flags below come only from
            // this pass.
            foreach (CustomVariableViewModel variable in CustomVariables)
            {
                if (variable != SelectedCustomVariable)
                {
                    variable.IsInUse = false;
                }
            }
            // Each integration starts as "all checked", and any variable still unused clears the
            // flag, so the scan stops after the first integration where every unselected variable
            // was found in use. With no variables, it stops after one integration.
            bool hasCheckedAllCustomVariables = false;
            foreach (Integration integration in GetCanUseVariableIntegrations())
            {
                if (hasCheckedAllCustomVariables)
                {
                    break;
                }
                hasCheckedAllCustomVariables = true;
                // The XML is built once per integration and shared by every variable test.
                string integrationXml = integration.ToXML();
                foreach (CustomVariableViewModel variable in CustomVariables)
                {
                    // Variables already marked in use are not tested again against later
                    // integrations.
                    if (variable != SelectedCustomVariable && !variable.IsInUse)
                    {
                        variable.IsInUse = IsVariableUsedInIntegration(variable.Name, integrationXml, integration.Actions);
                        if (!variable.IsInUse)
                        {
                            hasCheckedAllCustomVariables = false;
                        }
                    }
                }
            }
        }

        protected static bool IsVariableUsedInIntegration(string variableName, string integrationXml, ActionGroup actionGroup)
        {
            // Plain substring search for the name between percent signs anywhere in the serialized
            // integration, followed by a search of the action tree for output variables.
            return integrationXml.IndexOf(string.Format("%{0}%", variableName)) >= 0 ||
                IsVariableUsedAsOutputVaraible(actionGroup, variableName);
        }

        private static bool IsVariableUsedAsOutputVaraible(ActionGroup actionGroup, string variableName)
        {
            // Nested ActionGroups are searched recursively, and the first match at any depth
            // returns true.
            foreach (var action in actionGroup)
            {
                if (action is ActionGroup)
                {
                    if (IsVariableUsedAsOutputVaraible((ActionGroup)action, variableName))
                    {
                        return true;
                    }
                }
                else
                {
                    var varInfoList = action.GetOutputVariableInfoList(true);

                    // A leaf action matches only when an output variable name equals the variable
                    // name exactly.
                    if (varInfoList.FindIndex(varInfo => (varInfo.VariableName == variableName)) >= 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public virtual string HelpIndex
        {
            get
            {
                // Help page used by DoHelp, and derived classes can override it.
                return "PropertyPage_Variables.htm";
            }
        }

        public virtual void DoHelp()
        {
            HelpHelper.ShowBuilderHelp(HelpIndex);
        }

        protected UndoRedoOperation UndoRedoOperation
        {
            get
            {
                // Resolved from the container on every access.
                return IoC.Get<UndoRedoOperation>();
            }
        }

        /// <summary>
        /// Empty hook called when a custom variable raises CheckNameCollisionAction; derived
        /// classes can override it.
        /// </summary>
        protected virtual void CheckNameCollision(string variableName)
        {
        }

        #endregion
    }
}
