/*
 * Exposes a copy-file integration action for editing. Source and destination are edited through
 * file storage selection view models built over the action's own file settings, and the Overwrite
 * flag is changed through the undo stack so each toggle can be undone.
 */
using Seagull.Framework.Undo;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class CopyFileActionViewModel : FileActionViewModelBase
    {
        private CopyFileAction _copyFileAction;
        public CopyFileActionViewModel(CopyFileAction integrationAction, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            _copyFileAction = integrationAction;
            SourceFile = new FileStorageSiteSelectionViewModel(_copyFileAction.SourceFile);
            // The destination selector browses in save mode, since it names the file to be
            // written.
            DestinationFile = new FileStorageSiteSelectionViewModel(_copyFileAction.DestinationFile) { DoBrowseForSaving = true };
        }

        public bool Overwrite
        {
            get { return _copyFileAction.Overwrite; }
            set
            {
                // The undo operation receives the old and new values, and the same lambda writes
                // the action's flag and raises the change notification for both the change and its
                // undo.
                UndoRedoOperation.SubmitAndExecute<bool>(this.Overwrite, value, (bool settingValue) =>
                {
                    _copyFileAction.Overwrite = settingValue;
                    NotifyOfPropertyChange(() => this.Overwrite);
                });
            }
        }

        public override string HelpIndex
        {
            get { return "Action_CopyFile.htm"; }
        }

     
    }
}
