/*
 * Edits the settings of a message-queue integration. Each property reads straight from the wrapped
 * integration and writes through the undo service, so every change can be undone. The constructor
 * sets the tab title and registers two option pages, one for the queue and one for event data. The
 * encoding is shown as a pair of enum value and display text taken from a lazily built list. A
 * stored encoding that is missing from that list is reset to the enum default when read.
 */
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.MessageQueueIntegration;
using System;
using System.Collections.Generic;
using System.Linq;

using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    class MessageQueueIntegrationViewModel : IntegrationViewModelBase
    {
        #region Constructors

        public MessageQueueIntegrationViewModel(MessageQueueIntegration integration)
            : base(integration)
        {
            // The same integration goes to the base class; this typed reference gives access to
            // the queue-specific properties.
            _messageQueueIntegration = integration;
            // The title comes from a resource format string filled with the integration's name.
            TypeName = string.Format(Resources.IntegrationTitleName, integration.Name);
            this.AddOptionsPage(Resources.MessageQueueIntegration_OptionsPageName_Queue, typeof(QueueOptionsView));
            this.AddOptionsPage(Resources.Integration_OptionsViewName_Data, typeof(IntegrationEventDataView));
        }

        #endregion Constructors

        #region Properties
        public string Queue
        {
            get { return _messageQueueIntegration.Queue; }
            set
            {
                // The current value is captured as the undo value. The lambda runs for the change
                // itself and for each undo or redo, and it raises the notification, so the view
                // also updates when a change is undone. CreateIfNotExist, Transactional and
                // SelectedQueueMessageFormat follow the same pattern.
                UndoRedoOperation.SubmitAndExecute(
                    this.Queue,
                    value, settingValue =>
                    {
                        _messageQueueIntegration.Queue = settingValue;
                        this.NotifyOfPropertyChange(() => Queue);
                    },
                    true,
                    false);
            }
        }

        public bool CreateIfNotExist
        {
            get { return _messageQueueIntegration.CreateIfNotExist; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    this.CreateIfNotExist,
                    value, settingValue =>
                    {
                        _messageQueueIntegration.CreateIfNotExist = settingValue;
                        this.NotifyOfPropertyChange(() => CreateIfNotExist);
                    },
                    true,
                    false);
            }
        }

        public bool Transactional
        {
            get { return _messageQueueIntegration.Transactional; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    this.Transactional,
                    value, settingValue =>
                    {
                        _messageQueueIntegration.Transactional = settingValue;
                        this.NotifyOfPropertyChange(() => Transactional);
                    },
                    true,
                    false);
            }
        }

        public QueueMessageFormat SelectedQueueMessageFormat
        {
            get { return _messageQueueIntegration.QueueMessageFormat; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    this.SelectedQueueMessageFormat,
                    value, settingValue =>
                    {
                        _messageQueueIntegration.QueueMessageFormat = settingValue;
                        this.NotifyOfPropertyChange(() => SelectedQueueMessageFormat);
                    },
                    true,
                    false);
            }
        }

        private Dictionary<ActionTextEncoding, string> _encodingList;
        public Dictionary<ActionTextEncoding, string> EncodingList
        {
            get
            {
                if (_encodingList == null)
                {
                    // Built once per instance and reused for every lookup below.
                    _encodingList = ActionTextEncodingHelper.GetEncodingList(false);
                }

                return _encodingList;
            }
        }

        public KeyValuePair<ActionTextEncoding, string> SelectedEncoding
        {
            get
            {
                try
                {
                    // Single throws when no entry has the stored key, or when more than one does.
                    return this.EncodingList.Single(p => p.Key == _messageQueueIntegration.QueueMessageEncoding);
                }
                catch
                {
                    // The fallback writes the default encoding into the model from within the
                    // getter, without the undo service. The second lookup throws if the default
                    // value is not in the list either.
                    _messageQueueIntegration.QueueMessageEncoding = default(ActionTextEncoding);
                    return this.EncodingList.Single(p => p.Key == _messageQueueIntegration.QueueMessageEncoding);
                }
            }
            set
            {
                // Old and new values are whole pairs, but only the key is stored on the
                // integration; the display text always comes from EncodingList.
                UndoRedoOperation.SubmitAndExecute(
                    this.SelectedEncoding,
                    value, settingValue =>
                    {
                        _messageQueueIntegration.QueueMessageEncoding = settingValue.Key;
                        this.NotifyOfPropertyChange(() => SelectedEncoding);
                    },
                    true,
                    false);
            }
        }

        #endregion Properties

        #region Fields

        private MessageQueueIntegration _messageQueueIntegration;

        #endregion Fields
    }
}
