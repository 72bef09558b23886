/*
 * Edits a message queue integration through bindable properties. Each setter sends the old and new
 * values to the shared undo service with a lambda that writes the model and raises the change
 * notice. Undo and redo can then replay the same lambda with either value. The constructor sets
 * the title and registers the queue and data option pages. The encoding list is built lazily and
 * used to map the stored encoding to a key/value pair for the view.
 */
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    /// <summary>
    /// View model the MessageQueueIntegration
    /// </summary>
    internal class MessageQueueIntegrationViewModel : IntegrationViewModelBase
    {
        /// <summary>
        /// This is the same object passed to the base constructor, kept here with its concrete type
        /// so the queue-specific properties can be read and written.
        /// </summary>
        private MessageQueueIntegration _messageQueueIntegration;
        /// <summary>
        /// Stays null until EncodingList is first read, then is reused for the life of the view
        /// model.
        /// </summary>
        private Dictionary<ActionTextEncoding, string> _encodingList;


        public MessageQueueIntegrationViewModel(MessageQueueIntegration integration)
            : base(integration)
        {
            _messageQueueIntegration = integration;


            // The integration's name is put into the resource format string, so the title follows
            // the name the integration had at construction.
            TypeName = string.Format(Resources.IntegrationTitleName, integration.Name);

            AddOptionsPage(Resources.MessageQueueIntegration_OptionsPageName_Queue, typeof(Views.Integrations.MessageQueueIntegration.QueueOptionsView));
            AddOptionsPage(Resources.Integration_OptionsViewName_Data, typeof(Views.Integrations.IntegrationEventDataView));
        }

        /// <summary>
        /// Gets or sets the Queue 
        /// </summary>
        public string Queue
        {
            get { return _messageQueueIntegration.Queue; }
            // The getter supplies the old value for the undo record. Undo calls the lambda with
            // that old value, which writes it back to the model and notifies the view, just as the
            // first change did.
            set { UndoRedoOperation.SubmitAndExecute(
                    Queue, value, 
                    settingValue =>
                        {
                            _messageQueueIntegration.Queue = settingValue;
                            NotifyOfPropertyChange(() => Queue);
                        }); }
        }

        /// <summary>
        /// Gets or sets the CreateIfNotExist 
        /// </summary>
        public bool CreateIfNotExist
        {
            get { return _messageQueueIntegration.CreateIfNotExist; }
            set
            {
                // This follows the same undo pattern as Queue; only the model field changes.
                UndoRedoOperation.SubmitAndExecute(
                    CreateIfNotExist, value,
                    settingValue =>
                        {
                            _messageQueueIntegration.CreateIfNotExist = settingValue;
                            NotifyOfPropertyChange(() => CreateIfNotExist);
                        });
            }
        }

        /// <summary>
        /// Gets or sets the message queue is transactional
        /// </summary>
        public bool Transactional
        {
            get { return _messageQueueIntegration.Transactional; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    Transactional, value,
                    settingValue =>
                        {
                            _messageQueueIntegration.Transactional = settingValue;
                            NotifyOfPropertyChange(() => Transactional);
                        });
            }
        }

        /// <summary>
        /// Gets or sets the selected queue message format
        /// </summary>
        public QueueMessageFormat SelectedQueueMessageFormat
        {
            get { return _messageQueueIntegration.QueueMessageFormat; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    SelectedQueueMessageFormat, value,
                    settingValue =>
                    {
                        _messageQueueIntegration.QueueMessageFormat = settingValue;
                        NotifyOfPropertyChange(() => SelectedQueueMessageFormat);
                    });
            }
        }

        /// <summary>
        /// Gets list of encodings
        /// </summary>
        public Dictionary<ActionTextEncoding, string> EncodingList
        {
            get
            {
                if (_encodingList == null)
                {
                    // The list is requested once. Later reads return the same dictionary, so the
                    // view binds to a stable set of pairs.
                    _encodingList = ActionTextEncodingHelper.GetEncodingList(false);
                }

                return _encodingList;
            }
        }

        /// <summary>
        /// Gets or sets the encoding
        /// </summary>
        public KeyValuePair<ActionTextEncoding, string> SelectedEncoding
        {
            get
            {
                try
                {
                    // Single throws when no entry, or more than one entry, has the stored encoding
                    // as its key.
                    return EncodingList.Single(p => p.Key == _messageQueueIntegration.QueueMessageEncoding);
                }
                catch
                {
                    // On any failure the model is set to Binary directly, with no undo record, and
                    // the lookup runs again. For example, a stored encoding missing from the list
                    // reads back as the Binary pair and is saved as Binary.
                    _messageQueueIntegration.QueueMessageEncoding = ActionTextEncoding.Binary;
                    return EncodingList.Single(p => p.Key == _messageQueueIntegration.QueueMessageEncoding);
                }
            }
            set
            {
                // The undo record holds the whole pair, but the lambda saves only the key. The
                // display text comes from EncodingList again on the next read.
                UndoRedoOperation.SubmitAndExecute(
                    SelectedEncoding, value,
                    settingValue =>
                        {
                            _messageQueueIntegration.QueueMessageEncoding = settingValue.Key;
                            NotifyOfPropertyChange(() => SelectedEncoding);
                        });
            }
        }
    }
}
