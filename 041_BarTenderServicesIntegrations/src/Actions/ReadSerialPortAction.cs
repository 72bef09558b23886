using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Integrations;
using BarTender.Services.Integrations.Properties;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// Defines an action able to read data from a serial port.
    /// </summary>
    [Serializable, XmlRoot("ReadSerialPortAction")]
    public class ReadSerialPortAction : ReadWriteSerialPortActionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadSerialPortAction"/> class.
        /// </summary>
        public ReadSerialPortAction()
        {
            // The initializer is public and is also what the constructor runs, so calling it again
            // resets every default below.
            InitializeProperties_ReadSerialPortAction();
        }

        /// <summary>
        /// Initializes ReadSerialPortAction properties.
        /// </summary>
        public void InitializeProperties_ReadSerialPortAction()
        {
            // By default the read ends once 200 ms pass with no new characters, and each new
            // arrival restarts that wait.
            TriggerEvent = new IdleStreamDataEvent(200);
            ContentData = new ContentData();

            // Name is set before TypeName because TypeName is derived from it.
            Name = Resources.DefaultValue_ReadSerialPortAction_Name;
            TypeName = MakeActionTypeName(Name);
            // This must stay equal to the DefaultValue on the property. XmlSerializer omits a
            // value equal to DefaultValue, and on load the constructor's value fills the gap, so a
            // mismatch would silently change the value on a round trip.
            DataContentVariable = "EventData";
        }

        #region Properties

        /// <summary>
        /// Gets or sets the stream data event type.
        /// </summary>
        /// <value>The stream data event type.</value>
        [XmlElement("TriggerEvent.CharacterSequence", typeof(CharacterSequenceStreamDataEvent))]
        [XmlElement("TriggerEvent.Idle", typeof(IdleStreamDataEvent))]
        [XmlElement("TriggerEvent.CharacterNumber", typeof(CharacterNumberStreamDataEvent))]
        public StreamDataEvent TriggerEvent { get; set; }

        /// <summary>
        /// Gets or sets the content data.
        /// </summary>
        /// <value>The content data.</value>
        [XmlElement]
        public ContentData ContentData { get; set; }

        /// <summary>
        /// Gets or sets the data content variable.
        /// </summary>
        /// <value>The data content variable.</value>
        [XmlAttribute, DefaultValue("EventData")]
        public string DataContentVariable { get; set; }

        #endregion

        /// <summary>
        /// The variables the action sets when it runs, with those of the base.
        /// </summary>
        public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
        {
            return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), DataContentVariable);
        }

        /// <summary>
        /// Reads one record, as the trigger event cuts it, into the data content variable: from the port
        /// of the serial port trigger the action runs in, or from the port opened for it; within the
        /// action's timeout when it has one.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            if (UseInboundCounnection)
            {
                Read(context, token, SerialPortIntegration.GetInbound(this).InboundReader);
                return;
            }

            using (SerialPort port = Port.Open())
            {
                Read(context, token, new StreamRecordReader(port.BaseStream, TriggerEvent, Encoding.ToSystemTextEncoding()));
            }
        }

        private void Read(ActionContext context, CancellationToken token, StreamRecordReader reader)
        {
            string record = reader.ReadRecord(token, Timeout);
            if (record == null)
            {
                throw new IOException("The port closed before a record was received.");
            }
            context.Variables[DataContentVariable] = record;
        }
    }
}
