using System;
using System.ComponentModel;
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
    }
}
