/*
 * Edits a WaitForFileAction. The file and folder settings and the detected-file sort order are
 * handled by two child view models built from the action, and this class exposes only the output
 * variable name. That name passes through VariableNameHelper both ways: it is formatted for
 * display when read, and validated and stored as a SerializableString when written through
 * UndoRedoOperation.SubmitAndExecute.
 */
using Caliburn.Micro;
using Seagull.Framework.Serialization;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using BarTender.Services.Integrations.Actions;


namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class WaitForFileActionViewModel : ActionViewModelBase
    {
        #region fields
        private WaitForFileAction _waitForFileAction;
        #endregion

        #region constructors
        public WaitForFileActionViewModel(WaitForFileAction integrationAction, Integrations.IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _waitForFileAction = integrationAction;
            // The options editor receives the whole action, while the sort-order editor receives
            // only the action's DetectedFileSortOrderList.
            FileFolderOptionsViewModel = new FileFolderOptionsBaseViewModel(_waitForFileAction, true);
            DetectedFileSortOrderViewModel = new DetectedFileSortOrderViewModel(_waitForFileAction.DetectedFileSortOrderList);
        }
        #endregion

        #region public properties
        public PropertyChangedBase FileFolderOptionsViewModel { get; private set; }
        public PropertyChangedBase DetectedFileSortOrderViewModel { get; private set; }

        public string OutputVariableName
        {
            get
            {
                return Utilities.VariableNameHelper.ValidateVariableFormat(_waitForFileAction.OutputVariableName.ToString());
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(OutputVariableName, value, settingValue =>
                {
                    // The old value submitted is the formatted form from the getter, while the
                    // stored value is whatever ValidateVariableName returns for the entered text.
                    _waitForFileAction.OutputVariableName = (SerializableString)Utilities.VariableNameHelper.ValidateVariableName(settingValue);
                    NotifyOfPropertyChange(() => OutputVariableName);
                }, true);
            }
        }
        #endregion

        #region public members
        public override string HelpIndex
        {
            get
            {
                return "Action_WaitforFile.htm";
            }
        }
        #endregion
    }
}
