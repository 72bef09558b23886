using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Seagull.Framework.Extensions;

namespace BarTender.Services.Integrations
{
  [Serializable]
  [XmlRoot("MailSetup")]
  public class MailSetup
  {
    #region -- Constructors (1) 

    /// <summary>
    /// Initializes a new instance of the <see cref="MailSetup"/> class.
    /// </summary>
    public MailSetup()
    {
      // This matches DefaultValue(100000), so an unchanged timeout is omitted from the XML and the
      // constructor restores it on read.
      Timeout = 100000;
      // Both sub-setups start non-null, so a document without these elements still gives usable
      // objects.
      Pop3 = new Pop3Setup();
      Smtp = new SmtpSetup();
    }

    #endregion

    #region -- Public Properties (3) 

    [XmlAttribute,
    DefaultValue(100000)]
    public int Timeout { get; set; }

    [XmlElement(ElementName = "Pop3Setup")]
    public Pop3Setup Pop3 { get; set; }

    [XmlElement(ElementName = "SmtpSetup")]
    public SmtpSetup Smtp { get; set; }
    #endregion
  }
}
