/*
 * Backs a variables options page: the constructor loads the non-predefined entries of a host
 * VariableDictionary into CustomVariables as CustomVariableViewModel items, kept in natural name
 * order by InsertCustomVariable and re-sorted after a rename. Selecting, adding and deleting go
 * through UndoRedoOperation, each passing lambdas that update the host dictionary, the list and
 * the selection together. Only the selected variable has a PropertyChanged handler, which re-sorts
 * on Name changes and recomputes usage on Value changes. IsInUse flags come from subclass hooks,
 * and delete refuses variables flagged in use.
 */
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Caliburn.Micro;
using Seagull.Framework.Undo;
using Seagull.Framework.Collections;
using Seagull.Framework.Utility;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.Models.Core;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    public abstract class VariableOptionsViewModelBase : Screen, IHelpIndexProvider
    {
        /// <summary>
        /// Dictionary the custom variables live in; each CustomVariableViewModel registers or
        /// removes itself through AddToHostDictionary and RemoveFromHostDictionary.
        /// </summary>
        private VariableDictionary _customVariableHostDictionary;
        protected VariableListProvider _variableListProvider;
        private CustomVariableViewModel _selectedCustomVariable;

        public VariableOptionsViewModelBase(VariableListProvider variableListProvider, VariableDictionary customVariableHostDictionary)
        {
            _variableListProvider = variableListProvider;
            if (_variableListProvider == null)
            {
                throw new System.ArgumentNullException("variableListProvider");
            }

            _customVariableHostDictionary = customVariableHostDictionary;
            if (_customVariableHostDictionary == null)
            {
                throw new System.ArgumentNullException("customVariableHostDictionary");
            }

            CustomVariables = new ObservableCollection<CustomVariableViewModel>();
            // Loads existing entries and skips predefined names, so only user-defined variables
            // appear; each one gets the collision callback, is registered back into the host
            // dictionary and is placed in sorted position.
            foreach (var variableName in _customVariableHostDictionary.Dictionary.Keys)
            {
                if (!VariableNames.IsPredefinedVariableName(variableName))
                {
                    var newVariable = new CustomVariableViewModel(variableName, _customVariableHostDictionary[variableName], _variableListProvider);
                    newVariable.CheckNameCollisionAction += (x) => { CheckNameCollision(x); };
                    newVariable.AddToHostDictionary(_customVariableHostDictionary);

                    InsertCustomVariable(newVariable);
                }
            }

            // The first variable is selected by writing the field, bypassing the setter, so
            // loading creates no undo step and raises no notification; for that reason the handler
            // is attached here by hand.
            if (CustomVariables.Count > 0)
            {
                _selectedCustomVariable = CustomVariables[0];
                _selectedCustomVariable.PropertyChanged += new PropertyChangedEventHandler(SelectedCustomVariable_PropertyChanged);
            }
        }

        #region Properties

        public abstract ObservableCollection<VariableInfoExt> BuiltInVariables { get; }

        /// <summary>
        /// Sorted by name with the natural comparer; InsertCustomVariable and the rename handler
        /// maintain that order.
        /// </summary>
        public ObservableCollection<CustomVariableViewModel> CustomVariables { get; private set; }

        public CustomVariableViewModel SelectedCustomVariable 
        {
            get
            {
                return _selectedCustomVariable;
            }

            set
            {
                // The change is routed through UndoRedoOperation with the old value, the new value
                // and an apply lambda. The lambda moves the PropertyChanged handler from the
                // previous selection to the new one, so only one variable is observed at a time,
                // and it notifies both properties because the reference list depends on the
                // selection.
                UndoRedoOperation.SubmitAndExecute(
                    _selectedCustomVariable, value,
                    (settingValue) => 
                    {
                        if (_selectedCustomVariable != null)
                        {
                            _selectedCustomVariable.PropertyChanged -= new PropertyChangedEventHandler(SelectedCustomVariable_PropertyChanged);
                        }
                        _selectedCustomVariable = settingValue;
                        if (_selectedCustomVariable != null)
                        {
                            _selectedCustomVariable.PropertyChanged += new PropertyChangedEventHandler(SelectedCustomVariable_PropertyChanged);
                        }

                        NotifyOfPropertyChange(() => SelectedCustomVariable);
                        NotifyOfPropertyChange(() => ActionsReferenceToSelectedCustomVariable);
                    });
            }
        }

        /// <summary>
        /// Rebuilt on each read from the subclass hook; as a side effect it sets the selected
        /// variable's IsInUse from whether the list is non-empty, and it returns an empty list when
        /// nothing is selected.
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

        #endregion // Properties

        #region Methods

        public void AddNewCustomVariable()
        {
            // Picks the lowest unused suffix. The loop tries prefix1 through prefix(Count+1), and
            // Count existing names can block at most Count of those candidates, so it always ends
            // on a free one: with prefix1 and prefix2 taken it settles on prefix3.
            string newVariableName = NewVariableDefaultNamePrefix + "1";
            for (int i = 0; i < CustomVariables.Count + 1; i++)
            {
                newVariableName = string.Format("{0}{1}", NewVariableDefaultNamePrefix, (i + 1));
                if (CustomVariables.Count(v => v.Name == newVariableName) == 0)
                {
                    break;
                }
            }

            var newVariable = new CustomVariableViewModel(newVariableName, string.Empty, _variableListProvider);
            newVariable.CheckNameCollisionAction += (x) => { CheckNameCollision(x); };

            // Do registers the variable, inserts it in sorted position and selects it; undo
            // removes it again through DeleteCustomVariable.
            var command = new UndoableCommand<CustomVariableViewModel>(
                newVariable, newVariable, 
                (settingValue) => 
                {
                    settingValue.AddToHostDictionary(_customVariableHostDictionary);
                    InsertCustomVariable(settingValue);

                    SelectedCustomVariable = settingValue;
                }, 
                (settingValue) => 
                {
                    DeleteCustomVariable(settingValue);
                },
                false); 

            UndoRedoOperation.SubmitAndExecute(command);
        }

        public void DeleteCustomVariable(CustomVariableViewModel variable)
        {
            // A variable flagged in use is not deleted, and the call returns without any message.
            if (variable.IsInUse)
            {
                return;
            }

            // The index and the previous selection are captured here, so redo removes at this same
            // position and undo can restore the earlier selection.
            int deletedIndex = CustomVariables.IndexOf(variable);
            if (deletedIndex >= 0)
            {
                var oldSelectedVariable = SelectedCustomVariable;

                var command = new UndoableCommand<CustomVariableViewModel>(
                                    variable, variable,
                                    (settingValue) =>
                                    {
                                        variable.RemoveFromHostDictionary();
                                        CustomVariables.RemoveAt(deletedIndex);

                                        // Compares by name, not by reference. If the deleted
                                        // variable was selected, selection moves to the item now
                                        // at the same index, or to the last item: deleting index 2
                                        // of three leaves two items and selects Min(2, 1) = 1. An
                                        // emptied list selects null.
                                        if (oldSelectedVariable != null && oldSelectedVariable.Name == settingValue.Name)
                                        {
                                            SelectedCustomVariable = (CustomVariables.Count > 0) ? CustomVariables[System.Math.Min(deletedIndex, CustomVariables.Count - 1)] : null;
                                        }
                                        UpdateVariableIsInUseInformation();
                                    },
                                    (settingValue) =>
                                    {
                                        // Undo reinserts by name order rather than at
                                        // deletedIndex, which lands in the same place while the
                                        // list is sorted.
                                        variable.AddToHostDictionary(_customVariableHostDictionary);
                                        InsertCustomVariable(settingValue);

                                        SelectedCustomVariable = oldSelectedVariable;
                                        UpdateVariableIsInUseInformation();
                                    },
                                    false);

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

        protected virtual string NewVariableDefaultNamePrefix
        {
            get { return CustomVariableViewModel.NewVariableDefaultNamePrefix; }
        }

        private void SelectedCustomVariable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A rename refreshes the reference list and then moves the item to keep the sort
            // order. expectedIndex is the first other item whose name is at or after the new name,
            // or the end of the list; it is reduced by one when it lies after the item, because
            // Move removes the item first. Example: in [a, c, d], renaming a to e finds no such
            // item, so 3 becomes 2 and Move(0, 2) gives [c, d, e].
            if (e.PropertyName == Utility.GetPropertyName(() => SelectedCustomVariable.Name))
            {
                NotifyOfPropertyChange(() => ActionsReferenceToSelectedCustomVariable);

                int renamedIndex = CustomVariables.IndexOf(SelectedCustomVariable);
                int expectedIndex = CustomVariables.Count;
                for (int i = 0; i < CustomVariables.Count; i++)
                {
                    if (i != renamedIndex && _comparer.Compare(CustomVariables[i].Name, SelectedCustomVariable.Name) >= 0)
                    {
                        expectedIndex = i;
                        break;
                    }
                }

                if (expectedIndex > renamedIndex)
                {
                    expectedIndex--;
                }

                if (expectedIndex != renamedIndex)
                {
                    CustomVariables.Move(renamedIndex, expectedIndex);
                }
            }
            else if (e.PropertyName == Utility.GetPropertyName(() => SelectedCustomVariable.Value))
            {
                UpdateVariableIsInUseInformation(true);
            }
        }

        /// <summary>
        /// Inserts before the first item whose name compares greater than or equal, otherwise
        /// appends, so a sorted list stays sorted and a duplicate name goes ahead of its twin.
        /// </summary>
        private void InsertCustomVariable(CustomVariableViewModel variable)
        {
            for (int i = 0; i < CustomVariables.Count; i++)
            {
                if (_comparer.Compare(CustomVariables[i].Name, variable.Name) >= 0)
                {
                    CustomVariables.Insert(i, variable);
                    return;
                }
            }

            CustomVariables.Add(variable);
        }

        /// <summary>
        /// Unless skipped, raises a change for ActionsReferenceToSelectedCustomVariable, whose
        /// getter is what sets the selected variable's flag. Every other variable is reset to false
        /// and then searched for in the integrations.
        /// </summary>
        public virtual void UpdateVariableIsInUseInformation(bool skipSelectedCustomVariable = false)
        {
            if (!skipSelectedCustomVariable)
            {
                NotifyOfPropertyChange(() => ActionsReferenceToSelectedCustomVariable);
            }

            foreach (var customVar in CustomVariables)
            {
                if (customVar != SelectedCustomVariable)
                {
                    customVar.IsInUse = false;
                }
            }

            // The flag is set true at the start of each integration and cleared if any
            // non-selected variable is still unused afterwards. Once every variable is found in
            // use, the next iteration stops. Variables already in use are not searched again, and
            // each integration is serialized to XML once.
            bool allIntegrationProcessed = false;
            foreach (var integration in GetCanUseVariableIntegrations())
            {
                if (allIntegrationProcessed)
                {
                    break;
                }
                allIntegrationProcessed = true;

                string integrationXml = integration.ToXML();
                foreach (var customVar in CustomVariables)
                {
                    if (customVar != SelectedCustomVariable && !customVar.IsInUse)
                    {
                        customVar.IsInUse = IsVariableUsedInIntegration(customVar.Name, integrationXml, integration.Actions);

                        if (!customVar.IsInUse)
                        {
                            allIntegrationProcessed = false;
                        }
                    }                    
                }
            }   
        }

        /// <summary>
        /// A variable counts as used if its name wrapped in percent signs appears in the
        /// integration XML (Total is searched as %Total%), or if any action lists it as an output
        /// variable.
        /// </summary>
        protected static bool IsVariableUsedInIntegration(string variableName, string integrationXml, ActionGroup actionGroup)
        {
            return (integrationXml.IndexOf(string.Format("%{0}%", variableName)) >= 0 || IsVariableUsedAsOutputVaraible(actionGroup, variableName));
        }

        /// <summary>
        /// Depth-first walk that recurses into nested ActionGroups and returns on the first match.
        /// </summary>
        private static bool IsVariableUsedAsOutputVaraible(ActionGroup actionGroup, string variableName)
        {
            foreach (var action in actionGroup)
            {
                if (action is ActionGroup)
                {
                    if (IsVariableUsedAsOutputVaraible(action as ActionGroup, variableName))
                    {
                        return true;
                    }
                }
                else
                {
                    if (action.GetOutputVariableInfoList(true).FindIndex(varInfo => varInfo.VariableName == variableName) >= 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public virtual string HelpIndex { get { return "PropertyPage_Variables.htm"; } }

        /// <summary>
        /// Subclass hook that adds the names of actions referencing the variable to actionNameList.
        /// </summary>
        protected abstract void FindIntegrationActionsReferencingToVariable(string variableName, List<string> actionNameList);

        /// <summary>
        /// Supplies the integrations searched by UpdateVariableIsInUseInformation.
        /// </summary>
        protected abstract IEnumerable<Integration> GetCanUseVariableIntegrations();

        public virtual void DoHelp()
        {
            HelpHelper.ShowBuilderHelp(HelpIndex);
        }

        /// <summary>
        /// Resolved from the IoC container on every access and never stored.
        /// </summary>
        protected UndoRedoOperation UndoRedoOperation { get { return IoC.Get<UndoRedoOperation>(); } }

        /// <summary>
        /// Called with the candidate name through each variable's CheckNameCollisionAction; it does
        /// nothing here, so a subclass overrides it to react to collisions.
        /// </summary>
        protected virtual void CheckNameCollision(string variableName)
        {
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this comparer already exists when
        /// the constructor calls InsertCustomVariable.
        /// </summary>
        private NaturalStringComparer _comparer = new NaturalStringComparer();

        #endregion // Methods
    }
}
