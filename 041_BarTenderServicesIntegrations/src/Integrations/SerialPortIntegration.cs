using Seagull.Framework.Serialization;
using System;
using System.ComponentModel;
using System.Text;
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
