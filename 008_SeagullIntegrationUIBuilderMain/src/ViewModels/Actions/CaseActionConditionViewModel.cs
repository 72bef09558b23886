/*
 * Keeps a list of editable operand objects in step with the condition stored on a case action, and
 * translates in both directions. ExtractConditionProperties rebuilds ConditionType and
 * ConditionOperands from the stored condition. UpdateCondition builds a new condition from them
 * and writes it through the undo operation, whose apply callback stores it and extracts again. Two
 * flags stop this loop from running back in either direction. Default operand values are one more
 * than the largest number found among the sibling cases of a select-case parent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Caliburn.Micro;
using BarTender.Services.Integrations.Actions;
using Seagull.Framework.Undo;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.EditConditionOperandsDialog;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class CaseActionConditionViewModel : PropertyChangedBaseEx
    {
        private CaseActionViewModel _caseAction;
        private CaseActionConditionType _conditionType;
        private ObservableCollection<CaseActionConditionOperand> _conditionOperands;
        private CaseActionConditionOperand _selectedConditionOperand;
        /// <summary>
        /// True while properties are rebuilt from the condition or the edit dialog is open;
        /// UpdateCondition returns at once while it is set.
        /// </summary>
        private bool _disableConditionUpdate = false;
        /// <summary>
        /// True while UpdateCondition writes, so that the ExtractConditionProperties call made by
        /// the apply callback does nothing.
        /// </summary>
        private bool _disablePropertiesUpdate = false;

        public CaseActionConditionViewModel(CaseActionViewModel caseAction)
        {
            _caseAction = caseAction;

            // UpdateCondition is held off during this extraction, so building the view model
            // submits no undo entry.
            ExtractConditionProperties();
        }

        /// <summary>
        /// Resolved from the IoC container on each access; it is not cached.
        /// </summary>
        private UndoRedoOperation UndoRedoOperation { get { return IoC.Get<UndoRedoOperation>(); } }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Keeps at least one operand, because DeleteConditionOperand removes an operand only while
        /// more than one is left.
        /// </summary>
        public bool CanDeleteOperands { get { return ConditionOperands.Count > 1; } }

        public ObservableCollection<CaseActionConditionOperand> ConditionOperands
        {
            get { return _conditionOperands; }
            private set
            {
                if (!ReferenceEquals(_conditionOperands, value))
                {
                    // Unhooks the old collection so its changes no longer rebuild the condition.
                    if (_conditionOperands != null)
                    {
                        _conditionOperands.CollectionChanged -= ConditionOperands_CollectionChanged;
                    }

                    _conditionOperands = value;

                    if (_conditionOperands != null)
                    {
                        _conditionOperands.CollectionChanged += ConditionOperands_CollectionChanged;

                        // Items already in the new collection raise no Add events, so their
                        // handlers are attached here.
                        foreach (CaseActionConditionOperand conditionOperand in _conditionOperands)
                        {
                            conditionOperand.PropertyChanged += new PropertyChangedEventHandler(Operand_PropertyChanged);
                        }
                    }

                    // Every derived member reads from the collection, so each one is announced
                    // again.
                    NotifyOfPropertyChange(() => ConditionOperands);
                    NotifyOfPropertyChange(() => CanDeleteOperands);
                    NotifyOfPropertyChange(() => FirstOperand);
                    NotifyOfPropertyChange(() => StartRange);
                    NotifyOfPropertyChange(() => EndRange);
                }
            }
        }

        public CaseActionConditionOperand SelectedConditionOperand
        {
            get { return _selectedConditionOperand; }
            set
            {
                _selectedConditionOperand = value;
                NotifyOfPropertyChange(() => SelectedConditionOperand);
            }
        }

        public CaseActionConditionType ConditionType
        {
            get { return _conditionType; }
            set
            {
                // Only a real change reaches UpdateCondition; setting the same type again submits
                // nothing.
                if (value != ConditionType)
                {
                    _conditionType = value;

                    UpdateCondition();

                    NotifyOfPropertyChange(() => ConditionType);
                }
            }
        }

        /// <summary>
        /// With operands [5, 9], FirstOperand and StartRange are 5 and EndRange is 9. With a single
        /// operand, EndRange is null.
        /// </summary>
        public CaseActionConditionOperand FirstOperand { get { return (ConditionOperands.Count < 1) ? null : ConditionOperands[0]; } }
        public CaseActionConditionOperand StartRange { get { return FirstOperand; } }
        public CaseActionConditionOperand EndRange { get { return (ConditionOperands.Count < 2) ? null : ConditionOperands[1]; } }

        public CaseActionCondition Condition
        {
            // Reads straight from the model, so it shows whatever the undo operation applied last.
            get { return _caseAction.CaseAction.CaseActionCondition; }
            private set
            {
                // The setter does not store the value itself. It submits the old and new
                // conditions to the undo operation, which applies them through ApplyCondition.
                UndoRedoOperation.SubmitAndExecute(Condition, value, ApplyCondition, true);
            }
        }
        #endregion

        /// <summary>
        /// Any edit to any operand rebuilds the whole condition from every operand.
        /// </summary>
        void Operand_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateCondition();
        }

        private void ConditionOperands_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removed operands are detached, so later edits to them no longer change this
            // condition.
            if (e.OldItems != null)
            {
                foreach(CaseActionConditionOperand conditionOperand in e.OldItems)
                {
                    conditionOperand.PropertyChanged -= Operand_PropertyChanged;
                }
            }

            if (e.NewItems != null)
            {
                foreach(CaseActionConditionOperand conditionOperand in e.NewItems)
                {
                    conditionOperand.PropertyChanged -= Operand_PropertyChanged; // If added already, don't attach twice
                    conditionOperand.PropertyChanged += Operand_PropertyChanged;
                }
            }

            NotifyOfPropertyChange(() => CanDeleteOperands);
            NotifyOfPropertyChange(() => FirstOperand);
            NotifyOfPropertyChange(() => StartRange);
            NotifyOfPropertyChange(() => EndRange);

            // Also runs for removals, so deleting an operand submits a new condition.
            UpdateCondition();
        }

        private void ExtractConditionProperties()
        {
            // Set while UpdateCondition is writing. Without this, ApplyCondition would replace the collection
            // being edited with fresh operand objects.
            if (_disablePropertiesUpdate) return;
            try
            {
                // Without this flag, the ConditionType and ConditionOperands setters would each
                // call UpdateCondition and write back a half-built state.
                _disableConditionUpdate = true;

                ConditionType = Condition.ConditionType;

                ObservableCollection<CaseActionConditionOperand> newCollection = new ObservableCollection<CaseActionConditionOperand>();
                // Each stored operand string becomes a new operand object. The collection is
                // swapped in as a whole, so its setter attaches the handlers once.
                foreach (string operand in Condition.GetOperands())
                {
                    CaseActionConditionOperand op = new CaseActionConditionOperand(operand);
                    newCollection.Add(op);
                }
                ConditionOperands = newCollection;
            }
            finally { _disableConditionUpdate = false; }
        }

        private void UpdateCondition()
        {
            // Returns while extraction runs and while the edit dialog is open.
            if (_disableConditionUpdate) return;
            try
            {
                _disablePropertiesUpdate = true;
                // Adding operands below raises CollectionChanged, which must not start a nested
                // rebuild.
                _disableConditionUpdate = true;

                // An empty list first gets one default operand, so every branch below can read
                // index 0.
                if (ConditionOperands.Count == 0)
                {
                    ConditionOperands.Add(new CaseActionConditionOperand(GetNextDefaultConditionValue()));
                }
                switch (ConditionType)
                {
                    case CaseActionConditionType.Equals:
                        // Equals uses only the first operand. Any other operands stay in the list
                        // but are not part of the condition.
                        Condition = new CaseActionConditionEquals(ConditionOperands[0].ToString());
                        break;
                    case CaseActionConditionType.InBetween:
                        // InBetween needs a start and an end. With operands [3], a clone of the
                        // first operand is appended, which gives [3, 3].
                        if (ConditionOperands.Count < 2)
                        {
                            ConditionOperands.Add(ConditionOperands[0].Clone());
                        }
                        Condition = new CaseActionConditionInBetween(ConditionOperands[0].ToString(), ConditionOperands[1].ToString());
                        break;
                    // IsAnyOf takes every operand: [1, 4, 7] becomes a list of three strings.
                    case CaseActionConditionType.IsAnyOf:
                        List<string> list = new List<string>();
                        foreach(CaseActionConditionOperand op in ConditionOperands)
                        {
                            list.Add(op.ToString());
                        }
                        Condition = new CaseActionConditionIsAnyOf(list);
                        break;
                    case CaseActionConditionType.None:
                        // None stores a plain CaseActionCondition and ignores the operands.
                        Condition = new CaseActionCondition();
                        break;
                }
            }
            finally { _disablePropertiesUpdate = false; _disableConditionUpdate = false; }
        }

        /// <summary>
        /// Walks every operand of every child case under the select-case action, starting from 0.
        /// When TryCompareNumber succeeds with a positive result, the running value becomes the
        /// parsed operand; operands for which it returns false are skipped.
        /// </summary>
        private static string GetNextDefaultConditionValue(SelectCaseActionViewModel selectCaseAction)
        {
            decimal nextDefaultValue = 0;
            foreach (CaseActionViewModel childCaseAction in selectCaseAction.ChildPages)
            {
                foreach(CaseActionConditionOperand operand in childCaseAction.CaseActionConditionViewModel.ConditionOperands)
                {
                    int comparisonValue;
                    if(CaseActionCondition.TryCompareNumber(operand, nextDefaultValue, out comparisonValue))
                    {
                        if(comparisonValue > 0)
                        {
                            nextDefaultValue = decimal.Parse(operand.OperandValue);
                        }
                    }
                }
            }
            // Adds one after the scan. If the running value moves from 0 to 2 and then to 7, the
            // result is "8". With a fractional maximum such as 2.5 the result is "3.5", and with
            // no match it is "1".
            nextDefaultValue++;
            return nextDefaultValue.ToString();
        }

        /// <summary>
        /// Gives a new case a starting Equals condition that uses the next default number.
        /// </summary>
        public static CaseActionCondition CreateDefaultCaseActionCondition(SelectCaseActionViewModel selectCaseAction)
        {
            return new CaseActionConditionEquals(GetNextDefaultConditionValue(selectCaseAction));
        }

        /// <summary>
        /// When the parent is not a select-case action, the default is "1".
        /// </summary>
        private string GetNextDefaultConditionValue()
        {
            string value = "1";
            SelectCaseActionViewModel selectCaseAction = _caseAction.ParentActionGroupViewModel as SelectCaseActionViewModel;
            if (selectCaseAction != null)
            {
                value = GetNextDefaultConditionValue(selectCaseAction);
            }

            
            return value;
        }

        /// <summary>
        /// Adding the operand raises CollectionChanged, which attaches the handler and rebuilds the
        /// condition before the new operand is selected.
        /// </summary>
        public void AddConditionOperand()
        {
            CaseActionConditionOperand newOperand = new CaseActionConditionOperand(GetNextDefaultConditionValue());
            ConditionOperands.Add(newOperand);
            SelectedConditionOperand = newOperand;
        }

        /// <summary>
        /// Does nothing when only one operand is left or when nothing is selected.
        /// </summary>
        public void DeleteConditionOperand()
        {
            if (CanDeleteOperands && (SelectedConditionOperand != null))
            {
                ConditionOperands.Remove(SelectedConditionOperand);
            }
        }

        public void ShowEditConditionDialog()
        {
            // Each operand is cloned into the snapshot, so dialog edits to the live operands leave
            // it untouched.
            ObservableCollection<CaseActionConditionOperand> oldConditionOperands = new ObservableCollection<CaseActionConditionOperand>();
            foreach (CaseActionConditionOperand oldConditionOperand in ConditionOperands)
            {
                oldConditionOperands.Add(oldConditionOperand.Clone());
            }

            EditConditionOperandsDialogViewModel editOperandsModel = new EditConditionOperandsDialogViewModel(this);
            try
            {
                // Condition updates are held off while the dialog is open. The finally block then
                // submits the whole edit as a single condition.
                _disableConditionUpdate = true;
                // ShowDialog returns a nullable bool, and Equals(true) counts null as a cancel.
                bool result = IoC.Get<IWindowManager>().ShowDialog(editOperandsModel).Equals(true);
                if (!result)
                {
                    // On cancel, the snapshot replaces the live collection, and the finally block
                    // still submits a condition built from it.
                    ConditionOperands = oldConditionOperands;
                }
            }
            finally
            {
                _disableConditionUpdate = false;
                // Runs after the flag is cleared, whether the dialog was accepted, cancelled or
                // threw.
                UpdateCondition();
            }
        
        }

        /// <summary>
        /// Apply callback of the undo operation, used for do, undo and redo. It records the old and
        /// new conditions as culture-invariant strings, stores the new one on the model, and then
        /// re-reads type and operands, which is how undo refreshes the editor.
        /// </summary>
        private void ApplyCondition(CaseActionCondition settingValue)
        {
            string oldValue = _caseAction.CaseAction.CaseActionCondition == null
                                  ? null
                                  : _caseAction.CaseAction.CaseActionCondition.ToCultureInvariantRepresentation();

            string newValue = settingValue == null ? null : settingValue.ToCultureInvariantRepresentation();

            _caseAction.CaseAction.CaseActionCondition = settingValue;

            // Has no effect when UpdateCondition is the caller, because _disablePropertiesUpdate
            // is then set.
            ExtractConditionProperties();

            NotifyOfPropertyChange(() => Condition);
            // Carries the old and new strings; CaseActionViewModel republishes this event through
            // the event aggregator.
            NotifyOfPropertyChange(this, () => _caseAction.CaseAction.CaseActionCondition, oldValue, newValue);
        }
    }

}
