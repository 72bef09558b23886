namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    /// <summary>
    /// This message causes the MainWindowViewModel to show panel
    /// </summary>
    public class ShowPanelMessage
    {
        /// <summary>
        /// Names the panel to show. The value is fixed when the message is constructed.
        /// </summary>
        public enum PanelView
        {
            Properties,
            Test
        }

        public ShowPanelMessage(ShowPanelMessage.PanelView panel)
        {
            Panel = panel;
        }

        public PanelView Panel { get; private set; }
    }
}
