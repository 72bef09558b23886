/*
 * Exposes a for-loop action group's loop variable, direction, start, end and step values to the
 * builder UI. Applied edits go through UndoRedoOperation, whose writer callbacks (the _wr methods)
 * store the value in the wrapped ForLoopActionGroup and raise the change notification. Loop
 * variable names are kept distinct along a nesting chain: the names of every enclosing for-loop
 * and every for-loop nested anywhere below are collected, and a typed name already among them is
 * rejected with a warning. When the group is dropped or re-parented under another for-loop and its
 * name clashes, a fresh name from the index, index1, index2 series is assigned through the same
 * undoable setter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Seagull.Framework.Undo;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class ForLoopActionGroupViewModel : ActionGroupViewModel
    {
        /// <summary>
        /// Same object the base class receives, kept with its concrete type so the loop-specific
        /// fields can be read without casting.
        /// </summary>
        private ForLoopActionGroup _forLoopActionGroup;

        public ForLoopActionGroupViewModel(ForLoopActionGroup integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _forLoopActionGroup = integrationAction;
        }

        #region UI-Binding properties

        public string LoopVariable
        {
            // A null or empty stored name reads back as an empty string; any other name is passed
            // through VariableNameHelper.ValidateVariableFormat before display.
            get
            {
                if (string.IsNullOrEmpty(_forLoopActionGroup.LoopVariable))
                {
                    return "";
                }

                return
                    VariableNameHelper.ValidateVariableFormat(_forLoopActionGroup.LoopVariable);
            }

            set
            {
                // The uniqueness check is skipped when the value equals the stored name, so
                // committing the current name again never raises the duplicate warning.
                if (!_forLoopActionGroup.LoopVariable.Equals(value) &&
                    !IsIterationVariableUnique(value))
                {
                    IoC.Get<Wpf.Mvvm.Services.INotification>().Notify(
                        string.Format(Main.Properties.Resources.ForLoopActionGroup_IterationNameValidation_Duplicated, value, ActionName),
                        Main.Properties.Resources.ApplicationTitle,
                        Wpf.Mvvm.Services.NotificationResultOption.OK,
                        Wpf.Mvvm.Services.NotificationImage.Warning);
                    // A rejected name leaves the model unchanged and submits nothing to the undo
                    // stack.
                    return;
                }

                // The getter's display form, not the raw stored name, is recorded as the old value
                // of this undoable step.
                UndoRedoOperation.SubmitAndExecute(LoopVariable, value, LoopVariable_wr);
            }
        }

        public bool IsIncrement
        {
            get
            {
                return _forLoopActionGroup.IsIncrement;
            }

            set
            {
                if (IsIncrement != value)
                {
                    // A direction change is one undo step over three values: the flag, the start
                    // and the end. Start and end are swapped in the new set, so a loop from 1 to
                    // 10 becomes one from 10 to 1 when switched to decrement.
                    object[] oldValues = new object[3] { IsIncrement, StartValue, EndValue };
                    object[] newValues = new object[3] { value, EndValue, StartValue };
                    // IsIncrement_wr unpacks the array by position, so the order flag, start, end
                    // used here must match it.
                    UndoRedoOperation.SubmitAndExecute(oldValues, newValues, IsIncrement_wr);
                }
            }
        }

        public string StartValue
        {
            get
            {
                return _forLoopActionGroup.StartValue;
            }

            set
            {
                UndoRedoOperation.SubmitAndExecute(StartValue, value, StartValue_wr);
            }
        }

        public string EndValue
        {
            get
            {
                return _forLoopActionGroup.EndValue;
            }

            set
            {
                UndoRedoOperation.SubmitAndExecute(EndValue, value, EndValue_wr);
            }
        }

        public string IterationValue
        {
            get
            {
                return _forLoopActionGroup.IterationValue;
            }

            set
            {
                UndoRedoOperation.SubmitAndExecute(IterationValue, value, IterationValue_wr);
            }
        }

        /// <summary>
        /// Read-only caption that follows the direction. Since it has no setter, IsIncrement_wr
        /// raises its change notification.
        /// </summary>
        public string IterationValueLabel
        {
            get
            {
                return IsIncrement ?
                    Seagull.IntegrationUI.Builder.Main.Properties.Resources.ForLoopActionGroup_IncrementValue :
                    Seagull.IntegrationUI.Builder.Main.Properties.Resources.ForLoopActionGroup_DecrementValue;
            }
        }
      
        #endregion UI-Binding properties

        #region Override

        /// <summary>
        /// A drop is treated as a move, so a rename caused by a clash is reported to the user.
        /// </summary>
        protected override void OnDrop()
        {
            SetLoopVariable(true);
        }

        /// <summary>
        /// A clash found on re-parenting is reported only when isMoving is true; otherwise the loop
        /// is renamed silently.
        /// </summary>
        protected override void OnParentActionGroupChanged(ActionGroupViewModel orgParent, bool undoAddBack, bool isMoving)
        {
            SetLoopVariable(isMoving);
        }

        #endregion Override

        /// <summary>
        /// Renames this loop only when it is inside another for-loop and its current name is
        /// already used by an enclosing or nested for-loop. Groups with no parent, groups directly
        /// under the root and groups with no for-loop ancestor keep their name.
        /// </summary>
        private void SetLoopVariable(bool isMoving)
        {
            if (_forLoopActionGroup == null)
            {
                return;
            }
            ActionViewModelBase parent = ParentActionGroupViewModel;
            if (parent == null)
            {
                return;
            }
            if (parent.IsRootActionGroup)
                return;
            if (FindParentForLoopActionGroupViewModel() == null)
                return;

            List<string> nestedForLoopIterationVarNames = CollectIterationVariablesInNestedForLoop();
            if (!nestedForLoopIterationVarNames.Contains(_forLoopActionGroup.LoopVariable))
            {
                return;
            }

            // The old name is captured before the setter runs so the notification can show both
            // names.
            string oldVariableName = _forLoopActionGroup.LoopVariable;
            // The generated name is absent from the collected list, so the setter's uniqueness
            // check passes and the rename is recorded on the undo stack.
            LoopVariable = GetUniqueIterationVariable(nestedForLoopIterationVarNames);

            if (isMoving)
            {
                IoC.Get<Wpf.Mvvm.Services.INotification>().Notify(
                    string.Format(Main.Properties.Resources.ForLoopActionGroup_ChangeDuplicatedIterationVariable, oldVariableName, ActionName, _forLoopActionGroup.LoopVariable),
                    Main.Properties.Resources.ApplicationTitle,
                    Wpf.Mvvm.Services.NotificationResultOption.OK,
                    Wpf.Mvvm.Services.NotificationImage.Information);
            }
        }

        /// <summary>
        /// Ancestor names come first, nearest first, then descendant names depth-first, all with
        /// tags removed. This loop's own name is not included, so it never clashes with itself.
        /// </summary>
        private List<string> CollectIterationVariablesInNestedForLoop()
        {
            List<string> iterationVariables = new List<string>();

            GetParentForLoopIterationVariables(iterationVariables);
            GetChildForLoopIterationVariables(this, iterationVariables);

            return iterationVariables;
        }

        private void GetChildForLoopIterationVariables(ActionGroupViewModel groupViewModel, List<string> iterationVariables)
        {
            // Null and groups without children end the recursion.
            if (groupViewModel == null || groupViewModel.ChildPages.Count == 0)
                return;

            foreach (IOptionsPage page in groupViewModel.ChildPages)
            {
                // Pages that are not action groups are skipped. Every group is searched
                // recursively whether or not it is itself a for-loop, so loops nested inside loops
                // below this one are also collected.
                if (page is ActionGroupViewModel)
                {
                    if (page is ForLoopActionGroupViewModel)
                    {
                        iterationVariables.Add(VariableNameHelper.RemoveTags((page as ForLoopActionGroupViewModel).LoopVariable));
                    }

                    GetChildForLoopIterationVariables(page as ActionGroupViewModel, iterationVariables);
                }
            }
        }

        /// <summary>
        /// Walks up the parents until it reaches a for-loop group, the root group or the end of the
        /// chain. It returns that group cast to ForLoopActionGroupViewModel, which is null when the
        /// walk stopped on a group that is not a for-loop or ran past the top.
        /// </summary>
        private ForLoopActionGroupViewModel FindParentForLoopActionGroupViewModel()
        {
            ActionGroupViewModel parentGroup = this.ParentActionGroupViewModel;
            while (parentGroup != null && !parentGroup.IsRootActionGroup)
            {
                if (parentGroup is ForLoopActionGroupViewModel)
                {
                    break;
                }
                else
                {
                    parentGroup = parentGroup.ParentActionGroupViewModel;
                    continue;
                }

            }

            return parentGroup as ForLoopActionGroupViewModel;
        }

        /// <summary>
        /// Climbs from for-loop to enclosing for-loop. For loop A containing B containing this one,
        /// it adds B's name and then A's.
        /// </summary>
        private void GetParentForLoopIterationVariables(List<string> iterationVariables)
        {
            ForLoopActionGroupViewModel viewModel = this;
            while (true)
            {
                viewModel = viewModel.FindParentForLoopActionGroupViewModel();
                if (viewModel == null)
                    break;

                iterationVariables.Add(VariableNameHelper.RemoveTags(viewModel.LoopVariable));
            }
        }

        /// <summary>
        /// True when the name is not among the names of enclosing or nested for-loops; an empty
        /// list always gives true. Matching uses the default case-sensitive string equality.
        /// </summary>
        private bool IsIterationVariableUnique(string iteration)
        {
            List<string> iterationVariables = CollectIterationVariablesInNestedForLoop();

            return (iterationVariables.Count == 0 || !iterationVariables.Contains(iteration));
        }

        /// <summary>
        /// Returns index if it is free, otherwise the first free name of index1, index2 and so on.
        /// With index and index1 taken, the loop tries index, then index1, and returns index2.
        /// </summary>
        public static string GetUniqueIterationVariable(IEnumerable<string> nameList)
        {
            string name = "index";
            string curName = name;
            int i = 1;

            while (nameList.Contains(curName))
            {
                curName = string.Format("{0}{1}", name, i);
                i++;
            }

            return curName;
        }

        /// <summary>
        /// Help topic file opened for this action's page.
        /// </summary>
        public override string HelpIndex
        {
            get
            {
                return "Action_ForLoop.htm";
            }
        }

        #region RedoUndo Operation

        /// <summary>
        /// Empty or null input is stored as an empty string instead of being passed to
        /// VariableNameHelper.ValidateVariableName.
        /// </summary>
        private void LoopVariable_wr(string settingValue)
        {
            _forLoopActionGroup.LoopVariable = !string.IsNullOrEmpty(settingValue) ? VariableNameHelper.ValidateVariableName(settingValue) : "";
            NotifyOfPropertyChange(() => LoopVariable);
        }

        /// <summary>
        /// Applies the bundled direction change. Start and end are assigned through their own
        /// properties, and the caption is refreshed last because it depends on the new flag.
        /// </summary>
        private void IsIncrement_wr(object[] settingValues)
        {
            _forLoopActionGroup.IsIncrement = (bool)settingValues[0];
            NotifyOfPropertyChange(() => IsIncrement);

            StartValue = (string)settingValues[1];
            EndValue = (string)settingValues[2];
            NotifyOfPropertyChange(() => IterationValueLabel);
        }

        /// <summary>
        /// This writer and the two after it store the raw string without validation and raise the
        /// change for their own property.
        /// </summary>
        private void StartValue_wr(string settingValue)
        {
            _forLoopActionGroup.StartValue = settingValue;
            NotifyOfPropertyChange(() => StartValue);
        }

        private void EndValue_wr(string settingValue)
        {
            _forLoopActionGroup.EndValue = settingValue;
            NotifyOfPropertyChange(() => EndValue);
        }

        private void IterationValue_wr(string settingValue)
        {
            _forLoopActionGroup.IterationValue = settingValue;
            NotifyOfPropertyChange(() => IterationValue);
        }

        #endregion RedoUndo Operation 
    }
}
