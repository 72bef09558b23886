/*
 * Carries the name of a clicked help list item as a message.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    public class HelpListItemClickedMessage
    {
        public HelpListItemClickedMessage(string itemName)
        {
            this.ItemName = itemName;
        }

        public string ItemName { get; set; }
    }
}
