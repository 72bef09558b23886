/*
 * Edits a shell-command action: the command text through a data source editor, plus the timeout,
 * failure handling, waiting, output variables and logging. Every setter sends its change through
 * the shared undo operation with a delegate that writes the action and raises change
 * notifications. The action stores the timeout in milliseconds, with -1 meaning none, while the
 * view works in seconds. A cached seconds value lets the timeout be switched off and on again
 * without losing the number.
 */
using Caliburn.Micro;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class ShellCommandActionViewModel : ActionViewModelBase
    {
        /// <summary>
        /// Seconds used while the action has never had a timeout, so switching the timeout on for
        /// the first time stores 60000 ms.
        /// </summary>
        private const int _defaultExecutionTimeoutSeconds = 60;
        private ShellCommandAction _shellCommandAction;
        private int _executeTimeoutSeconds = _defaultExecutionTimeoutSeconds;

        public ShellCommandActionViewModel(ShellCommandAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _shellCommandAction = integrationAction;
            // The command editor shows its export button and leaves binary encoding off.
            DataTargetSourceViewModel = new DataTargetSourceViewModel(_shellCommandAction.Command, _variableListProvider, true, false);
        }

        public override void InitializeAfterWizard(Integration parentIntegtration)
        {
            // The base initialization runs first, so the logging flag written after it is the last
            // value set during setup. The flag is set through its property, so it passes through
            // the undo operation like a user edit.
            base.InitializeAfterWizard(parentIntegtration);
            //
            // Don't auto-log command output when ShellCommandAction is created.
            //
            SendCommandOutputToMessageLog = false;
        }

        public PropertyChangedBase DataTargetSourceViewModel { get; private set; }

        public int ExecuteTimeoutSeconds
        {
            get
            {
                // While a timeout is set, the cache is refreshed from the action by integer
                // division, so 1500 ms reads as 1 second. While the timeout is -1, the last cached
                // seconds are shown.
                if (_shellCommandAction.ExecuteTimeout != -1)
                {
                    _executeTimeoutSeconds = _shellCommandAction.ExecuteTimeout / 1000;
                }
                return _executeTimeoutSeconds;
            }
            set
            {
                // The cached seconds give the prior value. Writing seconds × 1000 also switches
                // the timeout on, because no whole number of seconds gives -1; that is why
                // EnableExecutionTimeout is notified as well.
                UndoRedoOperation.SubmitAndExecute(_executeTimeoutSeconds, value,
                    (int settingValue) =>
                    {
                        _executeTimeoutSeconds = settingValue;
                        _shellCommandAction.ExecuteTimeout = _executeTimeoutSeconds * 1000;
                        NotifyOfPropertyChange(() => ExecuteTimeoutSeconds);
                        NotifyOfPropertyChange(() => EnableExecutionTimeout);
                    }
                );
            }
        }

        public bool EnableExecutionTimeout
        {
            // Enabled whenever the stored timeout is anything but -1.
            get { return (_shellCommandAction.ExecuteTimeout == -1) ? false : true; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(EnableExecutionTimeout, value,
                    (bool settingValue) =>
                    {
                        // Switching on restores the cached seconds only when the timeout is off,
                        // so an existing timeout is kept. Switching off writes -1 but leaves the
                        // cache alone, so the number comes back when the timeout is switched on
                        // again. For example, 30 s, then off, then on gives 30000 ms.
                        if (settingValue == true)
                        {
                            if (_shellCommandAction.ExecuteTimeout == -1)
                            {
                                _shellCommandAction.ExecuteTimeout = _executeTimeoutSeconds * 1000;
                            }
                        }
                        else
                        {
                            _shellCommandAction.ExecuteTimeout = -1;
                        }
                        NotifyOfPropertyChange(() => EnableExecutionTimeout);
                    }
                );
            }
        }

        public bool StopProcessingIfCommandFails
        {
            // The view's flag is the inverse of the action's IgnoreCommandFailure, and the setter
            // writes the negation.
            get { return !_shellCommandAction.IgnoreCommandFailure; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(StopProcessingIfCommandFails, value,
                    (bool settingValue) =>
                    {
                        _shellCommandAction.IgnoreCommandFailure = !settingValue;
                        NotifyOfPropertyChange(() => StopProcessingIfCommandFails);
                    }
                );
            }
        }

        public bool WaitForCommandToComplete
        {
            // Waiting for completion is the inverse of the action's Asynchronous flag.
            get { return !_shellCommandAction.Asynchronous; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(WaitForCommandToComplete, value,
                    (bool settingValue) =>
                    {
                        _shellCommandAction.Asynchronous = !settingValue;
                        NotifyOfPropertyChange(() => WaitForCommandToComplete);
                    }
                );
            }
        }

        public string SaveCommandOutputErrorsToVariable
        {
            // The name is read through ValidateVariableFormat and written through
            // ValidateVariableName, so the displayed form and the stored form pass through
            // different helpers; the same pattern applies to the error variable below.
            get { return VariableNameHelper.ValidateVariableFormat(_shellCommandAction.CommandOutputVariable); }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SaveCommandOutputErrorsToVariable, value,
                    (string settingValue) =>
                    {
                        _shellCommandAction.CommandOutputVariable = VariableNameHelper.ValidateVariableName(settingValue);
                        NotifyOfPropertyChange(() => SaveCommandOutputErrorsToVariable);
                    }
                );
            }
        }

        public string SaveCommandErrorsToVariable
        {
            get { return VariableNameHelper.ValidateVariableFormat(_shellCommandAction.CommandErrorVariable); }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SaveCommandErrorsToVariable, value,
                    (string settingValue) =>
                    {
                        _shellCommandAction.CommandErrorVariable = VariableNameHelper.ValidateVariableName(settingValue);
                        NotifyOfPropertyChange(() => SaveCommandErrorsToVariable);
                    }
                );
            }
        }

        public bool SendCommandOutputToMessageLog
        {
            get { return _shellCommandAction.LogCommandOutput; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SendCommandOutputToMessageLog, value,
                    (bool settingValue) =>
                    {
                        _shellCommandAction.LogCommandOutput = settingValue;
                        NotifyOfPropertyChange(() => SendCommandOutputToMessageLog);
                    }
                );
            }
        }

        /// <summary>
        /// Gives url to external help topic.
        /// </summary>
        /// <value>External help topic path, topic name, or GUID.</value>
        public override string HelpIndex
        {
            get
            {
                return "Action_ShellCommand.htm";
            }
        }
    }
}
