using Caliburn.Micro;
using ManagementUtility = Seagull.IntegrationUI.Management.Utilities.Utility;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// The deploy page of the shell. Integrations are deployed and scheduled on the integrations page
    /// of the administration console, which the shell opens when <see cref="DeployOnSchedule"/> agrees.
    /// </summary>
    public class DeployPageViewModel : Screen, ITabPageViewModel
    {
        public DeployPageViewModel()
        {
            DisplayName = Properties.Resources.DeployPageTitle;
        }

        /// <summary>
        /// True when the user may administer integrations, so the shell opens the administration
        /// console; otherwise the user is told so and nothing is opened.
        /// </summary>
        public bool DeployOnSchedule()
        {
            return ManagementUtility.HasPermissionToAdministerIntegrations();
        }
    }
}
