/*
 * Presents a copy-file action for editing: a source and a destination file selector, each wrapping
 * the action's own file target, plus an overwrite option. Changes to the overwrite option go
 * through the shared undo operation. When the action follows a file trigger, the trigger's scan
 * folder supplies both targets, and the selectors are rebuilt so that they wrap the new targets.
 */
using Caliburn.Micro;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.Repository;
using Seagull.Repository.FileTargets;
using FileTarget = global::BarTender.Services.Integrations.FileTarget;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using BarTender.Services.Integrations.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class CopyFileActionViewModel : FileActionViewModelBase
    {
        private CopyFileAction _copyFileAction;

        public CopyFileActionViewModel(CopyFileAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _copyFileAction = integrationAction;

            SourceFile = new FileStorageSiteSelectionViewModel(_copyFileAction.SourceFile);
            // The destination selector browses for saving and labels its field with the
            // file-name-or-folder text, unlike the source selector.
            DestinationFile = new FileStorageSiteSelectionViewModel(_copyFileAction.DestinationFile)
            {
                DoBrowseForSaving = true,
                FileNameLabel = Resources.FileSystem_FileNameOrFolder
            };
        }

        public OverwriteFileOperation OverwriteFileOperation
        {
            get { return _copyFileAction.OverwriteFileOperation; }
            set
            {
                // The current value, the new value and a delegate that applies a value are handed
                // to the undo operation. The model is written and the change raised only inside
                // that delegate.
                UndoRedoOperation.SubmitAndExecute(OverwriteFileOperation, value,
                    (OverwriteFileOperation settingValue) =>
                    {
                        _copyFileAction.OverwriteFileOperation = settingValue;
                        NotifyOfPropertyChange(() => OverwriteFileOperation);
                    }
                );
            }
        }

        /// <summary>
        /// Points the copy at the file that fired the trigger. The source becomes the file-path
        /// variable on the scan folder's file system, and the destination becomes the scan folder
        /// itself with a trailing separator. The destination is replaced only when a source
        /// selector also exists.
        /// </summary>
        protected override void ApplyFileSystemFromFileTriggerIntegration(FileTriggerIntegration fileTriggerIntegration)
        {
            if (SourceFile != null)
            {
                // File Name
                _copyFileAction.SourceFile = new FileTarget
                {
                    Path = VariableNames.GetVariableWithTags("FilePath", true),
                    FileSystem = fileTriggerIntegration.ScanFolder.FileSystem
                };
                // The old selector still wraps the replaced target, so a new one is built around
                // the new FileTarget; the destination is rebuilt below for the same reason.
                SourceFile = new FileStorageSiteSelectionViewModel(_copyFileAction.SourceFile);

                // Destination folder
                if (DestinationFile != null)
                {
                    _copyFileAction.DestinationFile = new FileTarget
                    {
                        Path = Seagull.Repository.Path.AppendDirectorySeparator(fileTriggerIntegration.ScanFolder.Path),
                        FileSystem = fileTriggerIntegration.ScanFolder.FileSystem
                    };
                    DestinationFile = new FileStorageSiteSelectionViewModel(_copyFileAction.DestinationFile);
                }
            }
        }

        /// <summary>
        /// Gives url to external help topic.
        /// </summary>
        /// <value>External help topic path, topic name, or GUID.</value>
        public override string HelpIndex
        {
            get { return "Action_CopyFile.htm"; }
        }
    }
}
