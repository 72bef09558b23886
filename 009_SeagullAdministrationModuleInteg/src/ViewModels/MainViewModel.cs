namespace Seagull.Administration.Module.IntegrationService.ViewModels
{
    using System;
    using System.Collections.Generic;
    using Ninject;
    using Caliburn.Micro;
    using Seagull.Administration.Interfaces;
    using Seagull.Framework.Logging;
    using Seagull.Framework.Extensions;
    using Seagull.Framework.Services;
    using Seagull.Framework.Utility;
    using Seagull.IntegrationUI.Management.Models;
    using Seagull.IntegrationUI.Management.ViewModels;
    using Seagull.Security.SecurityCenter;

    /// <summary>
    /// Main management View model for Integration Service Administration module.
    /// </summary>
    public class MainViewModel : AdministrationModuleScreen<MainViewModel>
    {
        /// <summary>
        /// The _log
        /// </summary>
        private static Log _log = new Log();

        /// <summary>
        /// The _integration dashboard view model
        /// </summary>
        private readonly MainIntegrationDashboardViewModel _integrationDashboardViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainViewModel" /> class.
        /// </summary>
        [Inject]
        public MainViewModel()
        {
            // Dashboard child view model; this screen conducts it and exposes it as
            // MainPageConductorViewModel.
            _integrationDashboardViewModel = IoC.Get<MainIntegrationDashboardViewModel>();

            InitializationInProgress = true; // Begin "Setting Properties"
            DisplayName = Properties.Resources.ModuleTitle_Integrations;
            Category = AdministrationModuleCategories.IntegrationServiceCategory;
            Editions = Security.Licensing.BarTenderEditions.Automation.OrAbove();
            // The root page of the category. The other pages use the "Integrations\..." prefix and
            // set IsRoot to false.
            PageId = "Integrations";
            SortKey = "000";
            HelpPath = this.GetHelpPath();
            HelpKeyword = @"Int_IntegrationDashboard.html";
            IsRoot = true;

            // Ties the dashboard's activation, deactivation and closing to this screen.
            _integrationDashboardViewModel.ConductWith(this);

            // Only one connection, to the local machine. The instance name and port come from
            // settings keys, with "Service" and ServiceConstants.DefaultServicePort passed as
            // defaults.
            var integrationServiceConnectionInfoList = new List<IntegrationServiceConnectionInfo>
            {
                new IntegrationServiceConnectionInfo
                {
                    Address = Environment.MachineName,
                    ServiceInstanceName = "ServiceSettings.DefaultInstanceName".Get<string>("Service"),
                    ServicePort = "ServiceSettings.DefaultPort".Get(ServiceConstants.DefaultServicePort)
                }
            };

            _integrationDashboardViewModel.InitializeForAdminConsole(integrationServiceConnectionInfoList);
            
            InitializationInProgress = false; // End "Setting Properties"
        }

        /// <summary>
        /// Gets the main page conductor view model.
        /// </summary>
        /// <value>
        /// The main page conductor view model.
        /// </value>
        public IScreen MainPageConductorViewModel
        {
            get { return _integrationDashboardViewModel; }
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
