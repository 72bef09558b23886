using System.Linq;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
  /// <summary>
  /// Provides the basis for integration items that deal with files.
  /// </summary>
  public abstract class FileActionViewModelBase : ActionViewModelBase
  {
    /// <summary>
    /// Perform whatever operation is required to utilize FileSystem from the generating end to
    /// the processing end.
    /// </summary>
    /// <param name="fileTriggerIntegration">The file trigger integration that supplies the file system.</param>
    protected abstract void ApplyFileSystemFromFileTriggerIntegration(FileTriggerIntegration fileTriggerIntegration);

    /// <summary>
    /// Initializes a new instance of FileActionViewModelBase.
    /// </summary>
    public FileActionViewModelBase(IntegrationAction integrationAction, IntegrationViewModelBase integrationViewModel)
      : base(integrationAction, integrationViewModel)
    {
    }

    /// <summary>
    /// Gets the file that is the source of the action.
    /// </summary>
    public FileStorageSiteSelectionViewModel SourceFile
    {
      get;
      protected set;
    }

    /// <summary>
    /// Gets the file that is the destination of the action.
    /// </summary>
    public FileStorageSiteSelectionViewModel DestinationFile
    {
      get;
      protected set;
    }

    /// <summary>
    /// Sets the destination file to the same folder not yet previously used.
    /// </summary>
    /// <param name="parentIntegtration">The parent integration.</param>
    public override void InitializeAfterWizard(Integration parentIntegtration)
    {
      base.InitializeAfterWizard(parentIntegtration);

      // When the parent is a file trigger, the subclass takes its paths from the trigger's scan
      // folder, and the default folder below is not applied.
      var fileTriggerIntegration = parentIntegtration as FileTriggerIntegration;
      if (fileTriggerIntegration != null)
      {
        ApplyFileSystemFromFileTriggerIntegration(fileTriggerIntegration);
        return;
      }

      if (null != SourceFile)
      {
        // Starts the source in the builder's default folder, with a directory separator on the end
        // so the path reads as a folder.
        SourceFile.Path = Seagull.Repository.Path.AppendDirectorySeparator(Main.Utilities.Utility.IntegrationBuilderDefaultFolder(string.Empty));
      }
      if (null != DestinationFile)
      {
        // The destination copies the source folder, so both start in the same place.
        DestinationFile.Path = SourceFile.Path;
      }
    }
  }
}
