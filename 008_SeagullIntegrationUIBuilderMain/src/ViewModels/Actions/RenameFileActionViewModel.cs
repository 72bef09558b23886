using System.Linq;
using Seagull.BarTender.Print;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Data;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Attributes;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.Repository;
using Seagull.Repository.FileTargets;
using FileTarget = global::BarTender.Services.Integrations.FileTarget;
using Font = System.Drawing.Font;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
  /// <summary>
  /// Provides the view model for the file rename action.
  /// </summary>
  public class RenameFileActionViewModel : FileActionViewModelBase
  {
    /// <summary>
    /// The action on which this object is based.
    /// </summary>
    private RenameFileAction _renameFileAction;

    /// <summary>
    /// Initializes a new instance of the RenameFileActionViewModel class.
    /// </summary>
    public RenameFileActionViewModel(RenameFileAction integrationAction, IntegrationViewModelBase integrationViewModel)
      : base(integrationAction, integrationViewModel)
    {
      _renameFileAction = integrationAction;

      SourceFile = new FileStorageSiteSelectionViewModel(_renameFileAction.SourceFile);
      // No DestinationFile view model is created here. This handler is the only place shown where
      // the destination's file system follows the source, which keeps the renamed file on the
      // source's file system.
      SourceFile.PropertyChanged += (s, e) =>
      {
        // Only changes to the file system are copied. Other source edits, such as the path, leave
        // the destination alone.
        if (e.PropertyName == Utility.GetPropertyName(() => SourceFile.FileSystem))
        {
          _renameFileAction.DestinationFile.FileSystem = SourceFile.FileDataSystem.File.FileSystem;
        }
      };
    }

    /// <summary>
    /// Gets or sets the new filename, which is what to rename the source file to.  This is a bindable property.
    /// </summary>
    public string NewFileName
    {
      // The new name is held in the destination target's Path, not in a separate field.
      get { return _renameFileAction.DestinationFile.Path; }
      set
      {
        UndoRedoOperation.SubmitAndExecute(NewFileName, value, settingValue =>
        {
          // What gets stored is the result of Path.GetFileName on the entered text, not the text
          // itself, so this property can read back differently from what was set. The undo record
          // keeps the raw entered value.
          _renameFileAction.DestinationFile.Path = Path.GetFileName(settingValue);
          NotifyOfPropertyChange(() => NewFileName);
        });
      }
    }
    
    /// <summary>
    /// Gets or sets the behavior when the operand file already exists at the destination. This is a bindable property.
    /// </summary>
    public OverwriteFileOperation OverwriteFileOperation
    {
      get { return _renameFileAction.OverwriteFileOperation; }
      set
      {
        UndoRedoOperation.SubmitAndExecute(OverwriteFileOperation, value, settingValue =>
        {
          _renameFileAction.OverwriteFileOperation = settingValue;
          NotifyOfPropertyChange(() => OverwriteFileOperation);
        });
      }
    }

    /// <summary>
    /// Gets the help index value for this action.
    /// </summary>
    public override string HelpIndex { get { return "Action_RenameFile.htm"; } }

    /// <summary>
    /// Perform whatever operation is required to utilize FileSystem from the generating end to
    /// the processing end.
    /// </summary>
    /// <param name="fileTriggerIntegration">The file trigger integration that supplies the file system.</param>
    protected override void ApplyFileSystemFromFileTriggerIntegration(FileTriggerIntegration fileTriggerIntegration)
    {
      if (null != SourceFile)
      {
        // As with the move action, the source becomes the trigger's FilePath variable on the scan
        // folder's file system. No destination folder is preset here.
        _renameFileAction.SourceFile = new FileTarget
        {
          Path = VariableNames.GetVariableWithTags("FilePath", true),
          FileSystem = fileTriggerIntegration.ScanFolder.FileSystem
        };
        // The view model is rebuilt so that it wraps the replacement FileTarget.
        SourceFile = new FileStorageSiteSelectionViewModel(_renameFileAction.SourceFile);
        SourceFile.PropertyChanged += (s, e) =>
        {
          if (e.PropertyName == Utility.GetPropertyName(() => SourceFile.FileSystem))
          {
            _renameFileAction.DestinationFile.FileSystem = SourceFile.FileDataSystem.File.FileSystem;
          }
        };
      }
    }
  }
}
