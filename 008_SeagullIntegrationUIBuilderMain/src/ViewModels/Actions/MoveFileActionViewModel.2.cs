/*
 * Edits a MoveFileAction. The constructor wraps the action's own source and destination file
 * objects in selectors, and Overwrite reads from and writes to the action through the undo system,
 * so each change can be undone.
 */
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.Repository.FileTargets;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class MoveFileActionViewModel : FileActionViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// The action being edited; every property here reads from or writes to it.
        /// </summary>
        private MoveFileAction _moveFileAction;

        #endregion

        #region Constructor

        public MoveFileActionViewModel(MoveFileAction integrationAction, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            _moveFileAction = integrationAction;

            SourceFile = new FileStorageSiteSelectionViewModel(_moveFileAction.SourceFile);
            // Only the destination selector sets DoBrowseForSaving.
            DestinationFile = new FileStorageSiteSelectionViewModel(_moveFileAction.DestinationFile) { DoBrowseForSaving = true };
        }

        #endregion

        #region Public Properties

        public bool Overwrite
        {
            get { return _moveFileAction.Overwrite; }
            // Submits the current and new values; the delegate applies whichever value the undo
            // system passes on do, undo or redo, and raises the change notification each time.
            set { UndoRedoOperation.SubmitAndExecute<bool>(Overwrite,  value, delegate(bool settingValue) { _moveFileAction.Overwrite = settingValue; NotifyOfPropertyChange(() => Overwrite); }, true, false); }
        }

        public override string HelpIndex
        {
            // Name of the help topic returned for this action.
            get { return "Action_MoveFile.htm"; }
        }

        #endregion
    }
}
