using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using Seagull.Framework.Serialization;
using BarTender.Services.Integrations.Properties;
using BarTender.Services.Integrations.Integrations;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// Contains settings that are used to read from socket.
    /// </summary>
    [Serializable()]
    [XmlRoot("ReadSocketClientAction")]
    public class ReadSocketClientAction : SocketAction
    {
        /// <summary>
        /// Creates action and assigns initial values to all properties.
        /// </summary>
        public ReadSocketClientAction()
            : base()
        {
            // Runs after the SocketAction constructor, so these values override the base defaults.
            InitializeProperties_ReadSocketClientAction();
        }

        /// <summary>
        /// Assigns initial values to all properties.
        /// </summary>
        public void InitializeProperties_ReadSocketClientAction()
        {
            Name = Resources.DefaultValue_ReadSocketDataAction_Name;
            TypeName = MakeActionTypeName(Name);
            ReadFromInboundConnection = false;
            // ReadTimeout has no DefaultValue, so it is written even when it is 0.
            ReadTimeout = 0;
            // Empty messages are kept out of the XML by the ShouldSerialize methods below, and on
            // load the element is absent and these empty values remain.
            WelcomeMessage = (SerializableString)string.Empty;
            ResponseMessage = (SerializableString)string.Empty;
            // The concrete event type picks the element name: an IdleStreamDataEvent is written as
            // TriggerEvent.Idle. A new StreamDataEvent subclass needs its own XmlElement entry on
            // TriggerEvent before it can be saved or loaded.
            TriggerEvent = new IdleStreamDataEvent(200);
            ContentData = new ContentData();
            // Must stay equal to DefaultValue("EventData"), since that value is omitted on save
            // and restored from here on load.
            DataContentVariable = "EventData";
        }

        /// <summary>
        /// <para>Determines if the request to read is
        /// from an inbound connection versus from a listening port.</para>
        /// </summary>
        [DefaultValue(false)]
        [XmlAttribute]
        public bool ReadFromInboundConnection { get; set; } 

        /// <summary>
        /// No DefaultValue, so this attribute is always present in saved XML.
        /// </summary>
        [XmlAttribute]
        public int ReadTimeout { get; set; }

        /// <summary>
        /// Message to write immediately if a connection is established.
        /// </summary>
        [XmlElement]
        [DefaultValue("")]
        public SerializableString WelcomeMessage { get; set; }

        /// <summary>
        /// Response that will be used when detecting an event to determine.
        /// </summary>
        [XmlElement]
        [DefaultValue("")]
        public SerializableString ResponseMessage { get; set; }

        /// <summary>
        /// Defines the event that will trigger the action to continue.
        /// </summary>
        [XmlElement("TriggerEvent.Idle", typeof(IdleStreamDataEvent))]
        [XmlElement("TriggerEvent.Disconnected", typeof(DisconnectedStreamDataEvent))]
        [XmlElement("TriggerEvent.CharacterNumber", typeof(CharacterNumberStreamDataEvent))]
        [XmlElement("TriggerEvent.CharacterSequence", typeof(CharacterSequenceStreamDataEvent))]
        public StreamDataEvent TriggerEvent { get; set; }

        /// <summary>
        /// Data parsing and transform settings
        /// </summary>
        [XmlElement]
        public ContentData ContentData { get; set; } 

        /// <summary>
        /// Variable that contains the data to deploy as its value.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("EventData")]
        public string DataContentVariable { get; set; }

        /// <summary>
        /// Should the WelcomeMessage be serialized.
        /// </summary>
        /// <returns>True if the WelcomeMessage not empty.</returns>
        public bool ShouldSerializeWelcomeMessage()
        {
            // An empty WelcomeMessage writes no element at all.
            return !string.IsNullOrEmpty((string)WelcomeMessage);
        }

        /// <summary>
        /// Should the ResponseMessage be serialized.
        /// </summary>
        /// <returns>True if the ResponseMessage not empty.</returns>
        public bool ShouldSerializeResponseMessage()
        {
            // Same rule as WelcomeMessage: an empty response writes no element.
            return !string.IsNullOrEmpty((string)ResponseMessage);
        }

        /// <summary>
        /// The variables the action sets when it runs, with those of the base.
        /// </summary>
        public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
        {
            return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), DataContentVariable);
        }

        #region Run

        /// <summary>
        /// Connects to the host and port and sends the welcome message, or takes the connection that
        /// triggered the event; reads one record as the trigger event cuts it (within the read timeout,
        /// when set) into the data content variable, and sends the response message.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            System.Text.Encoding encoding = Encoding.ToSystemTextEncoding();
            if (ReadFromInboundConnection)
            {
                SocketIntegration.InboundRecord inbound = SocketIntegration.GetInbound(this);
                Read(context, token, inbound.Stream, inbound.Reader, encoding);
                return;
            }

            using (var client = new TcpClient())
            {
                client.Connect(context.Resolve(HostName), Port);
                NetworkStream stream = client.GetStream();
                StreamRecordReader.Write(stream, context.Resolve(WelcomeMessage), encoding);
                Read(context, token, stream, new StreamRecordReader(stream, TriggerEvent, encoding), encoding);
            }
        }

        private void Read(ActionContext context, CancellationToken token, Stream stream, StreamRecordReader reader, System.Text.Encoding encoding)
        {
            string record = reader.ReadRecord(token, ReadTimeout);
            if (record == null)
            {
                throw new IOException("The connection ended before a record was received.");
            }

            context.Variables[DataContentVariable] = record;
            StreamRecordReader.Write(stream, context.Resolve(ResponseMessage), encoding);
        }

        /// <summary>
        /// Only TCP connections are read.
        /// </summary>
        internal override void Validate()
        {
            base.Validate();
            if (Protocol != SocketProtocol.Tcp && !ReadFromInboundConnection)
            {
                throw NotSupported(Protocol.ToString());
            }
        }

        #endregion
    }
}
