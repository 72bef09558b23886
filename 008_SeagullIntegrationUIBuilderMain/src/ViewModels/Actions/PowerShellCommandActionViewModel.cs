/*
 * Exposes a PowerShell command action to the editor as bindable properties, with each setter
 * routed through UndoRedoOperation so changes can be undone. The command text is edited through a
 * separate data source view model built in the constructor. The action stores its timeout in
 * milliseconds, with -1 meaning none, while this view model shows whole seconds and keeps the last
 * seconds value in a field, so switching the timeout off and on again restores it. Several UI
 * flags are inverted or renamed views of action fields.
 */
using Caliburn.Micro;
using Seagull.Framework;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class PowerShellCommandActionViewModel : ActionViewModelBase
    {
        /// <summary>
        /// Seconds shown before the action has ever had a timeout set.
        /// </summary>
        private const int _defaultExecutionTimeoutSeconds = 60;

        private PowerShellCommandAction _powerShellCommandAction;

        /// <summary>
        /// Last timeout in seconds; it is kept while ExecuteTimeout is -1 so that re-enabling can
        /// restore it.
        /// </summary>
        private int _executeTimeoutSeconds = _defaultExecutionTimeoutSeconds;

        public PowerShellCommandActionViewModel(PowerShellCommandAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _powerShellCommandAction = integrationAction;
            // The command text is bound through this view model rather than through a string
            // property here, and it receives the variable list provider from the base class.
            this.DataTargetSourceViewModel = new DataTargetSourceViewModel(_powerShellCommandAction.Command, this._variableListProvider, true, false);
        }

        public override void InitializeAfterWizard(global::BarTender.Services.Integrations.Integration parentIntegtration)
        {
            base.InitializeAfterWizard(parentIntegtration);
            // Set through the property rather than on LogCommandOutput directly, so the change
            // passes through the undo operation and notifies the UI.
            SendCommandOutputToMessageLog = false;
        }


        public PropertyChangedBase DataTargetSourceViewModel { get; private set; }

        public int ExecuteTimeoutSeconds
        {
            get
            {
                // Resynchronizes the cached seconds from the action whenever a timeout is set,
                // using integer division, e.g. 90500 ms gives 90; when the timeout is -1 the
                // cached value is returned, so the field still shows the last seconds.
                if (_powerShellCommandAction.ExecuteTimeout != -1)
                {
                    _executeTimeoutSeconds = _powerShellCommandAction.ExecuteTimeout / 1000;
                }

                return _executeTimeoutSeconds;
            }

            set
            {
                // The old value is the cached field rather than the getter. Applying writes
                // seconds times 1000, e.g. 45 gives 45000, which also switches a disabled timeout
                // on, hence the second notification.
                this.UndoRedoOperation.SubmitAndExecute<int>(_executeTimeoutSeconds,
                                                               value,
                                                               delegate(int settingValue)
                                                               {
                                                                   _executeTimeoutSeconds = settingValue;
                                                                   _powerShellCommandAction.ExecuteTimeout = _executeTimeoutSeconds * 1000;
                                                                   this.NotifyOfPropertyChange(() => ExecuteTimeoutSeconds);
                                                                   this.NotifyOfPropertyChange(() => EnableExecutionTimeout);
                                                               });
            }
        }

        public bool EnableExecutionTimeout
        {
            get
            {
                // A timeout counts as enabled for any stored value other than -1, including 0.
                if (_powerShellCommandAction.ExecuteTimeout == -1)
                {
                    return false;
                }

                return true;
            }

            set
            {
                this.UndoRedoOperation.SubmitAndExecute<bool>(EnableExecutionTimeout,
                                                               value,
                                                               delegate(bool settingValue)
                                                               {
                                                                   // Enabling writes only when no timeout is set,
                                                                   // restoring the cached seconds as milliseconds, and
                                                                   // leaves an existing timeout as it is; disabling
                                                                   // stores -1 and keeps the cached seconds.
                                                                   if (settingValue)
                                                                   {
                                                                       if (_powerShellCommandAction.ExecuteTimeout == -1)
                                                                       {
                                                                           _powerShellCommandAction.ExecuteTimeout = _executeTimeoutSeconds * 1000;
                                                                       }
                                                                   }
                                                                   else
                                                                   {
                                                                       _powerShellCommandAction.ExecuteTimeout = -1;
                                                                   }

                                                                   this.NotifyOfPropertyChange(() => EnableExecutionTimeout);
                                                               });
            }
        }

        public bool WaitForCommandToComplete
        {
            get
            {
                // Waiting is the inverse of the action's Asynchronous flag, so the setter negates
                // the value back before storing it.
                return !_powerShellCommandAction.Asynchronous;
            }

            set
            {
                // The old value is read through the getter, so it is already in the inverted
                // sense.
                this.UndoRedoOperation.SubmitAndExecute<bool>(WaitForCommandToComplete,
                                                               value,
                                                               delegate(bool settingValue)
                                                               {
                                                                   _powerShellCommandAction.Asynchronous = !settingValue;
                                                                   this.NotifyOfPropertyChange(() => WaitForCommandToComplete);
                                                               });

            }
        }

        public string SaveCommandOutputErrorsToVariable
        {
            get
            {
                // Shown through ValidateVariableFormat but stored through ValidateVariableName, so
                // the stored text can differ from what was typed; the error and exception
                // variables below follow the same pairing.
                return VariableNameHelper.ValidateVariableFormat(_powerShellCommandAction.CommandOutputVariable);
            }

            set
            {
                this.UndoRedoOperation.SubmitAndExecute<string>(SaveCommandOutputErrorsToVariable,
                                                                value,
                                                                delegate(string settingValue)
                                                                {
                                                                    _powerShellCommandAction.CommandOutputVariable = VariableNameHelper.ValidateVariableName(settingValue);
                                                                    this.NotifyOfPropertyChange(() => SaveCommandOutputErrorsToVariable);
                                                                });

            }
        }

        public string SaveCommandErrorsToVariable
        {
            get
            {
                // Error-stream variable, using the same format-on-read and name-check-on-write
                // pairing as the output variable.
                return VariableNameHelper.ValidateVariableFormat(_powerShellCommandAction.CommandErrorVariable);
            }

            set
            {
                this.UndoRedoOperation.SubmitAndExecute<string>(SaveCommandErrorsToVariable,
                                                                value,
                                                                delegate(string settingValue)
                                                                {
                                                                    _powerShellCommandAction.CommandErrorVariable = VariableNameHelper.ValidateVariableName(settingValue);
                                                                    this.NotifyOfPropertyChange(() => SaveCommandErrorsToVariable);
                                                                });

            }
        }

        public string SaveCommandExceptionToVariable
        {
            get
            {
                // Exception variable, handled exactly like the output and error variables.
                return VariableNameHelper.ValidateVariableFormat(_powerShellCommandAction.CommandExceptionVariable);
            }

            set
            {
                this.UndoRedoOperation.SubmitAndExecute<string>(SaveCommandExceptionToVariable,
                                                                value,
                                                                delegate(string settingValue)
                                                                {
                                                                    _powerShellCommandAction.CommandExceptionVariable = VariableNameHelper.ValidateVariableName(settingValue);
                                                                    this.NotifyOfPropertyChange(() => SaveCommandExceptionToVariable);
                                                                });

            }
        }

        public bool SendCommandOutputToMessageLog
        {
            get
            {
                // Maps directly to LogCommandOutput; actions created through the wizard start with
                // it off.
                return _powerShellCommandAction.LogCommandOutput;
            }

            set
            {
                this.UndoRedoOperation.SubmitAndExecute<bool>(SendCommandOutputToMessageLog,
                                                              value,
                                                              delegate(bool settingValue)
                                                                  {
                                                                      _powerShellCommandAction.LogCommandOutput = settingValue;
                                                                      this.NotifyOfPropertyChange(() => SendCommandOutputToMessageLog);
                                                                  });

            }
        }

        public override string HelpIndex
        {
            get
            {
                return "Action_PowerShellCommand.htm";
            }
        }
    }
}
