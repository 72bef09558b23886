/*
 * Message naming the IntegrationFileViewModel that subscribers are asked to remove; it holds only
 * that reference.
 */
namespace Seagull.IntegrationUI.Management.ViewModels.Messages
{
    public class RemoveIntegrationFileMessage
    {
        public RemoveIntegrationFileMessage(IntegrationFileViewModel integrationFileViewModel)
        {
            IntegrationFileViewModel = integrationFileViewModel;
        }

        public IntegrationFileViewModel IntegrationFileViewModel { get; set; }
    }
}
