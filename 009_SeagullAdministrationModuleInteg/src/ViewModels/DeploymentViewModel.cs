/*
 * Builds the Deployment page of the administration console around an inner
 * MainDeploymentViewModel, whose callbacks the constructor wires to the rest of the module. Page
 * metadata is set between the InitializationInProgress markers. Then the inner view model gets the
 * help path and is conducted by this screen. When a deploy starts, the user picks a file; a pick
 * yields DeploySettings with that source path and stops the dashboard monitors, and no pick yields
 * null. After a deploy the dashboard reloads its content, and viewing deployed integrations asks
 * the parent console to select the main Integrations page.
 */
namespace Seagull.Administration.Module.IntegrationService.ViewModels
{
    using Caliburn.Micro;
    using Ninject;
    using Seagull.Administration.ViewModels;
    using Seagull.Administration.Interfaces;
    using Seagull.Framework.Logging;
    using Seagull.Framework.Utility;
    using Seagull.IntegrationUI.Management.ViewModels;
    using Seagull.Security.SecurityCenter;
    using Seagull.Services.Integration.Management;

    /// <summary>
    /// Add View Model for the Deployment page of the Integration Service module.
    /// </summary>
    public class DeploymentViewModel : AdministrationModuleScreen<MainViewModel>
    {
        /// <summary>
        /// The _log
        /// </summary>
        private static Log _log = new Log();

        /// <summary>
        /// The _deployment view model
        /// </summary>
        private readonly MainDeploymentViewModel _deploymentViewModel = new MainDeploymentViewModel();

        /// <summary>
        /// Initializes a new instance of the <see cref="DeploymentViewModel" /> class.
        /// </summary>
        [Inject]
        public DeploymentViewModel()
        {
            // All the assignments and callback wiring below happen while this flag is true; it is
            // cleared only at the end of the constructor.
            InitializationInProgress = true; // Begin "Setting Properties"
            DisplayName = Properties.Resources.ModuleTitle_Deployment;
            Category = AdministrationModuleCategories.IntegrationServiceCategory;
            Editions = Security.Licensing.BarTenderEditions.Automation.OrAbove();
            // Shares the "Integrations" prefix with the main page's PageId, and IsRoot is false
            // below, unlike that page.
            PageId = @"Integrations\Deployment";
            SortKey = "000";
            HelpPath = this.GetHelpPath();
            HelpKeyword = @"Imported/DeployPage.htm";
            IsRoot = false;

            // Copied only after HelpPath has been resolved above, so the inner view model receives
            // the localized path rather than an unset value.
            _deploymentViewModel.HelpPath = HelpPath;
            // Ties the inner screen's activation and deactivation to this screen's lifecycle, as
            // Caliburn.Micro conductors do.
            ManagementDeployViewModel.ConductWith(this);

            _deploymentViewModel.OnDeploying = delegate(string instanceName)
            {
                var settings = new DeploySettings();

                var integrationFileDialog = IoC.Get<IntegrationFileDialog>();

                var sourceSet = false;

                // sourceSet is read right after Open returns, so only a selection callback that
                // runs before then counts as choosing a file.
                integrationFileDialog.Open(selectedFile =>
                {
                    settings.SourcePath = selectedFile;
                    sourceSet = true;
                });

                if (sourceSet)
                {
                    var mainIntegrationDashboardViewModel = IoC.Get<MainIntegrationDashboardViewModel>();

                    // frees locks on monitored file, if any
                    mainIntegrationDashboardViewModel.StopMonitors();
                    return settings;
                }

                // Reached when no file was chosen; the empty DeploySettings is dropped and null is
                // returned instead.
                return null;
            };

            _deploymentViewModel.OnDeployed = delegate(string instanceName)
            {
                var mainIntegrationDashboardViewModel = IoC.Get<MainIntegrationDashboardViewModel>();
                // Reloads dashboard data so the newly deployed integration shows up there.
                mainIntegrationDashboardViewModel.RefreshAllContent();
            };

            _deploymentViewModel.OnInteractiveChanged = delegate(bool newValue, bool oldValue)
            {
            };

            _deploymentViewModel.OnViewDeployedIntegrations = () =>
            {
                // If this screen is not hosted by an AdministrationViewModel, the cast yields null
                // and the request is ignored.
                var administrationViewModel = Parent as AdministrationViewModel;
                if (administrationViewModel != null)
                {
                    // This string must match the PageId of MainViewModel for navigation to land on
                    // the dashboard page.
                    administrationViewModel.SelectItem("Integrations");
                }
            };

            InitializationInProgress = false; // End "Setting Properties"
        }

        /// <summary>
        /// Gets the management deploy view model.
        /// </summary>
        /// <value>
        /// The management deploy view model.
        /// </value>
        public IScreen ManagementDeployViewModel
        {
            // Exposes the inner deployment view model so the view can bind to it as a screen.
            get { return _deploymentViewModel; }
        }

        /// <summary>
        /// Gets the help path.
        /// </summary>
        /// <returns></returns>
        private string GetHelpPath()
        {
            return HelpUtility.GetLocalizedHelpFilePath(@"Help\AdminConsole.chm");
        }
    }
}
