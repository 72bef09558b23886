using Seagull.IntegrationUI.Management.Models;

namespace Seagull.IntegrationUI.Management.ViewModels.Messages
{
    /// <summary>
    /// Asks the dashboard to show the page of an integration.
    /// </summary>
    public class SelectIntegrationMessage
    {
        public SelectIntegrationMessage(Integration integration)
        {
            Integration = integration;
        }

        public Integration Integration { get; set; }
    }
}
