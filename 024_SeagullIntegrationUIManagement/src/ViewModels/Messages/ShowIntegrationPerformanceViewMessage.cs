/*
 * A message object that carries the integration whose performance view should be shown. The
 * constructor stores it in a settable property.
 */
using Seagull.IntegrationUI.Management.Models;

namespace Seagull.IntegrationUI.Management.ViewModels.Messages
{
    public class ShowIntegrationPerformanceViewMessage
    {
        #region Constructors

        public ShowIntegrationPerformanceViewMessage(Integration integration)
        {
            Integration = integration;
        }

        #endregion

        #region Public Properties

        public Integration Integration { get; set; }

        #endregion        
    }
}
