using Seagull.Framework.Serialization;
using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations.Integrations
{
  [Serializable()]
  [XmlRoot("SerialPortIntegration")]
  public class SerialPortIntegration : Integration
  {
    /// <summary>
    /// Only the code page of this encoding reaches the XML, through the Encoding property.
    /// </summary>
    System.Text.Encoding _encoding;

    public SerialPortIntegration()
    {
      InitializeProperties_SerialPortIntegration();
    }

    public void InitializeProperties_SerialPortIntegration()
    {
      Port = new SerialInterfacePort();
      // This runs after the Integration constructor, so Name and TypeName set here override the
      // base values.
      _encoding = System.Text.Encoding.UTF8;
      TriggerEvent = new IdleStreamDataEvent(200);
      WelcomeMessage = string.Empty;
      ResponseMessage = string.Empty;
      Name = BarTender.Services.Integrations.Properties.Resources.DefaultValue_SerialPortIntegration_Name;
      TypeName = MakeIntegrationTypeName(Name);
    }

    /// <summary>
    /// This is the port that command will be read from and written to
    /// </summary>
    [XmlElement]
    public SerialInterfacePort Port
    {
      get;
      set;
    }

    /// <summary>
    /// Once the integration starts, send this message as a welcome message on the port.
    /// </summary>
    [DefaultValue("")]
    [XmlElement]
    public SerializableString WelcomeMessage
    {
      get;
      set;
    }

    /// <summary>
    /// Upon receiving a trigger event, send this message to the port.
    /// </summary>
    [DefaultValue("")]
    [XmlElement]
    public SerializableString ResponseMessage
    {
      get;
      set;
    }

    /// <summary>
    /// What encoding to use for strings
    /// </summary>
    [XmlAttribute]
    public ActionTextEncoding Encoding
    {
      get
      {
        // Throws ArgumentException when the stored code page is not a defined member. Setting the
        // zero-valued member stores Encoding.Default, and reading it back returns that machine's
        // code page number, not zero.
        return _encoding.CodePage.ToActionTextEncoding();
      }
      set
      {
        // Both the zero-valued member and Binary resolve to Encoding.Default here.
        _encoding = value.ToSystemTextEncoding();
      }
    }

    /// <summary>
    /// This is the condition on which the integration actions will be fired.
    /// </summary>
    [XmlElement("TriggerEvent.CharacterSequence", typeof(CharacterSequenceStreamDataEvent))]
    [XmlElement("TriggerEvent.Idle", typeof(IdleStreamDataEvent))]
    [XmlElement("TriggerEvent.CharacterNumber", typeof(CharacterNumberStreamDataEvent))]
    public StreamDataEvent TriggerEvent
    {
      get;
      set;
    }

    /// <summary>
    /// Conditionally serialize
    /// </summary>
    /// <returns></returns>
    public Boolean ShouldSerializeWelcomeMessage()
    {
      // An empty or null message is omitted and reads back as the empty string set by the
      // initializer.
      return !string.IsNullOrEmpty(WelcomeMessage);
    }

    /// <summary>
    /// Conditionally serialize
    /// </summary>
    /// <returns></returns>
    public Boolean ShouldSerializeResponseMessage()
    {
      // Same rule as the welcome message: an empty or null message is omitted.
      return !string.IsNullOrEmpty(ResponseMessage);
    }

    #region Run

    [NonSerialized]
    private SerialPort _port;

    [NonSerialized]
    private StreamRecordReader _reader;

    /// <summary>
    /// Gets the open port of the running integration and its records; null when it is not running.
    /// </summary>
    internal SerialPort InboundPort
    {
      get { return _port; }
    }

    internal StreamRecordReader InboundReader
    {
      get { return _reader; }
    }

    /// <summary>
    /// The serial port trigger the action runs in.
    /// </summary>
    /// <exception cref="InvalidOperationException">The action runs in no running serial port trigger.</exception>
    internal static SerialPortIntegration GetInbound(IntegrationAction action)
    {
      var integration = action.FindRootIntegration() as SerialPortIntegration;
      if (integration == null || integration.InboundPort == null)
      {
        throw new InvalidOperationException(string.Format("{0}: the action runs in no serial port trigger, so it has no inbound connection.", action.Name));
      }
      return integration;
    }

    /// <summary>
    /// Opens the port while the integration runs and sends the welcome message.
    /// </summary>
    protected override void OnRun(ActionContext context, CancellationToken token)
    {
      using (_port = Port.Open())
      {
        StreamRecordReader.Write(_port.BaseStream, WelcomeMessage, _encoding);
        _reader = new StreamRecordReader(_port.BaseStream, TriggerEvent, _encoding);
        try
        {
          base.OnRun(context, token);
        }
        finally
        {
          _port.Close();
          _port = null;
          _reader = null;
        }
      }
    }

    /// <summary>
    /// Waits for the next record on the port: the event data, with its bytes and the port name; none
    /// once the port is closed.
    /// </summary>
    protected override bool WaitForEvent(ActionContext context, int eventCount, CancellationToken token)
    {
      string record = _reader.ReadRecord(token, 0);
      if (record == null)
      {
        return false;
      }

      context.Variables[VariableNames.EventData] = record;
      context.Variables[VariableNames.SerialPortContentsBytes] = _encoding.GetBytes(record);
      context.Variables[VariableNames.SerialPortName] = Port.PortName;
      return true;
    }

    /// <summary>
    /// Sends the response message (variable references replaced) to the port.
    /// </summary>
    protected override void OnEventProcessed(ActionContext context, bool succeeded, CancellationToken token)
    {
      StreamRecordReader.Write(_port.BaseStream, context.Resolve(ResponseMessage), _encoding);
    }

    #endregion

    /// <summary>
    /// The data received (as text and as bytes) and the port name.
    /// </summary>
    protected override string[] TriggerVariableNames
    {
      get
      {
        return new[]
        {
          VariableNames.EventData,
          VariableNames.SerialPortContentsBytes,
          VariableNames.SerialPortName,
        };
      }
    }
  }
}
