using System;
using System.ComponentModel;
using System.Net;
using System.Net.Mail;
using System.Threading;
using System.Xml.Serialization;
using MailKit.Net.Pop3;
using MailKit.Security;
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

    #region -- Clients

    /// <summary>
    /// A client of the SMTP server, logged in with the SMTP account, or the POP3 one when the setup
    /// says so, where the server requires it.
    /// </summary>
    internal SmtpClient CreateSmtpClient(bool enableSsl)
    {
      var client = new SmtpClient(Smtp.MailServer, Smtp.OutgoingPort) { EnableSsl = Smtp.EnableSSL || enableSsl, Timeout = Timeout };
      if (Smtp.RequireAuthentication)
      {
        client.Credentials = Smtp.UsePop3Setting
          ? new NetworkCredential(Pop3.UserName, Pop3.Password.Value)
          : new NetworkCredential(Smtp.UserName, Smtp.Password.Value);
      }
      return client;
    }

    /// <summary>
    /// A client logged in to the POP3 mailbox; disposing it ends the session (messages marked
    /// deleted are deleted only when it is disconnected with quit).
    /// </summary>
    internal Pop3Client ConnectPop3(bool enableSsl, CancellationToken token)
    {
      var client = new Pop3Client { Timeout = Timeout };
      try
      {
        client.Connect(Pop3.MailServer, Pop3.IncomingPort, Pop3.EnableSSL || enableSsl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None, token);
        client.Authenticate(Pop3.UserName, Pop3.Password.Value ?? string.Empty, token);
        return client;
      }
      catch
      {
        client.Dispose();
        throw;
      }
    }

    #endregion
  }
}
