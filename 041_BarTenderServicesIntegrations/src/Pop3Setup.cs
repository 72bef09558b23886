/*
 * Holds the settings for reading mail from a POP3 server: address, server, user, encrypted
 * password, port and SSL flag. All of them are XML attributes except the password, which is an
 * element.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.Encryption;

namespace BarTender.Services.Integrations
{
    [Serializable]
    [XmlRoot("Pop3Setup")]
    public class Pop3Setup
    {
        public Pop3Setup()
        {
            EmailAddress = String.Empty;
            MailServer = String.Empty;
            UserName = String.Empty;
            Password = new EncryptedString();
            // 110 is the standard unencrypted POP3 port; setting EnableSSL does not change it.
            IncomingPort = 110;
            EnableSSL = false;
        }

        [DefaultValue("")]
        [XmlAttribute]
        public string EmailAddress { get; set; }

        [DefaultValue("")]
        [XmlAttribute]
        public string MailServer { get; set; }

        [DefaultValue("")]
        [XmlAttribute]
        public string UserName { get; set; }

        [DefaultValue("")]
        [XmlElement]
        public EncryptedString Password { get; set; }

        [DefaultValue(110)]
        [XmlAttribute]
        public int IncomingPort { get; set; }

        [DefaultValue(false)]
        [XmlAttribute]
        public bool EnableSSL { get; set; }

        /// <summary>
        /// The password element is left out of the XML when its value is null or empty.
        /// </summary>
        public bool ShouldSerializePassword()
        {
            return !String.IsNullOrEmpty(Password.Value);
        }
    }
}
