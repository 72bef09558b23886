using Caliburn.Micro;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// Editor for an action that sends a print command line to the print scheduler. The command
    /// line is typed on the page or made with the command line builder dialog.
    /// </summary>
    public class BarTenderCommandLineActionViewModel : PrintActionViewModelBase
    {
        private readonly BarTenderCommandLineAction _btCommandLineAction;

        public BarTenderCommandLineActionViewModel(BarTenderCommandLineAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _btCommandLineAction = integrationAction;
            DropTargetHelper = new DropTargetHelper();
        }

        /// <summary>
        /// The drop target helper the page hands to its editable combo boxes (no drop target is set).
        /// </summary>
        public DropTargetHelper DropTargetHelper { get; private set; }

        public string CommandLineString
        {
            get { return _btCommandLineAction.CommandLine.Value; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(CommandLineString, value,
                    (settingValue) => { _btCommandLineAction.CommandLine.Value = settingValue; NotifyOfPropertyChange(() => CommandLineString); }, true, false);
            }
        }

        public override string ResponseVariable
        {
            // As on the batch page: empty while the action does not wait, the stored name kept.
            get { return WaitForCompletion ? VariableNameHelper.ValidateVariableFormat(_btCommandLineAction.CommandResponseVariable) : ""; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_btCommandLineAction.CommandResponseVariable, value,
                    (settingValue) =>
                    {
                        _btCommandLineAction.CommandResponseVariable = VariableNameHelper.ValidateVariableName(settingValue);
                        NotifyOfPropertyChange(() => ResponseVariable);
                    }, true, false);
            }
        }

        /// <summary>
        /// Opens the command line builder on the action's command line; OK writes the line it
        /// makes back as one undoable change, Cancel changes nothing.
        /// </summary>
        public void ShowCommandLineBuilder()
        {
            var builderViewModel = new BarTenderCommandLineBuilderViewModel(_btCommandLineAction) { VariableListProvider = _variableListProvider };
            if (IoC.Get<IWindowManager>().ShowDialog(builderViewModel).Equals(true))
            {
                CommandLineString = builderViewModel.GenerateCommandLineString();
            }
        }
    }
}
