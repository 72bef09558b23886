using Seagull.Framework.Serialization;
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Integrations;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// Serializable data object to store socket send events and functionality.
    /// </summary>
    [Serializable()]
    [XmlRoot("SendSocketAction")]
    public class SendSocketAction : SocketAction
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public SendSocketAction()
        {
            // This runs after SocketAction's initializer, so the Name and TypeName set here
            // replace the ones derived there.
            this.InitializeProperties_SendSocketAction();
        }

        /// <summary>
        /// Called to initialize all none static constructors.
        /// </summary>
        public void InitializeProperties_SendSocketAction()
        {
            // Source has no DefaultValue attribute, so it is always written.
            this.Source = new DataTarget();
            this.SendToInboundConnection = false;
            // The 8192 default matches its DefaultValue attribute and is omitted when unchanged.
            this.SendBufferSize = 8192;
            Name = BarTender.Services.Integrations.Properties.Resources.DefaultValue_SendSocketDataAction_Name;
            // TypeName is rebuilt from the Name set just above; this order must be kept.
            TypeName = MakeActionTypeName(Name);
        }

        /// <summary>
        /// Where is the source of the content to be sent.
        /// </summary>
        [XmlElement]
        public DataTarget Source
        {
            get;
            set;
        }

        /// <summary>
        /// If true, the data will be sent to the incoming socket instead of opening a new socket.  
        /// Implied Protocol=Tcp
        /// Specified HostName, Port, KeepAlive will be ignored.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        public Boolean SendToInboundConnection
        {
            get;
            set;
        }

        /// <summary>
        /// How much data should we attempt to send at a time.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(8192)]
        public int SendBufferSize
        {
            get;
            set;
        }

        #region Run

        /// <summary>
        /// Sends the source, in the encoding when it is text, to the host and port (a TCP connection
        /// opened for it, in pieces of the send buffer size, or a UDP datagram), or to the client whose
        /// connection triggered the event.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            byte[] data = Source.ReadBytes(context, Encoding.ToSystemTextEncoding());
            if (SendToInboundConnection)
            {
                Send(SocketIntegration.GetInbound(this).Stream, data);
            }
            else if (Protocol == SocketProtocol.Udp)
            {
                using (var client = new UdpClient())
                {
                    client.Send(data, data.Length, context.Resolve(HostName), Port);
                }
            }
            else
            {
                using (var client = new TcpClient { SendTimeout = SendTimeout })
                {
                    client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, KeepAlive);
                    client.Connect(context.Resolve(HostName), Port);
                    Send(client.GetStream(), data);
                }
            }
        }

        private void Send(Stream stream, byte[] data)
        {
            int size = Math.Max(1, SendBufferSize);
            for (int offset = 0; offset < data.Length; offset += size)
            {
                stream.Write(data, offset, Math.Min(size, data.Length - offset));
            }
        }

        /// <summary>
        /// The data is sent over TCP or UDP.
        /// </summary>
        internal override void Validate()
        {
            base.Validate();
            if (Protocol != SocketProtocol.Tcp && Protocol != SocketProtocol.Udp && !SendToInboundConnection)
            {
                throw NotSupported(Protocol.ToString());
            }
        }

        #endregion
    }
}
