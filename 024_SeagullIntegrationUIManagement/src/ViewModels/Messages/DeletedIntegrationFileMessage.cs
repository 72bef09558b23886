/*
 * A message object that carries the view model of a deleted integration file. The constructor
 * stores it in a settable property.
 */
namespace Seagull.IntegrationUI.Management.ViewModels.Messages
{
    public class DeletedIntegrationFileMessage
    {
        #region Constructors

        public DeletedIntegrationFileMessage(IntegrationFileViewModel integrationFileViewModel)
        {
            IntegrationFileViewModel = integrationFileViewModel;
        }
        #endregion

        #region Public Properties
        public IntegrationFileViewModel IntegrationFileViewModel { get; set; }
        #endregion
    }
}
