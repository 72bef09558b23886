/*
 * An empty message type: it carries no data, so it signals by its type alone.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
   public class IntegrationServiceStatusChangedMessage
   {
   }
}
