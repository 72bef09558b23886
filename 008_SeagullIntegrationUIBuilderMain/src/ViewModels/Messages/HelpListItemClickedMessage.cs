/*
 * Carries the name of a clicked help list item to whatever handles the message.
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
