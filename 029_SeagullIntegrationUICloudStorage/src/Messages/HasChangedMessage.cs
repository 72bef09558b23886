/*
 * An empty class with no members, so an instance carries nothing but its type.
 */
namespace Seagull.IntegrationUI.CloudStorage.Messages
{
    public class HasChangedMessage
    {
    }
}
