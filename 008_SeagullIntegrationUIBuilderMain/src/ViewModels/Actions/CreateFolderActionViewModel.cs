/*
 * Provides the editing model for a create-folder action by wrapping the action and exposing its
 * Folder through a TargetFolder selection view model. After the wizard finishes, a file-trigger
 * parent gets a new folder under its scan folder, on the same file system. Any other parent keeps
 * the current Folder and only has its path set to the builder's default folder.
 */
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.Repository.FileTargets;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class CreateFolderActionViewModel : ActionViewModelBase
    {
        CreateFolderAction _createFolderAction;

        public CreateFolderActionViewModel(CreateFolderAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            // Typed reference, so InitializeAfterWizard can replace Folder on the action itself.
            _createFolderAction = integrationAction;
            TargetFolder = new FileStorageSiteSelectionViewModel(_createFolderAction.Folder);
        }

        public FileStorageSiteSelectionViewModel TargetFolder { get; private set; }

        public override void InitializeAfterWizard(global::BarTender.Services.Integrations.Integration parentIntegtration)
        {
            base.InitializeAfterWizard(parentIntegtration);

            if (parentIntegtration is FileTriggerIntegration)
            {
                var fileIntegration = parentIntegtration as FileTriggerIntegration;

                // For a scan folder path P, the new path is P combined with the resource folder
                // name, as a child of P. The FileSystem is copied from the scan folder.
                _createFolderAction.Folder = new FolderTarget()
                {
                    Path = Seagull.Repository.Path.Combine(fileIntegration.ScanFolder.Path, Main.Properties.Resources.FileAction_NewFolder),
                    FileSystem = fileIntegration.ScanFolder.FileSystem
                };

                // TargetFolder was built from the previous Folder object, so it is recreated to
                // wrap the new target.
                TargetFolder = new FileStorageSiteSelectionViewModel(_createFolderAction.Folder);
            }
            else
            { 
                // This branch sets the path through the existing view model and leaves the Folder
                // object in place.
                TargetFolder.Path = Seagull.IntegrationUI.Builder.Main.Utilities.Utility.IntegrationBuilderDefaultFolder(Main.Properties.Resources.FileAction_NewFolder);
            }
        }

        public override string HelpIndex
        {
             // Help topic name used by the builder's help lookup.
             get { return "Action_CreateFolder.htm"; }
        } 
    }
}
