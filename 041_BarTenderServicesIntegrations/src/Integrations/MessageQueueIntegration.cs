using System;
using System.ComponentModel;
using System.IO;
using System.Messaging;
using System.Threading;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.Globalization;

namespace BarTender.Services.Integrations.Integrations
{
    /// <summary>
    /// Defines a Message Queue Service Broker integration.
    /// </summary>
    [Serializable, XmlRoot("MessageQueueIntegration")]
    public class MessageQueueIntegration : Integration
    {

        #region Attributes

        /// <summary>
        /// Gets or sets the queue.
        /// </summary>
        /// <value>The queue.</value>
        [XmlAttribute, DefaultValue("")]
        public string Queue { get; set; }

        /// <summary>
        /// Gets or sets the message body format.
        /// </summary>
        /// <value><c>true</c> if [message body encoding unicode]; otherwise, <c>false</c>.</value>
        [XmlAttribute, DefaultValue(QueueMessageFormat.XML)]
        public QueueMessageFormat QueueMessageFormat { get; set; }

        /// <summary>
        /// Gets or sets message text encoding.
        /// </summary>
        /// <value>The queue data text encoding.</value>
        [XmlAttribute, DefaultValue(ActionTextEncoding.UnicodeUTF8)]
        public ActionTextEncoding QueueMessageEncoding { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MessageQueueIntegration"/> is transactional.
        /// By default, messages read off a queue are not processed in a transaction. Processing dozens or more messages
        /// off a queue within a transactions (when TransactionScope is supported) can have a significant performance penalty.
        /// To maximize performace, none of the standard actions will operate (except those that support TransactionScope) on
        /// messages off a queue within a transaction.
        /// </summary>
        /// <value>A value indicating whether this <see cref="MessageQueueIntegration"/> is transactional.</value>
        [XmlAttribute, DefaultValue(false)]
        public bool Transactional { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [create queue if not exist].
        /// </summary>
        /// <value><c>true</c> if [create queue if not exist]; otherwise, <c>false</c>.</value>
        [XmlAttribute, DefaultValue(false)]
        public bool CreateIfNotExist { get; set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageQueueIntegration"/> class.
        /// </summary>
        public MessageQueueIntegration()
        {
            // The defaults in the initializer must match the DefaultValue attributes so a save and
            // reload returns the same values.
            InitializeProperties_MessageQueueIntegration();
        }

        /// <summary>
        /// Initializes the properties of the <see cref="MessageQueueIntegration"/> class.
        /// </summary>
        public void InitializeProperties_MessageQueueIntegration()
        {
            // An empty Queue means no queue has been named yet; it is left out of the XML.
            Queue = "";
            QueueMessageFormat = QueueMessageFormat.XML;
            QueueMessageEncoding = ActionTextEncoding.UnicodeUTF8;
            Transactional = false;
            CreateIfNotExist = false;

            // Name is set before TypeName because TypeName is derived from it.
            Name = Resources.DefaultValue_MessageQueueIntegration_Name;
            TypeName = MakeIntegrationTypeName(Name);
        }

        #region Run

        [NonSerialized]
        private MessageQueue _queue;

        /// <summary>
        /// The transaction of the current event's message, on a transactional queue.
        /// </summary>
        [NonSerialized]
        private MessageQueueTransaction _transaction;

        /// <summary>
        /// Opens the queue while the integration runs, creating it first when asked and it is not there.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            string path = context.Resolve(Queue);
            if (CreateIfNotExist && !MessageQueue.Exists(path))
            {
                MessageQueue.Create(path, Transactional).Dispose();
            }

            using (_queue = new MessageQueue(path))
            {
                base.OnRun(context, token);
            }
        }

        /// <summary>
        /// Receives the next message: its body (XML in UTF-8, text in the message encoding) is the event
        /// data. On a transactional queue it is received in a transaction that the event ends.
        /// </summary>
        protected override bool WaitForEvent(ActionContext context, int eventCount, CancellationToken token)
        {
            while (true)
            {
                token.ThrowIfCancellationRequested();
                _transaction = Transactional ? new MessageQueueTransaction() : null;
                try
                {
                    Message message;
                    if (_transaction != null)
                    {
                        _transaction.Begin();
                        message = _queue.Receive(TimeSpan.FromSeconds(1), _transaction);
                    }
                    else
                    {
                        message = _queue.Receive(TimeSpan.FromSeconds(1));
                    }

                    message.BodyStream.Position = 0;
                    using (message)
                    using (var reader = new StreamReader(message.BodyStream, QueueMessageFormat == QueueMessageFormat.XML ? System.Text.Encoding.UTF8 : QueueMessageEncoding.ToSystemTextEncoding()))
                    {
                        context.Variables[VariableNames.EventData] = reader.ReadToEnd();
                    }
                    return true;
                }
                catch (MessageQueueException ex) when (ex.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout)
                {
                    if (_transaction != null)
                    {
                        _transaction.Abort();
                    }
                }
            }
        }

        /// <summary>
        /// Commits the transaction of the event's message when the actions succeeded; otherwise the
        /// message goes back to the queue.
        /// </summary>
        protected override void OnEventProcessed(ActionContext context, bool succeeded, CancellationToken token)
        {
            if (_transaction != null)
            {
                if (!succeeded)
                {
                    _transaction.Abort();
                }
                else
                {
                    _transaction.Commit();
                }
                _transaction = null;
            }
        }

        #endregion
    }
}
