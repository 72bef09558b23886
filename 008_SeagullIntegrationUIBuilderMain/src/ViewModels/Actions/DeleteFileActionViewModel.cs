/*
 * Presents a delete-file action for editing by wrapping the action's File target in a site
 * selection view model exposed as SourceFile. The constructor builds SourceFile from the action's
 * current target. The override, when given a file trigger integration, retargets the action at the
 * trigger's scan folder file system and a FilePath variable. HelpIndex names the help page.
 */
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Seagull.Repository.FileTargets;
using FileTarget = global::BarTender.Services.Integrations.FileTarget;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{

    /// <summary>
    /// Delete file actions' properties view
    /// </summary>
    public class DeleteFileActionViewModel : FileActionViewModelBase
    {
        private DeleteFileAction _deleteFileAction;

        // The constructor
        public DeleteFileActionViewModel(DeleteFileAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _deleteFileAction = integrationAction;
            SourceFile = new FileStorageSiteSelectionViewModel(_deleteFileAction.File);
        }

        protected override void ApplyFileSystemFromFileTriggerIntegration(FileTriggerIntegration fileTriggerIntegration)
        {
            // The retargeting is skipped until SourceFile exists.
            if (SourceFile != null)
            {
                _deleteFileAction.File = new FileTarget
                {
                    Path = VariableNames.GetVariableWithTags("FilePath", true),
                    FileSystem = fileTriggerIntegration.ScanFolder.FileSystem
                };
                // SourceFile is rebuilt because the existing view model was built from the
                // previous FileTarget.
                SourceFile = new FileStorageSiteSelectionViewModel(_deleteFileAction.File);
            }
        }

        public override string HelpIndex
        {
            get { return "Action_DeleteFile.htm"; }
        }
    }
}
