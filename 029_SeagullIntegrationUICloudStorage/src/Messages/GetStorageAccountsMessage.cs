/*
 * Defines an empty message type that carries no data.
 */
namespace Seagull.IntegrationUI.CloudStorage.Messages
{
    public class GetStorageAccountsMessage
    {
        public GetStorageAccountsMessage()
        {
        }
    }
}
