/*
 * Exposes an increment-variable action to the editor. Each setter goes through
 * UndoRedoOperation.SubmitAndExecute with the current value, the new value and a delegate that
 * writes the action and raises a change notification, so edits can be undone and redone. The
 * decrement view model reuses all of this by passing its action to the same constructor, and
 * changes only the help page.
 */
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class IncrementVariableActionViewModel : ActionViewModelBase
    {
        /// <summary>
        /// Typed reference to the same action handed to the base class, kept so the properties can
        /// reach VariableName and ValueForCalculation.
        /// </summary>
        private IncrementVariableAction _incrementVariableAction;

        public IncrementVariableActionViewModel(IncrementVariableAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _incrementVariableAction = integrationAction;
        }

        public string VariableName
        {
            get { return _incrementVariableAction.VariableName; }
            set
            {
                // The old value comes from the getter, so undoing replays the delegate with the
                // name the action held before the edit.
                this.UndoRedoOperation.SubmitAndExecute<string>(VariableName,
                                                                value,
                                                                delegate(string settingValue)
                                                                    {
                                                                        _incrementVariableAction.VariableName = settingValue;
                                                                        this.NotifyOfPropertyChange(() => VariableName);
                                                                    });

            }
        }

        public decimal ValueForCalculation
        {
            get { return _incrementVariableAction.ValueForCalculation; }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<decimal>(ValueForCalculation,
                                                                 value,
                                                                 delegate(decimal settingValue)
                                                                 {
                                                                     // Only positive amounts are stored; zero or a
                                                                     // negative value such as -2 leaves the action
                                                                     // unchanged and raises no notification, although the
                                                                     // step is still submitted.
                                                                     if (settingValue > 0)
                                                                     {
                                                                         _incrementVariableAction.ValueForCalculation = settingValue;
                                                                         this.NotifyOfPropertyChange(() => ValueForCalculation);
                                                                     }
                                                                 });
            }
        }

        public override string HelpIndex
        {
            get
            {
                return "Action_IncrementVariable.htm";
            }
        }
    }

    /// <summary>
    /// Compiles only because a DecrementVariableAction can be passed where an
    /// IncrementVariableAction is expected; both properties behave the same and only HelpIndex
    /// differs.
    /// </summary>
    public class DecrementVariableActionViewModel : IncrementVariableActionViewModel
    {
        public DecrementVariableActionViewModel(DecrementVariableAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
        }

        public override string HelpIndex
        {
            get
            {
                return "Action_DecrementVariable.htm";
            }
        }
    }
}
