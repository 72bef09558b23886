/*
 * Binds the editor for a send-to-message-queue action. Every editable property reads straight from
 * the wrapped model action and writes through the undo/redo operation inherited from
 * ActionViewModelBase, so each change is recorded together with the value it replaces. The setter
 * lambdas both update the model and raise change notification, so the view refreshes whenever a
 * value is applied. The message body is edited by a separate child view model. The encoding
 * selection maps the model's enum to a display list that is built on first use.
 */
using System.Collections.Generic;
using System.Linq;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using BarTender.Services.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    class SendMessageQueueActionViewModel : ActionViewModelBase
    {
        #region Private Variables

        /// <summary>
        /// The model action this view model edits. The same instance goes to the base class, and
        /// every property here reads and writes it directly rather than keeping its own copy of a
        /// value.
        /// </summary>
        private global::BarTender.Services.Integrations.Actions.SendMessageQueueAction _sendMessageQueueAction;

        #endregion

        #region Constructor

        public SendMessageQueueActionViewModel(
                        global::BarTender.Services.Integrations.Actions.SendMessageQueueAction integrationAction,
                        ActionGroupViewModel parentActionGroupViewModel,
                        Integrations.IntegrationViewModelBase integrationViewModel,
                        OptionsPageContainerBase optionsPageContainer)
                : base (integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            this._sendMessageQueueAction = integrationAction;

            // The body editor is built from the model's Body together with the variable list
            // provider inherited from the base class, and is exposed as DataTargetSourceViewModel
            // for the view to bind.
            this.DataTargetSourceViewModel = new DataTargetSourceViewModel(_sendMessageQueueAction.Body, _variableListProvider, false, false);
        }
        #endregion

        #region Properties

        public Caliburn.Micro.PropertyChangedBase DataTargetSourceViewModel { get; private set; }

        public string Queue
        {
            get { return _sendMessageQueueAction.Queue; }
            set
            {
                // The current value is read first and handed over with the new one. The lambda
                // receives whichever value is applied, writes it to the model and notifies the
                // view, and every property below follows the same pattern.
                this.UndoRedoOperation.SubmitAndExecute<string>
                    (
                        this.Queue,
                        value,
                        (settingValue) =>
                        {
                            _sendMessageQueueAction.Queue = settingValue;
                            NotifyOfPropertyChange(() => Queue);
                        }
                    );
            }
        }

        public string Label
        {
            get { return _sendMessageQueueAction.Label; }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<string>
                    (
                        this.Label,
                        value,
                        (settingValue) =>
                        {
                            _sendMessageQueueAction.Label = settingValue;
                            NotifyOfPropertyChange(() => Label);
                        }
                    );
            }
        }

        public bool SendTransactionalMessages
        {
            get { return _sendMessageQueueAction.Transactional; }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<bool>
                    (
                        this.SendTransactionalMessages,
                        value,
                        (settingValue) =>
                        {
                            _sendMessageQueueAction.Transactional = settingValue;
                            NotifyOfPropertyChange(() => SendTransactionalMessages);
                        }
                    );
            }
        }

        public bool EnableRecoverable
        {
            get { return _sendMessageQueueAction.Recoverable; }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<bool>
                    (
                        this.EnableRecoverable,
                        value,
                        (settingValue) =>
                        {
                            _sendMessageQueueAction.Recoverable = settingValue;
                            NotifyOfPropertyChange(() => EnableRecoverable);
                        }
                    );
            }
        }

        public bool ValidateDelivery
        {
            get { return _sendMessageQueueAction.DeliveryCheck; }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<bool>
                    (
                        this.ValidateDelivery,
                        value,
                        (settingValue) =>
                        {
                            _sendMessageQueueAction.DeliveryCheck = settingValue;
                            NotifyOfPropertyChange(() => ValidateDelivery); ;
                        }
                    );
            }
        }

        /// <summary>
        /// Shown in whole seconds while the model stores milliseconds. The getter uses integer
        /// division, so 2500 ms shows as 2, and the setter multiplies, so entering 5 stores 5000.
        /// </summary>
        public int DeliveryCheckTimeout
        {
            get { return _sendMessageQueueAction.DeliveryCheckTimeoutMilliseconds / 1000; }
            set
            {
                // Both the earlier and the new value are converted to milliseconds before
                // submission, so the lambda writes the model's unit directly and notifies under
                // the seconds-based property name.
                this.UndoRedoOperation.SubmitAndExecute<int>
                    (
                        (this.DeliveryCheckTimeout * 1000),
                        value * 1000,
                        (settingValue) =>
                        {
                            _sendMessageQueueAction.DeliveryCheckTimeoutMilliseconds = settingValue;
                            NotifyOfPropertyChange(() => DeliveryCheckTimeout);                            
                        }
                    );
            }
        }

        public global::BarTender.Services.Integrations.Actions.QueueMessageFormat SelectedQueueMessageFormat
        {
            get { return _sendMessageQueueAction.QueueMessageFormat; }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<global::BarTender.Services.Integrations.Actions.QueueMessageFormat>
                    (
                        this.SelectedQueueMessageFormat,
                        value,
                        (settingValue) =>
                        {
                            _sendMessageQueueAction.QueueMessageFormat = settingValue;
                            NotifyOfPropertyChange(() => SelectedQueueMessageFormat);
                        }
                    );
            }
        }

        private Dictionary<ActionTextEncoding, string> _encodingList = null;

        public Dictionary<ActionTextEncoding, string> EncodingList
        {
            get
            {
                // Built on first read and reused afterwards, so every binding and every
                // SelectedEncoding lookup share one dictionary instance.
                if (_encodingList == null)
                {
                    _encodingList = Main.Utilities.ActionTextEncodingHelper.GetEncodingList(false);
                }
                return _encodingList;
            }
        }

        /// <summary>
        /// Maps the model's encoding enum to the matching entry of EncodingList, so the view can
        /// select a key/value pair.
        /// </summary>
        public KeyValuePair<ActionTextEncoding, string> SelectedEncoding
        {
            get
            {
                try
                {
                    // Single throws when no entry, or more than one, has the model's encoding key.
                    // The catch then writes UTF8 to the model directly, outside the undo/redo
                    // history, and looks it up again.
                    return EncodingList.Single(p => p.Key == _sendMessageQueueAction.QueueMessageEncoding);
                }
                catch
                {
                    // if anything goes wrong, default to UTF-8
                    _sendMessageQueueAction.QueueMessageEncoding = ActionTextEncoding.UTF8;
                    return EncodingList.Single(p => p.Key == _sendMessageQueueAction.QueueMessageEncoding);
                }
            }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<KeyValuePair<ActionTextEncoding, string>>
                (
                    this.SelectedEncoding,
                    value,
                    (settingValue) =>
                    {
                        // Only the pair's key is stored in the model. The display string is looked
                        // up again from EncodingList on the next read.
                        _sendMessageQueueAction.QueueMessageEncoding = settingValue.Key;
                        NotifyOfPropertyChange(() => SelectedEncoding);
                    }
                );
            }
        }

        /// <summary>
        /// Name of the help topic page shown for this action.
        /// </summary>
        public override string HelpIndex
        {
            get { return "Action_SendToMessageQueue.htm"; }
        }

        #endregion
    }
}
