/*
 * Binds the editor for a wait-for-file action. Folder and file options and the ordering of
 * detected files are handed to two child view models built over the same model action, while the
 * output variable name is edited here through the undo/redo operation. The name passes through
 * VariableNameHelper both when it is read for display and when it is written back to the model.
 */
using System.Windows;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class WaitForFileActionViewModel : ActionViewModelBase
    {
        #region Defines

        private global::BarTender.Services.Integrations.Actions.WaitForFileAction _waitForFileAction;

        #endregion

        #region Constructors
    
        public WaitForFileActionViewModel(global::BarTender.Services.Integrations.Actions.WaitForFileAction integrationAction,
                                          ActionGroupViewModel parentActionGroupViewModel,
                                          Integrations.IntegrationViewModelBase integrationViewModel,
                                          OptionsPageContainerBase optionsPageContainer)
        : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            _waitForFileAction = integrationAction;

            // Both child view models are built once here, one over the whole model action and one
            // over its DetectedFileSortOrderList.
            FileFolderOptionsViewModel = new Controls.FileFolderOptionsBaseViewModel(_waitForFileAction, true);
            DetectedFileSortOrderViewModel = new Controls.DetectedFileSortOrderViewModel(_waitForFileAction.DetectedFileSortOrderList);
        }

        #endregion

        #region Properties

        public Caliburn.Micro.PropertyChangedBase FileFolderOptionsViewModel { get; private set; }

        public Caliburn.Micro.PropertyChangedBase DetectedFileSortOrderViewModel { get; private set; }

        public string OutputVariableName
        {
            // The stored name is converted with ToString and formatted by ValidateVariableFormat
            // for display. The setter stores the result of ValidateVariableName, so the model may
            // hold a different string from the one typed.
            get { return Seagull.IntegrationUI.Builder.Main.Utilities.VariableNameHelper.ValidateVariableFormat(_waitForFileAction.OutputVariableName.ToString()); }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<string>
                    (
                        this.OutputVariableName,
                        value,
                        (settingValue) =>
                        {
                            _waitForFileAction.OutputVariableName = IntegrationUI.Builder.Main.Utilities.VariableNameHelper.ValidateVariableName(settingValue);
                            NotifyOfPropertyChange(() => OutputVariableName);
                        }
                    );
            }
        }

        public override string HelpIndex
        {
            get { return "Action_WaitforFile.htm"; }
        }
        #endregion
    }
}
