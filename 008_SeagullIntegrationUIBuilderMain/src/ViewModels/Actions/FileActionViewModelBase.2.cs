/*
 * Base for file actions that carry a source and a destination file selector. Subclass constructors
 * create SourceFile and DestinationFile, and InitializeAfterWizard, which has to run after that,
 * fills their default paths. For a file trigger integration, the source becomes the FilePath
 * variable and the destination the scan folder; otherwise both start in the builder's default
 * folder.
 */
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Conditions;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.Repository.FileTargets;
using Seagull.Repository;
using Seagull.Framework.Undo;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class FileActionViewModelBase : ActionViewModelBase
    {
        #region Constructor

        public FileActionViewModelBase(IntegrationAction integrationAction, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {

        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Either selector can stay null when a subclass does not create it, so every use below
        /// checks for null first.
        /// </summary>
        public FileStorageSiteSelectionViewModel SourceFile { get; protected set; }

        public FileStorageSiteSelectionViewModel DestinationFile { get; protected set; }

        #endregion

        #region Public Methods

        public override void InitializeAfterWizard(Integration parentIntegtration)
        {
            base.InitializeAfterWizard(parentIntegtration);

            if (parentIntegtration is FileTriggerIntegration)
            {
                if (SourceFile != null)
                {
                    // Trailing backslashes of the scan folder are trimmed and exactly one is added
                    // back, so C:\In and C:\In\ both end up as C:\In\.
                    FileTriggerIntegration FileTriggerIntegration = parentIntegtration as FileTriggerIntegration;
                    // The source gets a variable reference wrapped in tags rather than a literal
                    // path.
                    SourceFile.Path = VariableNames.GetVariableWithTags("FilePath");
                   
                    // Set the destination folder to be the same as the scan folder
                    if (DestinationFile != null)
                        DestinationFile.Path = FileTriggerIntegration.ScanFolder.Path.TrimEnd('\\') + "\\";
                }
            }
            else
            {
                if (SourceFile != null)
                {
                    // The default folder also gets a trailing backslash, so the path names a
                    // folder.
                    SourceFile.Path = Utility.IntegrationBuilderDefaultFolder("") + "\\";
                }

                // The destination copies the source's path only when both selectors exist.
                if (DestinationFile != null && SourceFile != null)
                {
                    DestinationFile.Path = SourceFile.Path;
                }
            }
        }

        #endregion
    }
}
