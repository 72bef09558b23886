namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.CloudAccountSetupDialog
{
    /// <summary>
    /// A message a dialog shows: a title, the message and an optional second paragraph.
    /// </summary>
    public class DialogMessageModel
    {
        public string Title { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the second paragraph; hidden when empty.
        /// </summary>
        public string MessageParagraph2 { get; set; }
    }
}
