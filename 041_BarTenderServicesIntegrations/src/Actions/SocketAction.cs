using System;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// SocketAction base class.  
    /// </summary>
    [Serializable()]
    public class SocketAction : IntegrationAction
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public SocketAction()
        {
            this.InitializeProperties_SocketAction();
        }

        /// <summary>
        /// Called to initialize all none static constructors.
        /// </summary>
        public void InitializeProperties_SocketAction()
        {
            // Every default here equals its DefaultValue attribute, so a fresh action writes none
            // of these attributes.
            this.Encoding = ActionTextEncoding.UnicodeUTF8;
            this.HostName = string.Empty;
            this.Port = 0;
            this.KeepAlive = true;
            this.SendTimeout = 0;
            this.Protocol = SocketProtocol.Tcp;
            this.ClientIPAddress = string.Empty;
            this.ClientPort = 0;
            // Name is not set in this method, so TypeName uses whatever Name holds at this point.
            // Subclasses must set Name and rebuild TypeName after this runs.
            this.TypeName = MakeActionTypeName(Name);
        }

        /// <summary>
        /// How should input be interpreted into strings and how should strings be interpreted into bytes
        /// </summary>
        [DefaultValue(ActionTextEncoding.UnicodeUTF8)]
        [XmlAttribute]
        public ActionTextEncoding Encoding
        {
            get;
            set;
        }

        /// <summary>
        /// What host will to this action connect to.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public string HostName
        {
            get;
            set;
        }

        /// <summary>
        /// What port will we listen on.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(0)]
        public int Port
        {
            get;
            set;
        }

        /// <summary>
        /// Should we try to keep the socket alive or not
        /// </summary>
        [XmlAttribute]
        [DefaultValue(true)]
        public Boolean KeepAlive
        {
            get;
            set;
        }

        /// <summary>
        /// How many Seconds will we wait for a 'Send' event to terminate.  0 is infinity.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(0)]
        public int SendTimeout
        {
            get;
            set;
        }

        /// <summary>
        /// What type of request.  Currently limited to TCP actions.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(SocketProtocol.Tcp)]
        public SocketProtocol Protocol
        {
            get;
            set;
        }

        /// <summary>
        /// The ip address of a client to filter socket connections by.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public string ClientIPAddress
        {
            get;
            set;
        }

        /// <summary>
        /// The port of a client to filter the socket connections by.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(0)]
        public int ClientPort
        {
            get;
            set;
        }
    }
}
