using System.Linq;
using Caliburn.Micro;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Data;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Attributes;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.Repository.FileTargets;
using FileTarget = global::BarTender.Services.Integrations.FileTarget;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
  /// <summary>
  /// Provides the view model for the file move action.
  /// </summary>
  public class MoveFileActionViewModel : FileActionViewModelBase
  {
    /// <summary>
    /// The action on which this object is based.
    /// </summary>
    private MoveFileAction _moveFileAction;

    /// <summary>
    /// Initializes a new instance of MoveFileActionViewModel.
    /// </summary>
    public MoveFileActionViewModel(MoveFileAction integrationAction, IntegrationViewModelBase integrationViewModel)
      : base(integrationAction, integrationViewModel)
    {
      _moveFileAction = integrationAction;

      // The source wraps the action's own FileTarget. Edits made through the view model are made
      // to that target.
      SourceFile = new FileStorageSiteSelectionViewModel(_moveFileAction.SourceFile);
      // The destination browses with a save dialog, and its label accepts either a file name or a
      // folder.
      DestinationFile = new FileStorageSiteSelectionViewModel(_moveFileAction.DestinationFile)
      {
        DoBrowseForSaving = true,
        FileNameLabel = Properties.Resources.FileSystem_FileNameOrFolder
      };
    }

    /// <summary>
    /// Gets or sets the behavior when the operand file already exists at the destination. This is a bindable property.
    /// </summary>
    public OverwriteFileOperation OverwriteFileOperation
    {
      get { return _moveFileAction.OverwriteFileOperation; }
      set
      {
        // The old and new values are both handed to the undo service. The same setter lambda runs
        // for execute, undo and redo, so each direction updates the action and raises the change
        // notice.
        UndoRedoOperation.SubmitAndExecute(OverwriteFileOperation, value, settingValue =>
        {
          _moveFileAction.OverwriteFileOperation = settingValue;
          NotifyOfPropertyChange(() => OverwriteFileOperation);
        });
      }
    }

    /// <summary>
    /// Gets the help index value for this action.
    /// </summary>
    public override string HelpIndex { get { return "Action_MoveFile.htm"; } }

    /// <summary>
    /// Perform whatever operation is required to utilize FileSystem from the generating end to
    /// the processing end.
    /// </summary>
    /// <param name="fileTriggerIntegration">The file trigger integration that supplies the file system.</param>
    protected override void ApplyFileSystemFromFileTriggerIntegration(FileTriggerIntegration fileTriggerIntegration)
    {
      if (null != SourceFile)
      {
        // The source path is the tagged FilePath variable, so at run time the move acts on the
        // file the trigger found. The file system is the scan folder's, so both ends match.
        _moveFileAction.SourceFile = new FileTarget
        {
          Path = VariableNames.GetVariableWithTags("FilePath", true),
          FileSystem = fileTriggerIntegration.ScanFolder.FileSystem
        };
        // The view model is rebuilt because the old one wraps the FileTarget that was just
        // replaced.
        SourceFile = new FileStorageSiteSelectionViewModel(_moveFileAction.SourceFile);

        if (null != DestinationFile)
        {
          // The destination is preset only when a source exists. It is the scan folder itself,
          // with a trailing separator.
          _moveFileAction.DestinationFile = new FileTarget
          {
            Path = Repository.Path.AppendDirectorySeparator(fileTriggerIntegration.ScanFolder.Path),
            FileSystem = fileTriggerIntegration.ScanFolder.FileSystem
          };
          DestinationFile = new FileStorageSiteSelectionViewModel(_moveFileAction.DestinationFile);
        }
      }
    }
  }
}
