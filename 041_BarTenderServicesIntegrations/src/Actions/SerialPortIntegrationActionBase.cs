using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Threading;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Integrations;


namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// An integration action for reading or writing from/to a serial port
    /// </summary>
    [Serializable()]
    [XmlRoot("ReadWriteSerialPortActionBase")]
    public abstract class ReadWriteSerialPortActionBase : IntegrationAction
    {
        /// <summary>
        /// Initializes the default instance of the object class
        /// </summary>
        public ReadWriteSerialPortActionBase()
            : base()
        {
            // This runs after IntegrationAction's initializer and before any subclass initializer,
            // so subclasses can still override these defaults.
            InitializeProperties_ReadWriteSerialPortActionBase();
        }

        /// <summary>
        /// Initializes the properties to their default values.
        /// </summary>
        /// <remarks>Not to be be called by clients. Must remain public for DataContractSerialization</remarks>
        public void InitializeProperties_ReadWriteSerialPortActionBase()
        {
            // Each action gets its own port settings, starting at COM1, 9600 baud, 8-N-1.
            Port = new SerialInterfacePort();
            // This matches the DefaultValue attribute, so UTF-8 is omitted from the XML and any
            // other encoding is written.
            Encoding = ActionTextEncoding.UnicodeUTF8;

            //defaults to false, ignores the settings specified for the port,
            //and uses the inbound connection, the connection that was 
            //established for the job that is executing this action
            UseInboundCounnection = false;
        }

        /// <summary>
        /// Gets or sets the port for the action
        /// </summary>
        [XmlElement]
        public SerialInterfacePort Port { get; set; }

        /// <summary>
        /// Gets or sets the encoding ertio used to cast 8 bit ASCII data into 16 bit .Net strings
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(ActionTextEncoding.UnicodeUTF8)]
        public ActionTextEncoding Encoding { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use inbound counnection].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [use inbound counnection]; otherwise, <c>false</c>.
        /// </value>
        [XmlAttribute()]
        [DefaultValue(false)]
        public bool UseInboundCounnection { get; set; }
    }

    /// <summary>
    /// An action for writing a message
    /// </summary>
    [Serializable()]
    [XmlRoot("WriteSerialPortAction")]
    public class WriteSerialPortAction : ReadWriteSerialPortActionBase
    {
        /// <summary>
        /// Initializes the default instance of the object class
        /// </summary>
        public WriteSerialPortAction()
            : base()
        {
            // Name is set after the base chain, replacing the type name set by IntegrationAction.
            // TypeName is derived from Name, so keep this order.
            InitializeProperties_WriteSerialPortAction();
        }

        /// <summary>
        /// Initializes the properties to their default values.
        /// </summary>
        /// <remarks>Not to be be called by clients. Must remain public for DataContractSerialization</remarks>
        public void InitializeProperties_WriteSerialPortAction()
        {
            //use the new default
            Message = new DataTarget();
            Name = Properties.Resources.DefaultValue_WriteSerialPortAction_Name;
            TypeName = MakeActionTypeName(Name);
        }

        /// <summary>
        /// Gets or sets the targetof the message to be written
        /// </summary>
        [XmlElement()]
        public DataTarget Message { get; set; }

        /// <summary>
        /// Writes the message, in the encoding when it is text, to the port of the serial port trigger the
        /// action runs in, or to the port opened for it.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            byte[] data = Message.ReadBytes(context, Encoding.ToSystemTextEncoding());
            if (UseInboundCounnection)
            {
                SerialPortIntegration.GetInbound(this).InboundPort.Write(data, 0, data.Length);
                return;
            }

            using (SerialPort port = Port.Open())
            {
                port.Write(data, 0, data.Length);
            }
        }
    }
}
