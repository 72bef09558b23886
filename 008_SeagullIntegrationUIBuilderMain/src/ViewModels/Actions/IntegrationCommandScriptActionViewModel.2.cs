/*
 * Edits a command-script action. The script goes through a data target/source view model, and
 * three settings are exposed as properties: interactive mode, the retry count on engine failure
 * and resending failed jobs. Each setter hands the current and new value to the undo/redo system
 * together with a matching OnSetting callback. That callback is the only code that writes the
 * action and raises change notification.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    using Seagull.Framework.Undo;
    using global::BarTender.Services.Integrations;
    using global::BarTender.Services.Integrations.Actions;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

    public class IntegrationCommandScriptActionViewModel : ActionViewModelBase
    {
        private IntegrationCommandScriptAction _integrationCommandScriptAction;

        public IntegrationCommandScriptActionViewModel(IntegrationCommandScriptAction integrationAction, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            _integrationCommandScriptAction = integrationAction;

            // This uses the variable list provider held by the base class, so it relies on the
            // base constructor having run first.
            DataTargetSourceViewModel = new DataTargetSourceViewModel(_integrationCommandScriptAction.Script, _variableListProvider, false, false);
        }

        public Caliburn.Micro.PropertyChangedBase DataTargetSourceViewModel { get; private set; }

        public bool IsInteractive
        {
            get
            {
                return _integrationCommandScriptAction.IsInteractive;
            }

            set
            {
                // The current value is passed alongside the new one, and OnSettingIsInteractive is
                // the callback that applies a value to the action.
                UndoRedoOperation.SubmitAndExecute<bool>(this.IsInteractive, value, OnSettingIsInteractive, true, false);
            }
        }

        public int MaximumRetriesOnEngineFailure
        {
            get
            {
                return _integrationCommandScriptAction.MaximumRetriesOnEngineFailure;
            }

            set
            {
                // The old value is read straight from the action here; the getter returns the same
                // field, so both forms are equivalent.
                UndoRedoOperation.SubmitAndExecute<int>(_integrationCommandScriptAction.MaximumRetriesOnEngineFailure, value, OnSettingMaximumRetriesOnEngineFailure, true, false);
            }
        }

        public override string HelpIndex
        {
            get
            {
                return "Action_PrintCommandScript.htm";
            }
        }

        public bool ResendFailedJobs
        {
            get
            {
                return _integrationCommandScriptAction.ResendFailedJobs;
            }

            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(_integrationCommandScriptAction.ResendFailedJobs, value, OnSettingResendFailedJobs, true, false);
            }
        }

        /// <summary>
        /// The action is written before notifying, so bindings that re-read IsInteractive see the
        /// new value.
        /// </summary>
        private void OnSettingIsInteractive(bool settingValue)
        {
            this._integrationCommandScriptAction.IsInteractive = settingValue;
            this.NotifyOfPropertyChange(() => this.IsInteractive);
        }

        /// <summary>
        /// Same order as the other callbacks: the action is written first, then
        /// MaximumRetriesOnEngineFailure is re-announced to bindings.
        /// </summary>
        private void OnSettingMaximumRetriesOnEngineFailure(int settingValue)
        {
            this._integrationCommandScriptAction.MaximumRetriesOnEngineFailure = settingValue;
            this.NotifyOfPropertyChange(() => this.MaximumRetriesOnEngineFailure);
        }

        /// <summary>
        /// The action is written before notifying, so ResendFailedJobs reads the updated value.
        /// </summary>
        private void OnSettingResendFailedJobs(bool settingValue)
        {
            this._integrationCommandScriptAction.ResendFailedJobs = settingValue;
            this.NotifyOfPropertyChange(() => this.ResendFailedJobs);
        }
    }
}
