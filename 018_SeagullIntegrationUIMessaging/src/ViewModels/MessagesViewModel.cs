namespace Seagull.IntegrationUI.Messaging.ViewModels
{
    /// <summary>
    /// The messages of the integrations as they arrive from the message watcher.
    /// </summary>
    public class MessagesViewModel : MessageListViewModel
    {
        public MessagesViewModel(MessageWatcher messageWatcher)
            : base(messageWatcher)
        {
            DisplayName = "Messages";
            messageWatcher.MessageReceived += AddMessage;
        }

        protected override void OnDeactivate(bool close)
        {
            if (close)
            {
                MessageWatcher.MessageReceived -= AddMessage;
            }
            base.OnDeactivate(close);
        }
    }
}
