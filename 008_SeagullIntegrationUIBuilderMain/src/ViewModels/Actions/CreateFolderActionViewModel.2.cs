/*
 * Wraps a create-folder action so its target folder can be edited, and picks a default target path
 * once the setup wizard has run. A file-trigger parent puts the new folder inside that trigger's
 * scan folder. Any other parent puts it under a builder default folder.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    using System.IO;
    using global::BarTender.Services.Integrations;
    using global::BarTender.Services.Integrations.Actions;
    using global::BarTender.Services.Integrations.Integrations;
    using Seagull.IntegrationUI.Builder.Main.Properties;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
    using Seagull.IntegrationUI.Builder.Main.Utilities;

    public class CreateFolderActionViewModel : ActionViewModelBase
    {
        private CreateFolderAction _createFolderAction;

        public CreateFolderActionViewModel(CreateFolderAction integrationAction, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            _createFolderAction = integrationAction;

            // TargetFolder is built from the action's Folder, so it has to be created after
            // _createFolderAction is assigned.
            TargetFolder = new FileStorageSiteSelectionViewModel(_createFolderAction.Folder);
        }

        public FileStorageSiteSelectionViewModel TargetFolder { get; private set; }

        public override void InitializeAfterWizard(Integration parentIntegtration)
        {
            base.InitializeAfterWizard(parentIntegtration);

            // For example, a scan folder path P gives P combined with the new-folder resource
            // name, which places the new folder inside the scanned folder.
            if (parentIntegtration is FileTriggerIntegration)
            {
                var fti = parentIntegtration as FileTriggerIntegration;
                TargetFolder.Path = Path.Combine(fti.ScanFolder.Path, Resources.FileAction_NewFolder);
            }
            else
            {
                // Every other integration type falls back to a default folder built from the same
                // new-folder resource name.
                TargetFolder.Path = Utility.IntegrationBuilderDefaultFolder(Resources.FileAction_NewFolder);
            }
        }

        public override string HelpIndex
        {
            get
            {
                return "Action_CreateFolder.htm";
            }
        }
    }
}
