namespace BarTender.Services.Integrations.Actions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Serialization;
    using BarTender.Services.Integrations.Integrations;
    using BarTender.Services.Integrations.Properties;
    using Seagull.Framework.Serialization;

    /// <summary>
    /// Defines a specialized action that listens to a specific port for inbound
    /// TCP/UDP traffic.
    /// </summary>
    [Serializable]
    [XmlRoot("ReadSocketAction")]
    public class ReadSocketAction : IntegrationAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadSocketAction" /> class.
        /// </summary>
        public ReadSocketAction()
        {
            this.InitializeProperties_ReadSocketAction();
        }

        /// <summary>
        /// Method to initialize variables to their default values.
        /// </summary>
        public void InitializeProperties_ReadSocketAction()
        {
            // TypeName is derived from Name, so Name is set first.
            this.Name = Resources.DefaultValue_ReadSocketDataAction_Name;
            this.TypeName = MakeActionTypeName(this.Name);
            this.Protocol = SocketProtocol.Tcp;
            this.Port = 1024;
            // The XML element name selects the subclass, for example TriggerEvent.Disconnected for
            // this default. A StreamDataEvent subclass not listed on the TriggerEvent property
            // cannot be written by XmlSerializer.
            this.TriggerEvent = new DisconnectedStreamDataEvent();
            // Both timeouts start at 0, matching their DefaultValue attributes, and are in
            // milliseconds.
            this.ReadTimeout = 0;
            this.WriteTimeout = 0;
            // The empty strings are converted to SerializableString. ShouldSerializeWelcomeMessage
            // and ShouldSerializeResponseMessage keep these empty messages out of the XML.
            this.WelcomeMessage = (SerializableString)string.Empty;
            this.ResponseMessage = (SerializableString)string.Empty;
            // A single encoding covers both inbound and outbound text.
            this.Encoding = ActionTextEncoding.UnicodeUTF8;
            this.ResponseAddress = string.Empty;
            // -1 matches the DefaultValue attribute of ResponsePort, so it is left out of the XML.
            this.ResponsePort = -1;
            this.HostIPAddress = string.Empty;
            this.ContentData = new ContentData();
            this.ReadFromInboundConnection = false;
            // Unless renamed, inbound content that is read goes to the EventData variable.
            this.DataContentVariable = "EventData";
        }

        /// <summary>
        /// Gets or sets the socket protocol (TCP/UDP).
        /// </summary>
        [DefaultValue(SocketProtocol.Tcp)]
        [XmlAttribute]
        public SocketProtocol Protocol { get; set; }

        /// <summary>
        /// Gets or sets the configured outbound port number.
        /// </summary>
        [DefaultValue(1024)]
        [XmlAttribute]
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets the data stream termination event that
        /// determines when to stop reading.
        /// </summary>
        [XmlElement("TriggerEvent.CharacterSequence", typeof(CharacterSequenceStreamDataEvent))]
        [XmlElement("TriggerEvent.Idle", typeof(IdleStreamDataEvent))]
        [XmlElement("TriggerEvent.Disconnected", typeof(DisconnectedStreamDataEvent))]
        [XmlElement("TriggerEvent.CharacterNumber", typeof(CharacterNumberStreamDataEvent))]
        public StreamDataEvent TriggerEvent { get; set; }

        /// <summary>
        /// Gets or sets the time in milliseconds to wait for a response
        /// before giving up.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(0)]
        public int ReadTimeout { get; set; }

        /// <summary>
        /// Gets or sets the time in milliseconds to wait for a client
        /// TCP/UDP connection to complete before giving up.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(0)]
        public int WriteTimeout { get; set; }

        /// <summary>
        /// Gets or sets the default message to send as a response.
        /// </summary>
        [DefaultValue("")]
        [XmlElement]
        public SerializableString WelcomeMessage { get; set; }

        /// <summary>
        /// Gets or sets the default message to send as a response after
        /// the inbound connection has disconnected.
        /// </summary>
        [DefaultValue("")]
        [XmlElement]
        public SerializableString ResponseMessage { get; set; }

        /// <summary>
        /// Gets or sets the default input/output encoding of text
        /// streaming.
        /// </summary>
        [DefaultValue(ActionTextEncoding.UnicodeUTF8)]
        [XmlAttribute]
        public ActionTextEncoding Encoding { get; set; }

        /// <summary>
        /// Gets or sets the response address to send overriden by the host address.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public string ResponseAddress { get; set; }

        /// <summary>
        /// Gets or sets the response port to open for a client response.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(-1)]
        public int ResponsePort { get; set; }

        /// <summary>
        /// Gets or sets the host address local to this host machine to listen for
        /// client connections, if empty this will be using any address in the sense of
        /// IPAddress.Any as the default action.
        /// </summary>
        [DefaultValue("")]
        [XmlAttribute]
        public string HostIPAddress { get; set; }

        /// <summary>
        /// Gets or sets the content distribution action after a successful read data action.
        /// <para>
        /// By default when the client stops writing and and hangs up the connection,
        /// the default behavior is to respond with a <see cref="ResponseMessage" />.
        /// </para>
        /// </summary>
        [XmlElement]
        public ContentData ContentData { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to read data from the accepted TCP/UDP connection.
        /// <para>
        /// <c>TRUE</c> indicates to read the inbound content stream and deliver it to the variable named by
        /// <see cref="DataContentVariable" />.
        /// </para>
        /// <para>
        /// <c>FALSE</c> indicates to wait until the inbound connection is disconnected at which time the
        /// <see cref="ResponseMessage"/> in sent to the client as a response message.
        /// </para>
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        public bool ReadFromInboundConnection { get; set; }

        /// <summary>
        /// Gets or sets the name of the variable that will receive the content data from the
        /// inbound connection if data is read.
        /// </summary>
        [DefaultValue("EventData")]
        [XmlAttribute]
        public string DataContentVariable { get; set; }

        /// <summary>
        /// Gets a value indicating whether serialize welcome message.
        /// </summary>
        public bool ShouldSerializeWelcomeMessage()
        {
            // Compares the message as a string, so an empty one is left out of the XML.
            return !string.IsNullOrEmpty((string)this.WelcomeMessage);
        }

        /// <summary>
        /// Gets a value indicating whether serialize response message.
        /// </summary>
        public bool ShouldSerializeResponseMessage()
        {
            return !string.IsNullOrEmpty((string)this.ResponseMessage);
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
        /// Listens at the host address (any address when none is set) and port for one client (within
        /// the write timeout, when set), sends it the welcome message, reads one record as the trigger
        /// event cuts it (within the read timeout, when set), keeps it in the data content variable when
        /// the inbound connection is to be read, and sends the response message.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            var listener = new TcpListener(string.IsNullOrEmpty(HostIPAddress) ? IPAddress.Any : IPAddress.Parse(HostIPAddress), Port);
            listener.Start();
            try
            {
                Task<TcpClient> accept = listener.AcceptTcpClientAsync();
                if (!accept.Wait(WriteTimeout > 0 ? WriteTimeout : System.Threading.Timeout.Infinite, token))
                {
                    throw new TimeoutException("No client connected in time.");
                }

                using (TcpClient client = accept.Result)
                {
                    System.Text.Encoding encoding = Encoding.ToSystemTextEncoding();
                    NetworkStream stream = client.GetStream();
                    StreamRecordReader.Write(stream, context.Resolve(WelcomeMessage), encoding);
                    string record = new StreamRecordReader(stream, TriggerEvent, encoding).ReadRecord(token, ReadTimeout);
                    if (ReadFromInboundConnection)
                    {
                        if (record == null)
                        {
                            throw new IOException("The connection ended before a record was received.");
                        }
                        context.Variables[DataContentVariable] = record;
                    }
                    StreamRecordReader.Write(stream, context.Resolve(ResponseMessage), encoding);
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        /// <summary>
        /// Only TCP connections are taken.
        /// </summary>
        internal override void Validate()
        {
            base.Validate();
            if (Protocol != SocketProtocol.Tcp)
            {
                throw NotSupported(Protocol.ToString());
            }
        }

        #endregion
    }
}
