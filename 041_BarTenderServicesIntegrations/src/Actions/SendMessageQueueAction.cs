using Seagull.Framework;
using Seagull.Framework.Security;
using Seagull.Framework.Serialization;
using Seagull.Framework.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Messaging;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// An action that puts a message <see cref="MessageQueueIntegration.ServerAddress"/>. The message is
    /// defined by other properties in this action.
    /// </summary>
    [Serializable]
    [XmlRoot("SendMessageQueueAction")]
    public class SendMessageQueueAction : IntegrationAction
    {
        /// <summary>
        /// The method used to initialize the object's properties.
        /// It is used by the default constructor, but never called at all for the built-in
        /// types after they are deserialized. This approach improves deserialization performance.
        /// </summary>
        public void InitializeProperties_SendMessageQueueAction()
        {
            // Every default here matches the property's DefaultValue attribute. Unchanged
            // properties are therefore omitted from the XML and come back from this method on
            // read. Changing only one side loses values on a round trip.
            this.Queue = string.Empty;
            this.QueueMessageFormat = QueueMessageFormat.XML;
            this.QueueMessageEncoding = ActionTextEncoding.UnicodeUTF8;
            // Body is never null after construction. With an empty Value and a plain data system,
            // DataTarget writes only an empty Body element.
            this.Body = new DataTarget()
            {
                Value = String.Empty,
            };
            // Label is an element rather than an attribute. With DefaultValue(""), an empty label
            // is omitted.
            this.Label = string.Empty;
            this.Transactional = false;
            this.Recoverable = false;
            this.DeliveryCheck = false;
            // 2000 ms is two seconds. The property documentation applies it only when
            // DeliveryCheck is true.
            this.DeliveryCheckTimeoutMilliseconds = 2000;

            this.Name = Properties.Resources.DefaultValue_SendMessageQueueAction_Name;
            // TypeName is derived from Name, so Name is assigned first.
            this.TypeName = MakeActionTypeName(this.Name);
        }

        /// <summary>
        /// Constructor that allows us to initialize data
        /// </summary>
        public SendMessageQueueAction()
            : base()
        {
            // Runs after the IntegrationAction constructor, so these values replace base defaults.
            InitializeProperties_SendMessageQueueAction();
        }

        /// <summary>
        /// The name of the queue to receive the output message.
        /// If the local machine is specified as the host name of the destination queue, MSMQ
        /// always delivers the message to the administration queue specified in the sending
        /// application.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue("")]
        public string Queue
        {
            get;
            set;
        }

        /// <summary>
        /// Defines the body type of the input message. It can be either XML or a string. 
        /// If the body type is a string, the string is provided in the value for the
        /// <see cref="SendMessageQueueAction.Body"/>. When the body type is XML, the structure
        /// contains the fully normalized BarTender XML. This is a marked up version of the data
        /// with all fonts, etc. that is appropriate for the formatting of a PC client application.
        /// This XML is also capable of containing binary data. <see cref="QueueMessageFormat"/> string.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(QueueMessageFormat.XML)]
        public QueueMessageFormat QueueMessageFormat
        {
            get;
            set;
        }

        /// <summary>
        /// When <see cref="SendMessageQueueAction.QueueMessageFormat"/> is string, this is the 
        /// text encoding <see cref="ActionTextEncoding"/>. That is used when the string
        /// is placed in the message. Normally, the preferred encoding is UnicodeUTF8.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(ActionTextEncoding.UnicodeUTF8)]
        public ActionTextEncoding QueueMessageEncoding
        {
            get;
            set;
        }

        /// <summary>
        /// When <see cref="SendMessageQueueAction.QueueMessageFormat"/> is string, this is the body 
        /// string that contains the message.
        /// </summary>
        [XmlElement()]
        public DataTarget Body
        {
            // Body has no DefaultValue, so it is always written when not null.
            get;
            set;
        }

        /// <summary>
        /// A description of the message label.
        /// </summary>
        [XmlElement()]
        [DefaultValue("")]
        public string Label
        {
            get;
            set;
        }

        /// <summary>
        /// For MSMQ, indicates whether the message should be sent using a transactional queue. If it is,
        /// then the <see cref="Integration.TriggerEvent"/> and subsequent actions are part of the
        /// transaction.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        public bool Transactional
        {
            get;
            set;
        }

        /// <summary>
        /// Whether the message should be sent using a recoverable queue.
        /// </summary>
        [DefaultValue(false)]
        [XmlAttribute()]
        public bool Recoverable
        {
            get;
            set;
        }

        /// <summary>
        /// Whether the action should wait until the message is delivered before proceeding.
        /// </summary>
        [DefaultValue(false)]
        [XmlAttribute()]
        public bool DeliveryCheck
        {
            get;
            set;
        }

        /// <summary>
        /// The number of milliseconds to wait for delivery verification if <see cref="SendMessageQueueAction.DeliveryCheck"/>
        /// is <c>true</c>.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(2000)]
        public int DeliveryCheckTimeoutMilliseconds
        {
            get;
            set;
        }

        #region Run

        /// <summary>
        /// Sends the body to the queue (path and label with variable references replaced) as the message's
        /// body stream: XML in UTF-8, text in the message encoding; in a transaction of its own when the
        /// queue is transactional.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            System.Text.Encoding encoding = QueueMessageFormat == QueueMessageFormat.XML ? System.Text.Encoding.UTF8 : QueueMessageEncoding.ToSystemTextEncoding();
            using (var queue = new MessageQueue(context.Resolve(Queue)))
            using (var message = new Message { Label = context.Resolve(Label), Recoverable = Recoverable })
            {
                message.BodyStream = new MemoryStream(Body.ReadBytes(context, encoding));
                queue.Send(message, Transactional ? MessageQueueTransactionType.Single : MessageQueueTransactionType.None);
            }
        }

        /// <summary>
        /// Delivery is not checked.
        /// </summary>
        internal override void Validate()
        {
            base.Validate();
            if (DeliveryCheck)
            {
                throw NotSupported("a delivery check");
            }
        }

        #endregion
    }
}
