/*
 * Exposes a PowerShellCommandAction's settings to the builder UI as bindable properties. Each
 * setter goes through UndoRedoOperation.SubmitAndExecute with the current and new value and a
 * lambda that writes the action and raises change notifications. The command text is edited
 * through a DataTargetSourceViewModel built over the action's Command. The timeout is shown in
 * seconds but stored on the action in milliseconds, and -1 there means no timeout. A cached
 * seconds value lets the checkbox bring back the last timeout when it is switched on again.
 */
using Caliburn.Micro;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using System.Linq.Expressions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
	/// <summary>
	/// View model for PowerShellCommandAction,  which allows PowerShell command to be executed.
	/// </summary>
	public class PowerShellCommandActionViewModel : ActionViewModelBase
	{
		/// <summary>
		/// The same action object handed to the base class; every property below reads and writes
		/// it directly.
		/// </summary>
		private PowerShellCommandAction _powerShellCommandAction;

		private const int _defaultExecutionTimeoutSeconds = 60;
		/// <summary>
		/// Cached timeout in seconds. It keeps its value while the action's timeout is -1, so an
		/// action that starts with no timeout offers 60 when the timeout is enabled.
		/// </summary>
		private int _executeTimeoutSeconds = _defaultExecutionTimeoutSeconds;

		public PowerShellCommandActionViewModel(PowerShellCommandAction integrationAction, ActionGroupViewModel parentActionGroupViewModel,
			IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
			: base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
		{
			_powerShellCommandAction = integrationAction;

			// Built once, from the action's Command as it is at construction and the variable list
			// provider from the base class.
			DataTargetSourceViewModel = new DataTargetSourceViewModel (_powerShellCommandAction.Command, this._variableListProvider, false, false);
		}

		public PropertyChangedBase DataTargetSourceViewModel { get; private set; }

		/// <summary>
		/// Maximum time for executing the command in seconds. 
		/// </summary>
		public int ExecuteTimeoutSeconds
		{
			get
			{
				// When a timeout is set, the cache is refreshed from the action's milliseconds by
				// integer division: 90500 ms gives 90. When it is disabled, the last cached value
				// is shown instead.
				if (_powerShellCommandAction.ExecuteTimeout != -1)
				{
					_executeTimeoutSeconds = _powerShellCommandAction.ExecuteTimeout / 1000;
				}
				return _executeTimeoutSeconds;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(_executeTimeoutSeconds, value,
					(settingValue) =>
					{
						_executeTimeoutSeconds = settingValue;
						// Writing milliseconds moves ExecuteTimeout away from -1, which turns the
						// timeout on, so EnableExecutionTimeout is notified as well. For example,
						// 30 seconds stores 30000.
						_powerShellCommandAction.ExecuteTimeout = _executeTimeoutSeconds * 1000;
						NotifyOfPropertyChange(() => ExecuteTimeoutSeconds);
						NotifyOfPropertyChange(() => EnableExecutionTimeout);
					});
			}
		}

		/// <summary>
		/// Whether to enable command execution timeout.
		/// </summary>
		public bool EnableExecutionTimeout
		{
			get
			{
				if (_powerShellCommandAction.ExecuteTimeout == -1)
				{
					return false;
				}
				return true;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(EnableExecutionTimeout, value,
					(settingValue) =>
					{
						if (settingValue)
						{
							// The cached seconds are restored only when the timeout is currently
							// off, so an existing timeout is left as it is.
							if (_powerShellCommandAction.ExecuteTimeout == -1)
							{
								_powerShellCommandAction.ExecuteTimeout = _executeTimeoutSeconds * 1000;
							}
						}
						else
						{
							// -1 marks no timeout. The cached seconds are not touched, so a later
							// re-enable restores them.
							_powerShellCommandAction.ExecuteTimeout = -1;
						}
						NotifyOfPropertyChange(() => EnableExecutionTimeout);
					});
			}
		}

		/// <summary>
		/// Whether to wait for command to finish. 
		/// </summary>
		public bool WaitForCommandToComplete
		{
			get
			{
				// The action stores the opposite flag: waiting for completion means not
				// asynchronous.
				return !_powerShellCommandAction.Asynchronous;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(WaitForCommandToComplete, value,
					(settingValue) =>
					{
						_powerShellCommandAction.Asynchronous = !settingValue;
						NotifyOfPropertyChange(() => WaitForCommandToComplete);
					});
			}
		}

		/// <summary>
		/// Where to save the output of command execution(line number, Output, Exception) into.
		/// </summary>
		public string SaveCommandOutputErrorsToVariable
		{
			get
			{
				// Display and storage go through different helpers, ValidateVariableFormat when
				// reading and ValidateVariableName when writing. The error and exception variable
				// properties below use the same pair.
				return VariableNameHelper.ValidateVariableFormat(_powerShellCommandAction.CommandOutputVariable);
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(SaveCommandOutputErrorsToVariable, value,
					(settingValue) =>
					{
						_powerShellCommandAction.CommandOutputVariable = VariableNameHelper.ValidateVariableName(settingValue);
						NotifyOfPropertyChange(() => SaveCommandOutputErrorsToVariable);
					});
			}
		}

		/// <summary>
		/// Where to save the error of command execution into.
		/// </summary>
		public string SaveCommandErrorsToVariable
		{
			get
			{
				return VariableNameHelper.ValidateVariableFormat(_powerShellCommandAction.CommandErrorVariable);
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(SaveCommandErrorsToVariable, value,
					(settingValue) =>
					{
						_powerShellCommandAction.CommandErrorVariable = VariableNameHelper.ValidateVariableName(settingValue);
						NotifyOfPropertyChange(() => SaveCommandErrorsToVariable);
					});
			}
		}

		/// <summary>
		/// Where to save the exception of command execution into.
		/// </summary>
		public string SaveCommandExceptionToVariable
		{
			get
			{
				return VariableNameHelper.ValidateVariableFormat(_powerShellCommandAction.CommandExceptionVariable);
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(SaveCommandExceptionToVariable, value,
					(settingValue) =>
					{
						_powerShellCommandAction.CommandExceptionVariable = VariableNameHelper.ValidateVariableName(settingValue);
						NotifyOfPropertyChange(() => SaveCommandExceptionToVariable);
					});
			}
		}

		/// <summary>
		/// Whether to insert the output to the message log.
		/// </summary>
		public bool SendCommandOutputToMessageLog
		{
			get
			{
				return _powerShellCommandAction.LogCommandOutput;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(SendCommandOutputToMessageLog, value,
					(settingValue) =>
					{
						_powerShellCommandAction.LogCommandOutput = settingValue;
						NotifyOfPropertyChange(() => SendCommandOutputToMessageLog);
					});
			}
		}

		/// <summary>
		/// Property to get the chm help index of processActionView
		/// </summary>
		public override string HelpIndex
		{
			get
			{
				// A fixed help topic name that, unlike the other members, does not depend on the
				// action's settings.
				return "Action_PowerShellCommand.htm";
			}
		}
	}
}
