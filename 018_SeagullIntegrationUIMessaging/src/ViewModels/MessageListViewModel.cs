using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Messaging.ViewModels
{
    /// <summary>
    /// A list of integration messages limited by filter keys. A message is shown when it ignores
    /// filtering, or when it comes from the service instance of the instance key (if set) and
    /// belongs to the integration file of the file key or to the integration of the integration
    /// key (if either is set). Messages are listed newest first.
    /// </summary>
    public abstract class MessageListViewModel : Screen
    {
        protected const int MaxMessages = 1000;

        private readonly List<IntegrationMessage> _allMessages = new List<IntegrationMessage>();
        private Guid _integrationFileFilterKey;
        private Guid _integrationFilterKey;
        private string _serviceInstanceNameFilterKey;
        private List<HistoryFilterItem> _historyFilterItems;

        protected MessageListViewModel(MessageWatcher messageWatcher)
        {
            MessageWatcher = messageWatcher;
            Messages = new BindableCollection<IntegrationMessage>();
        }

        public MessageWatcher MessageWatcher { get; private set; }

        /// <summary>
        /// The messages shown.
        /// </summary>
        public BindableCollection<IntegrationMessage> Messages { get; private set; }

        public Guid IntegrationFileFilterKey
        {
            get { return _integrationFileFilterKey; }
            set
            {
                _integrationFileFilterKey = value;
                RefreshFilter();
            }
        }

        public Guid IntegrationFilterKey
        {
            get { return _integrationFilterKey; }
            set
            {
                _integrationFilterKey = value;
                RefreshFilter();
            }
        }

        public string ServiceInstanceNameFilterKey
        {
            get { return _serviceInstanceNameFilterKey; }
            set
            {
                _serviceInstanceNameFilterKey = value;
                RefreshFilter();
            }
        }

        /// <summary>
        /// The integrations the user can limit the messages to.
        /// </summary>
        public virtual List<HistoryFilterItem> HistoryFilterItems
        {
            get { return _historyFilterItems; }
            set
            {
                _historyFilterItems = value;
                NotifyOfPropertyChange(() => HistoryFilterItems);
                NotifyOfPropertyChange(() => HasHistoryFilterItems);
                NotifyOfPropertyChange(() => HasNoHistoryFilterItems);
            }
        }

        public bool HasHistoryFilterItems
        {
            get { return _historyFilterItems != null && _historyFilterItems.Count > 0; }
        }

        public bool HasNoHistoryFilterItems
        {
            get { return !HasHistoryFilterItems; }
        }

        public bool IsShown(IntegrationMessage message)
        {
            if (message.IgnoreFiltering)
            {
                return true;
            }

            if (!string.IsNullOrEmpty(ServiceInstanceNameFilterKey)
                && !string.Equals(message.ServiceInstanceName, ServiceInstanceNameFilterKey, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            if (IntegrationFileFilterKey == Guid.Empty && IntegrationFilterKey == Guid.Empty)
            {
                return true;
            }

            return (IntegrationFileFilterKey != Guid.Empty && message.IntegrationFileGUID == IntegrationFileFilterKey)
                || (IntegrationFilterKey != Guid.Empty && message.IntegrationGUID == IntegrationFilterKey);
        }

        /// <summary>
        /// Replaces the messages the list chooses from (newest first).
        /// </summary>
        protected void SetMessages(IEnumerable<IntegrationMessage> messages)
        {
            lock (_allMessages)
            {
                _allMessages.Clear();
                _allMessages.AddRange(messages.Take(MaxMessages));
            }
            RefreshFilter();
        }

        /// <summary>
        /// Adds a new message in front; the oldest goes when the list is full.
        /// </summary>
        protected void AddMessage(IntegrationMessage message)
        {
            lock (_allMessages)
            {
                _allMessages.Insert(0, message);
                if (_allMessages.Count > MaxMessages)
                {
                    var oldest = _allMessages[MaxMessages];
                    _allMessages.RemoveAt(MaxMessages);
                    Messages.Remove(oldest);
                }
            }

            if (IsShown(message))
            {
                Messages.Insert(0, message);
            }
        }

        private void RefreshFilter()
        {
            List<IntegrationMessage> shown;
            lock (_allMessages)
            {
                shown = _allMessages.Where(IsShown).ToList();
            }

            Messages.Clear();
            Messages.AddRange(shown);
        }
    }
}
