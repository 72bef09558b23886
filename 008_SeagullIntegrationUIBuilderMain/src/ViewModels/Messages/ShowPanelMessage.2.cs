/*
 * Message naming the panel to show, Properties or Test, set once at construction and read-only
 * afterwards.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    public class ShowPanelMessage
    {
        public ShowPanelMessage(ShowPanelMessage.PanelView panel)
        {
            Panel = panel;
        }

        public enum PanelView
        {
            Properties = 0,
            Test = 1
        }

        public PanelView Panel { get; private set; }
    }
}
