/*
 * Edits a RenameFileAction, where only the source gets a file selector and the destination is
 * reduced to a file name. NewFileName stores just the name part into the destination's path. A
 * handler on the source selector copies its file system onto the destination whenever the source's
 * FileSystem changes, so both sides use the same file system. Both setters go through the undo
 * system.
 */
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.Repository.FileTargets;
using Seagull.Repository;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// DestinationFile is never created here, so the base's InitializeAfterWizard sets only the
    /// source path.
    /// </summary>
    public class RenameFileActionViewModel : FileActionViewModelBase
    {
        #region Private Fields

        private RenameFileAction _renameFileAction;

        #endregion

        #region Constructor

        public RenameFileActionViewModel(RenameFileAction integrationAction, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            _renameFileAction = integrationAction;

            SourceFile = new FileStorageSiteSelectionViewModel(_renameFileAction.SourceFile);
            // The handler reacts only to FileSystem changes and ignores every other property the
            // selector reports.
            SourceFile.PropertyChanged += delegate(object s, System.ComponentModel.PropertyChangedEventArgs e)
            {
                if (e.PropertyName == Utility.GetPropertyName(() => SourceFile.FileSystem))
                {
                    // The destination takes the file system from the source's underlying file
                    // object, not from the selector property itself.
                    _renameFileAction.DestinationFile.FileSystem = SourceFile.FileDataSystem.File.FileSystem;
                }
            };
        }

        #endregion

        #region Public Properties

        public string NewFileName
        {
            get { return _renameFileAction.DestinationFile.Path; }
            // Only Path.GetFileName of the input is stored, so a value that includes folders loses
            // them, and the getter then returns just the name.
            set { UndoRedoOperation.SubmitAndExecute<string>(NewFileName, value, delegate(string settingValue) { _renameFileAction.DestinationFile.Path = Path.GetFileName(settingValue); NotifyOfPropertyChange(() => NewFileName); }, true, false); }
        }

        public bool Overwrite
        {
            get { return _renameFileAction.Overwrite; }
            // Same undo pattern as NewFileName, writing the flag to the action.
            set { UndoRedoOperation.SubmitAndExecute<bool>(Overwrite, value, delegate(bool settingValue) { _renameFileAction.Overwrite = settingValue; NotifyOfPropertyChange(() => Overwrite); }, true, false); }
        }

        public override string HelpIndex
        {
            get { return "Action_RenameFile.htm"; }
        }

        #endregion
    }
}
