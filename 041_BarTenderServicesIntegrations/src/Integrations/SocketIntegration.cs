using Seagull.Framework;
using Seagull.Framework.Extensions;
using Seagull.Framework.Serialization;
using Seagull.Framework.Utility;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations.Integrations
{
    /// <summary>
    /// A class that contains all of the paramters to set up and maintain a socket connection for
    /// an integration.
    /// </summary>
    [Serializable]
    [XmlRoot("SocketIntegration")]
    public class SocketIntegration : Integration
    {
        /// <summary>
        /// The default server port number on which connections occur.
        /// The normal allowable range is from IPEndPoint.MinPort to IPEndPoint.MaxPort.
        /// </summary>
        public const int DefaultPort = 1024;

        /// <summary>
        /// Constructor that allows us to initialize data
        /// </summary>
        public SocketIntegration()
            : base()
        {
            // Runs after the Integration constructor, so these values replace any base defaults.
            InitializeProperties_SocketIntegration();
        }

        /// <summary>
        /// The method used to initialize the object's properties.
        /// It is used by the default constructor, but never called at all for the built-in
        /// types after they are deserialized. This approach improves deserialization performance.
        /// </summary>
        public void InitializeProperties_SocketIntegration()
        {
            // Each value set here equals its DefaultValue attribute, so an unchanged property is
            // left out of the XML and restored by the constructor on read. Keep the two in step.
            // For example, if Port were set to 9100 here while DefaultValue stayed 1024, a port of
            // 1024 would not be written and would read back as 9100.
            this.Port = DefaultPort;
            this.ReadTimeout = 0;
            this.WriteTimeout = 0;
            this.MaximumConnections = 128;
            // Disconnected is the default trigger and is written as a "TriggerEvent.Disconnected"
            // element.
            this.TriggerEvent = new DisconnectedStreamDataEvent();
            this.Encoding = ActionTextEncoding.UnicodeUTF8;
            this.Protocol = BarTender.Services.Integrations.Actions.SocketProtocol.Tcp;
            this.ResponseAddress = string.Empty;
            // -1 lies outside the IPEndPoint port range of 0 to 65535. Because it matches
            // DefaultValue(-1), it is not written.
            this.ResponsePort = -1;
            this.HostIPAddress = string.Empty;
            this.WelcomeMessage = String.Empty;
            this.ResponseMessage = String.Empty;

            this.Name = Properties.Resources.DefaultValue_SocketIntegration_Name;
            // TypeName is derived from Name, so Name must be set first.
            this.TypeName = MakeIntegrationTypeName(this.Name);
        }

        /// <summary>
        /// The server port number on which connections are allowed. This value must be from
        /// IPEndPoint.MinPort to IPEndPoint.MaxPort.
        /// </summary>
        [DefaultValue(DefaultPort)]
        [XmlAttribute()]
        public int Port
        {
            get;
            set;
        }

        /// <summary>
        /// The maximum time, in milliseconds, the socket connection will wait to receive data. This 
        /// capability is used if waiting for an idle is part of the input data source for an integration.
        /// </summary>
        [DefaultValue(0)]
        [XmlAttribute()]
        public int ReadTimeout
        {
            get;
            set;
        }

        /// <summary>
        /// Not implemented in this version.
        /// </summary>
        [DefaultValue(0)]
        [XmlAttribute()]
        public int WriteTimeout
        {
            get;
            set;
        }

        /// <summary>
        /// The maximum number of connections an instance of <see cref="SocketIntegration"/>
        /// can establish. The default is 128. However, the is a global maximum of 
        /// 32,767, which is defined in the system <see cref="SocketSettings"/>
        /// </summary>
        [DefaultValue(128)]
        [XmlAttribute()]
        public int MaximumConnections
        {
            get;
            set;
        }

        /// <summary>
        /// An optional message sent back to a client connection immediately after the connection is
        /// established.
        /// </summary>
        [XmlElement()]
        [DefaultValue("")]
        public SerializableString WelcomeMessage
        {
            get;
            set;
        }

        /// <summary>
        /// An optional message send back to a client connection after each complete client data
        /// string is received.
        /// </summary>
        [DefaultValue("")]
        [XmlElement()]
        public SerializableString ResponseMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies the text encoding that will be used for all input and output that interacts
        /// with socket connections to a <see cref="SocketIntegration"/>
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(ActionTextEncoding.UnicodeUTF8)]
        public ActionTextEncoding Encoding
        {
            get;
            set;
        }

        /// <summary>
        /// This is the event that trigger the data notification for a socket connection to
        /// the integration. The types avaialable are <see cref="CharacterNumberStreamDataEvent"/>,
        /// <see cref="CharacterSequenceStreamDataEvent"/>, <see cref="IdleStreamDataEvent"/>, and
        /// <see cref="DisconnectedStreamDataEvent"/>.
        /// </summary>
        [XmlElement("TriggerEvent.Disconnected", Type = typeof(DisconnectedStreamDataEvent))]
        [XmlElement("TriggerEvent.CharacterNumber", Type = typeof(CharacterNumberStreamDataEvent))]
        [XmlElement("TriggerEvent.CharacterSequence", Type = typeof(CharacterSequenceStreamDataEvent))]
        [XmlElement("TriggerEvent.Idle", Type = typeof(IdleStreamDataEvent))]
        public StreamDataEvent TriggerEvent
        {
            // The element name picks the StreamDataEvent subclass on read. A new subclass needs
            // its own XmlElement entry here, or serializing an instance of it fails.
            get;
            set;
        }

        /// <summary>
        /// The type of <see cref="Actions.SocketProtocol"/> to use. The only value currently supported
        /// is Tcp.
        /// </summary>
        [DefaultValue(BarTender.Services.Integrations.Actions.SocketProtocol.Tcp)]
        [XmlAttribute]
        public Actions.SocketProtocol Protocol
        {
            get;
            set;
        }

        /// <summary>
        /// The TCP IP address for a <see cref="Actions.ResponseToSocketAction"/> to send response data back to a client 
        /// connection.
        /// </summary>
        [DefaultValue("")]
        [XmlAttribute]
        public string ResponseAddress
        {
            get;
            set;
        }

        /// <summary>
        /// In the port number in the TCP IP address for a <see cref="Actions.ResponseToSocketAction"/> to send response data back to a client 
        /// connection.
        /// </summary>
        [DefaultValue(-1)]
        [XmlAttribute]
        public int ResponsePort
        {
            get;
            set;
        }

        [XmlAttribute]
        [DefaultValue("")]
        public string HostIPAddress
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates to the method that serializes property values whether the value of a
        /// specific <see cref="SocketIntegration.WelcomeMessage"/> should be serialized.
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeWelcomeMessage()
        {
            // A null or empty message is left out of the XML and reads back as the empty string
            // the constructor sets.
            return !String.IsNullOrEmpty(WelcomeMessage);
        }

        /// <summary>
        /// Indicates to the method that serializes property values whether the value of a
        /// specific <see cref="SocketIntegration.ResponseMessage"/> should be serialized.
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeResponseMessage()
        {
            // Same rule as WelcomeMessage: an empty response message is not written.
            return !String.IsNullOrEmpty(ResponseMessage);
        }

        #region Run

        /// <summary>
        /// A record received on a connection; the connection waits for the record's event to end before
        /// it reads on.
        /// </summary>
        internal sealed class InboundRecord
        {
            public IPEndPoint Client;
            public Stream Stream;
            public StreamRecordReader Reader;
            public string Text;
            public readonly ManualResetEventSlim Ended = new ManualResetEventSlim();
        }

        [NonSerialized]
        private BlockingCollection<InboundRecord> _records;

        /// <summary>
        /// The record of the current event, whose connection the actions can send to and read from.
        /// </summary>
        [NonSerialized]
        private InboundRecord _current;

        /// <summary>
        /// Gets the connection of the current event; null between events.
        /// </summary>
        internal InboundRecord Inbound
        {
            get { return _current; }
        }

        /// <summary>
        /// The connection of the socket trigger event the action runs in.
        /// </summary>
        /// <exception cref="InvalidOperationException">The action runs in no such event.</exception>
        internal static InboundRecord GetInbound(IntegrationAction action)
        {
            var integration = action.FindRootIntegration() as SocketIntegration;
            InboundRecord inbound = integration == null ? null : integration.Inbound;
            if (inbound == null)
            {
                throw new InvalidOperationException(string.Format("{0}: the action runs in no event of a socket trigger, so it has no inbound connection.", action.Name));
            }
            return inbound;
        }

        /// <summary>
        /// Listens at the host address (any address when none is set) and port while the integration
        /// runs, serving up to the maximum number of connections at once.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            var listener = new TcpListener(string.IsNullOrEmpty(HostIPAddress) ? IPAddress.Any : IPAddress.Parse(HostIPAddress), Port);
            listener.Start();
            _records = new BlockingCollection<InboundRecord>();
            using (var stop = CancellationTokenSource.CreateLinkedTokenSource(token))
            {
                Task.Factory.StartNew(() => Accept(listener, stop.Token), TaskCreationOptions.LongRunning);
                try
                {
                    base.OnRun(context, token);
                }
                finally
                {
                    stop.Cancel();
                    listener.Stop();
                }
            }
        }

        private void Accept(TcpListener listener, CancellationToken token)
        {
            var connections = new SemaphoreSlim(MaximumConnections);
            try
            {
                while (true)
                {
                    connections.Wait(token);
                    TcpClient client = listener.AcceptTcpClient();
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            Serve(client, token);
                        }
                        catch (Exception ex) when (!token.IsCancellationRequested)
                        {
                            AddMessage(ActionMessageLevel.Warning, ex.Message);
                        }
                        catch
                        {
                            // The integration stopped.
                        }
                        finally
                        {
                            client.Close();
                            connections.Release();
                        }
                    }, TaskCreationOptions.LongRunning);
                }
            }
            catch (Exception)
            {
                // The integration stopped: the wait was canceled or the listener closed.
            }
        }

        /// <summary>
        /// Sends the welcome message, then hands on each record of the connection, one event at a time,
        /// until the client disconnects or no data comes within the read timeout.
        /// </summary>
        private void Serve(TcpClient client, CancellationToken token)
        {
            using (token.Register(client.Close))
            {
                Encoding encoding = Encoding.ToSystemTextEncoding();
                var remote = (IPEndPoint)client.Client.RemoteEndPoint;
                NetworkStream stream = client.GetStream();
                StreamRecordReader.Write(stream, WelcomeMessage, encoding);
                var reader = new StreamRecordReader(stream, TriggerEvent, encoding);
                for (string text = reader.ReadRecord(token, ReadTimeout); text != null; text = reader.ReadRecord(token, ReadTimeout))
                {
                    var record = new InboundRecord { Client = remote, Stream = stream, Reader = reader, Text = text };
                    _records.Add(record, token);
                    record.Ended.Wait(token);
                }
            }
        }

        /// <summary>
        /// Waits for the next record of any connection: its text is the event data, with its bytes and the
        /// client's address and port.
        /// </summary>
        protected override bool WaitForEvent(ActionContext context, int eventCount, CancellationToken token)
        {
            _current = _records.Take(token);
            IPEndPoint client = _current.Client;
            context.Variables[VariableNames.EventData] = _current.Text;
            context.Variables[VariableNames.SocketContentsBytes] = Encoding.ToSystemTextEncoding().GetBytes(_current.Text);
            context.Variables[VariableNames.SocketClientIPAddress] = client.Address.ToString();
            context.Variables[VariableNames.SocketPort] = client.Port.ToString();
            return true;
        }

        /// <summary>
        /// Sends the response message (variable references replaced) to the client and lets its
        /// connection read on; a client that has gone gets no response.
        /// </summary>
        protected override void OnEventProcessed(ActionContext context, bool succeeded, CancellationToken token)
        {
            InboundRecord record = _current;
            _current = null;
            try
            {
                StreamRecordReader.Write(record.Stream, context.Resolve(ResponseMessage), Encoding.ToSystemTextEncoding());
            }
            catch (IOException ex)
            {
                AddMessage(ActionMessageLevel.Warning, ex.Message);
            }
            finally
            {
                record.Ended.Set();
            }
        }

        /// <summary>
        /// Only TCP connections are taken.
        /// </summary>
        internal override void Validate()
        {
            base.Validate();
            if (Protocol != BarTender.Services.Integrations.Actions.SocketProtocol.Tcp)
            {
                throw NotSupported(Protocol.ToString());
            }
        }

        #endregion

        /// <summary>
        /// The data received (as text and as bytes), the client's address and the port.
        /// </summary>
        protected override string[] TriggerVariableNames
        {
            get
            {
                return new[]
                {
                    VariableNames.EventData,
                    VariableNames.SocketContentsBytes,
                    VariableNames.SocketClientIPAddress,
                    VariableNames.SocketPort,
                };
            }
        }
    }
}
