/*
 * Message class with no data, so only its type carries meaning.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    public class ApplicationStartupMessage
    {
        public ApplicationStartupMessage()
        {
        }
    }
}
