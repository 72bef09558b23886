/*
 * Edits a SendMessageQueueAction through bindable properties. Each getter reads straight from the
 * wrapped action. Each setter passes the old value, the new value and a lambda to
 * UndoRedoOperation.SubmitAndExecute, and that lambda writes the action field and raises the
 * property-change notification. The message body is edited by a separate DataTargetSourceViewModel
 * built over the action's Body. The encoding choices come from a lazily built dictionary, and the
 * selected encoding is looked up in it by key.
 */
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;


namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    internal class SendMessageQueueActionViewModel : ActionViewModelBase
    {
        #region fields
        private SendMessageQueueAction _sendMessageQueueAction;
        private Dictionary<ActionTextEncoding, string> _encodingList;
        #endregion

        #region constructors
        public SendMessageQueueActionViewModel(SendMessageQueueAction integrationAction, Integrations.IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _sendMessageQueueAction = integrationAction;
            // Built after the base constructor has run, because it needs the inherited
            // _variableListProvider; it receives the action's Body.
            DataTargetSourceViewModel = new DataTargetSourceViewModel(_sendMessageQueueAction.Body, _variableListProvider, true, false);
        }
        #endregion

        #region public properties
        public PropertyChangedBase DataTargetSourceViewModel { get; private set; }

        public string Queue
        {
            get
            {
                return _sendMessageQueueAction.Queue;
            }
            set
            {
                // The lambda both stores the value and notifies, so whatever value
                // SubmitAndExecute applies reaches the model and the bound view together; the
                // setters below follow the same shape.
                UndoRedoOperation.SubmitAndExecute(Queue, value, settingValue =>
                {
                    _sendMessageQueueAction.Queue = settingValue;
                    NotifyOfPropertyChange(() => Queue);
                }, true);
            }
        }

        public string Label
        {
            get
            {
                return _sendMessageQueueAction.Label;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(Label, value, settingValue =>
                {
                    _sendMessageQueueAction.Label = settingValue;
                    NotifyOfPropertyChange(() => Label);
                }, true);
            }
        }

        public bool SendTransactionalMessages
        {
            get
            {
                return _sendMessageQueueAction.Transactional;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SendTransactionalMessages, value, settingValue =>
                {
                    _sendMessageQueueAction.Transactional = settingValue;
                    NotifyOfPropertyChange(() => SendTransactionalMessages);
                }, true);
            }
        }

        public bool EnableRecoverable
        {
            get
            {
                return _sendMessageQueueAction.Recoverable;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(EnableRecoverable, value, settingValue =>
                {
                    _sendMessageQueueAction.Recoverable = settingValue;
                    NotifyOfPropertyChange(() => EnableRecoverable);
                }, true);
            }
        }

        public bool ValidateDelivery
        {
            get
            {
                return _sendMessageQueueAction.DeliveryCheck;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(ValidateDelivery, value, settingValue =>
                {
                    _sendMessageQueueAction.DeliveryCheck = settingValue;
                    NotifyOfPropertyChange(() => ValidateDelivery);
                }, true);
            }
        }

        public int DeliveryCheckTimeout
        {
            get
            {
                // The action stores milliseconds while the view works in whole seconds, and
                // integer division truncates, so a stored 2500 shows as 2.
                return _sendMessageQueueAction.DeliveryCheckTimeoutMilliseconds / 1000;
            }
            set
            {
                // Old and new values are both converted to milliseconds before submission, so the
                // lambda writes milliseconds: entering 5 stores 5000. If 2500 is stored, the old
                // value submitted here is 2000.
                UndoRedoOperation.SubmitAndExecute(DeliveryCheckTimeout * 1000, value * 1000, settingValue =>
                {
                    _sendMessageQueueAction.DeliveryCheckTimeoutMilliseconds = settingValue;
                    NotifyOfPropertyChange(() => DeliveryCheckTimeout);
                }, true);
            }
        }

        public QueueMessageFormat SelectedQueueMessageFormat
        {
            get
            {
                return _sendMessageQueueAction.QueueMessageFormat;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SelectedQueueMessageFormat, value, settingValue =>
                {
                    _sendMessageQueueAction.QueueMessageFormat = settingValue;
                    NotifyOfPropertyChange(() => SelectedQueueMessageFormat);
                }, true);
            }
        }

        public Dictionary<ActionTextEncoding, string> EncodingList
        {
            get
            {
                // Filled on first read and then reused for the life of this view model.
                if (_encodingList == null)
                {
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
                    // Dictionary keys are unique, so Single throws here only when the stored
                    // encoding is absent from the list.
                    return EncodingList.Single(p => p.Key == _sendMessageQueueAction.QueueMessageEncoding);
                }
                catch
                {
                    // For a stored encoding missing from the list, the action is reset to
                    // UnicodeUTF8 directly, without going through UndoRedoOperation or raising a
                    // notification, and that entry is returned.
                    _sendMessageQueueAction.QueueMessageEncoding = ActionTextEncoding.UnicodeUTF8;
                    return EncodingList.Single(p => p.Key == _sendMessageQueueAction.QueueMessageEncoding);
                }
            }
            set
            {
                // The whole key/value pair is submitted as the old and new value, but only its Key
                // is written into the action.
                UndoRedoOperation.SubmitAndExecute(SelectedEncoding, value, settingValue =>
                {
                    _sendMessageQueueAction.QueueMessageEncoding = settingValue.Key;
                    NotifyOfPropertyChange(() => SelectedEncoding);
                }, true);
            }
        }
        #endregion

        #region public members
        public override string HelpIndex
        {
            get
            {
                return "Action_SendToMessageQueue.htm";
}
        }
        #endregion
    }
}
