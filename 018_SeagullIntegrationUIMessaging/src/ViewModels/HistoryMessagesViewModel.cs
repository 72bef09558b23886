using System;
using System.Linq;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;

namespace Seagull.IntegrationUI.Messaging.ViewModels
{
    /// <summary>
    /// The stored messages of the watched services, read from the server's message log when the
    /// view is shown and when the server says they changed; limited to the chosen integration.
    /// </summary>
    public class HistoryMessagesViewModel : MessageListViewModel
    {
        private static Log _log = new Log();
        private HistoryFilterItem _selectedHistoryFilterItem;

        public HistoryMessagesViewModel(MessageWatcher messageWatcher)
            : base(messageWatcher)
        {
            DisplayName = "Message History";
            messageWatcher.MessagesRefreshed += LoadMessages;
        }

        /// <summary>
        /// The integration the messages are limited to; null for all.
        /// </summary>
        public HistoryFilterItem SelectedHistoryFilterItem
        {
            get { return _selectedHistoryFilterItem; }
            set
            {
                _selectedHistoryFilterItem = value;
                NotifyOfPropertyChange(() => SelectedHistoryFilterItem);
                IntegrationFilterKey = value == null ? Guid.Empty : value.IntegrationGUID;
            }
        }

        /// <summary>
        /// Chooses the integration of the GUID; none when the list does not hold it.
        /// </summary>
        public void SelectIntegration(Guid integrationGUID)
        {
            SelectedHistoryFilterItem = HistoryFilterItems == null ? null : HistoryFilterItems.FirstOrDefault(item => item.IntegrationGUID == integrationGUID);
        }

        /// <summary>
        /// Reads the message log again; a server that does not answer leaves the list empty.
        /// </summary>
        public void LoadMessages()
        {
            try
            {
                SetMessages(MessageWatcher.ReadMessageLog(MaxMessages));
            }
            catch (Exception ex)
            {
                _log.Error("Unable to read the message history of {0}. Details: {1}", MessageWatcher.MessageServer, ex.FlattenMessage());
                SetMessages(Enumerable.Empty<IntegrationMessage>());
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            LoadMessages();
        }

        protected override void OnDeactivate(bool close)
        {
            if (close)
            {
                MessageWatcher.MessagesRefreshed -= LoadMessages;
            }
            base.OnDeactivate(close);
        }
    }
}
