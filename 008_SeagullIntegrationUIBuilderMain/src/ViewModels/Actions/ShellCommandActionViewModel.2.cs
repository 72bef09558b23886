/*
 * Exposes a shell-command integration action for editing. The command text is edited through a
 * DataTargetSourceViewModel, and each setting is mapped onto the action, several in inverted form.
 * Every change goes to the undo stack, so the same lambda applies both the new and the restored
 * value. The action stores the timeout in milliseconds, with -1 meaning no timeout, while the view
 * works in seconds and keeps the last seconds value so that turning the timeout back on restores
 * it.
 */
using Seagull.Framework.Undo;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class ShellCommandActionViewModel : ActionViewModelBase
    {
        /// <summary>
        /// Seconds used when the timeout is first enabled and no earlier value is known, which
        /// gives 60000 ms.
        /// </summary>
        private const int _defaultExecutionTimeoutSeconds = 60;
        private ShellCommandAction _shellCommandAction;
        /// <summary>
        /// Remembered seconds value; it is kept while the action's timeout is -1.
        /// </summary>
        private int _executeTimeoutSeconds = _defaultExecutionTimeoutSeconds;

        public ShellCommandActionViewModel(ShellCommandAction integrationAction, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            _shellCommandAction = integrationAction;
            DataTargetSourceViewModel = new DataTargetSourceViewModel(_shellCommandAction.Command, _variableListProvider);
        }

        public PropertyChangedBase DataTargetSourceViewModel
        {
            get;
            private set;
        }

        public int ExecuteTimeoutSeconds
        {
            get
            {
                // When a timeout is set, the remembered seconds are refreshed from it by integer
                // division, so 30000 ms gives 30 and 1500 ms gives 1.
                if (_shellCommandAction.ExecuteTimeout != -1)
                {
                    _executeTimeoutSeconds = _shellCommandAction.ExecuteTimeout / 1000;
                }

                return _executeTimeoutSeconds;
            }
            set
            {
                // The undo records the remembered seconds as the old value.
                UndoRedoOperation.SubmitAndExecute<int>(_executeTimeoutSeconds, value, (int settingValue) =>
                {
                    _executeTimeoutSeconds = settingValue;
                    // Writing the milliseconds also turns the timeout on if it was -1, so
                    // EnableExecutionTimeout is notified as well.
                    _shellCommandAction.ExecuteTimeout = _executeTimeoutSeconds * 1000;
                    NotifyOfPropertyChange(() => ExecuteTimeoutSeconds);
                    NotifyOfPropertyChange(() => EnableExecutionTimeout);
                });
            }
        }

        public bool EnableExecutionTimeout
        {
            get
            {
                if (_shellCommandAction.ExecuteTimeout == -1)
                {
                    return false;
                }

                return true;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(this.EnableExecutionTimeout, value, (bool settingValue) =>
                {
                    if (settingValue)
                    {
                        // Enabling keeps an existing timeout and only replaces -1, using the
                        // remembered seconds; 60 gives 60000.
                        if (_shellCommandAction.ExecuteTimeout == -1)
                        {
                            _shellCommandAction.ExecuteTimeout = _executeTimeoutSeconds * 1000;
                        }
                    }
                    else
                    {
                        // Disabling stores -1 but leaves the remembered seconds in place, so a
                        // later enable restores them.
                        _shellCommandAction.ExecuteTimeout = -1;
                    }

                    NotifyOfPropertyChange(() => this.EnableExecutionTimeout);
                });
            }
        }

        public bool StopProcessingIfCommandFails
        {
            // The view asks whether to stop and the action stores whether to ignore, so the value
            // is negated in both directions.
            get { return !_shellCommandAction.IgnoreCommandFailure; }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(this.StopProcessingIfCommandFails, value, (bool settingValue) =>
                {
                    _shellCommandAction.IgnoreCommandFailure = !settingValue;
                    NotifyOfPropertyChange(() => this.StopProcessingIfCommandFails);
                });
            }
        }

        public bool WaitForCommandToComplete
        {
            // Waiting for completion is the opposite of the action's Asynchronous flag, negated on
            // read and on write.
            get { return !_shellCommandAction.Asynchronous; }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(this.WaitForCommandToComplete, value, (bool settingValue) =>
                {
                    _shellCommandAction.Asynchronous = !settingValue;
                    NotifyOfPropertyChange(() => WaitForCommandToComplete);
                });
            }
        }

        public string SaveCommandOutputErrorsToVariable
        {
            // The name is stored through ValidateVariableName and shown through
            // ValidateVariableFormat; the errors-to-variable property below follows the same
            // pattern.
            get { return VariableNameHelper.ValidateVariableFormat(_shellCommandAction.CommandOutputVariable); }
            set
            {
                UndoRedoOperation.SubmitAndExecute<string>(this.SaveCommandOutputErrorsToVariable, value, (string settingValue) =>
                {
                    _shellCommandAction.CommandOutputVariable = VariableNameHelper.ValidateVariableName(settingValue);
                    NotifyOfPropertyChange(() => this.SaveCommandOutputErrorsToVariable);
                });
            }
        }

        public string SaveCommandErrorsToVariable
        {
            get { return VariableNameHelper.ValidateVariableFormat(_shellCommandAction.CommandErrorVariable); }
            set
            {
                UndoRedoOperation.SubmitAndExecute<string>(this.SaveCommandErrorsToVariable, value, (string settingValue) =>
                {
                    _shellCommandAction.CommandErrorVariable = VariableNameHelper.ValidateVariableName(settingValue);
                    NotifyOfPropertyChange(() => this.SaveCommandErrorsToVariable);
                });
            }
        }

        public bool SendCommandOutputToMessageLog
        {
            get { return _shellCommandAction.LogCommandOutput; }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(this.SendCommandOutputToMessageLog, value, (bool settingValue) =>
                {
                    _shellCommandAction.LogCommandOutput = settingValue;
                    NotifyOfPropertyChange(() => this.SendCommandOutputToMessageLog);
                });
            }
        }
		
        public override string HelpIndex
        {
            get { return "Action_ShellCommand.htm"; }
        }
    }
}
