/*
 * Provides the editing model for a print command-script action, exposing its script through a
 * DataTargetSourceViewModel built with the variable list provider from the print base class. Each
 * of the three settings goes through UndoRedoOperation.SubmitAndExecute with the old value, the
 * new value and a setter lambda. The lambda writes to the action and raises the change
 * notification, so the UI stays in sync when the value is set again.
 */
using Caliburn.Micro;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class IntegrationCommandScriptActionViewModel : PrintActionViewModelBase
    {
        IntegrationCommandScriptAction _integrationCommandScriptAction;

        public IntegrationCommandScriptActionViewModel(IntegrationCommandScriptAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _integrationCommandScriptAction = integrationAction;

            // _variableListProvider comes from the base class.
            DataTargetSourceViewModel = new DataTargetSourceViewModel(_integrationCommandScriptAction.Script, _variableListProvider, true, false);
        }

        public PropertyChangedBase DataTargetSourceViewModel { get; private set; }

        public bool IsInteractive
        {
            get { return _integrationCommandScriptAction.IsInteractive; }
            set
            {
                // The old value is read through the property getter, which returns the same field
                // the lambda writes.
                UndoRedoOperation.SubmitAndExecute(IsInteractive, value,
                    (settingValue) => { _integrationCommandScriptAction.IsInteractive = settingValue; NotifyOfPropertyChange(()=>IsInteractive); }, true, false);
            }
        }

        public int MaximumRetriesOnEngineFailure
        {
            get { return _integrationCommandScriptAction.MaximumRetriesOnEngineFailure; }
            set
            {
                // The action holds this value and gets it back whenever the setter lambda runs
                // again.
                UndoRedoOperation.SubmitAndExecute(_integrationCommandScriptAction.MaximumRetriesOnEngineFailure, value,
                    (settingValue) => { _integrationCommandScriptAction.MaximumRetriesOnEngineFailure = settingValue; NotifyOfPropertyChange(() => MaximumRetriesOnEngineFailure); }, true, false);
            }
        }

        public bool ResendFailedJobs
        {
            get { return _integrationCommandScriptAction.ResendFailedJobs; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_integrationCommandScriptAction.ResendFailedJobs, value,
                    (settingValue) => { _integrationCommandScriptAction.ResendFailedJobs = settingValue; NotifyOfPropertyChange(() => ResendFailedJobs); }, true, false);
            }
        }

        /// <summary>
        /// ResponseVariable is a plain auto property here and is not stored on the action.
        /// </summary>
        public override string ResponseVariable { get; set; }

        public override string HelpIndex
        {
            // Help topic name used by the builder's help lookup.
            get { return "Action_PrintCommandScript.htm"; }
        }
    }
}
