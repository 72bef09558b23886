namespace BarTender.Services.Integrations
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Seagull.Framework.Encryption;

    /// <summary>
    /// Defines an object used to store SMTP option settings.
    /// </summary>
    [Serializable]
    [XmlRoot("SmtpSetup")]
    public class SmtpSetup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SmtpSetup" /> class.
        /// </summary>
        public SmtpSetup()
        {
            // These defaults match the DefaultValue attributes, so an unchanged setup writes no
            // attributes; 25 is the standard SMTP port.
            this.MailServer = string.Empty;
            this.EmailAddressFrom = string.Empty;
            this.RequireAuthentication = false;
            this.UsePop3Setting = false;
            this.UserName = string.Empty;
            // Starts as an empty EncryptedString so ShouldSerializePassword can read Value without
            // a null check.
            this.Password = new EncryptedString();
            this.OutgoingPort = 25;
            this.EnableSSL = false;
        }

        /// <summary>
        /// Gets or sets the outgoing SMTP server name.
        /// </summary>
        [DefaultValue("")]
        [XmlAttribute]
        public string MailServer { get; set; }

        /// <summary>
        /// Gets or sets the SMTP from address.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public string EmailAddressFrom { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the SMTP server will require authentication.
        /// </summary>
        [DefaultValue(false)]
        [XmlAttribute]
        public bool RequireAuthentication { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to authenticate using POP3.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        public bool UsePop3Setting { get; set; }

        /// <summary>
        /// Gets or sets the user name when authentication is rquired.
        /// </summary>
        [DefaultValue("")]
        [XmlAttribute]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the user password encrypted when authenticatoin is required.
        /// </summary>
        [DefaultValue("")]
        [XmlElement]
        public EncryptedString Password { get; set; }

        /// <summary>
        /// Gets or sets the SMTP outgoing port.
        /// </summary>
        [DefaultValue(25)]
        [XmlAttribute]
        public int OutgoingPort { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use SSL on connecting to SMTP server.
        /// </summary>
        [DefaultValue(false)]
        [XmlAttribute]
        public bool EnableSSL { get; set; }

        /// <summary>
        /// Determines whether we should serialize the password to xml.
        /// </summary>
        /// <returns><c>true</c> if the value is non-empty, <c>false</c> otherwise.</returns>
        public bool ShouldSerializePassword()
        {
            // An empty or null Value leaves out the Password element, so a blank password is never
            // written and reading such XML keeps the constructor's empty instance.
            return !string.IsNullOrEmpty(this.Password.Value);
        }
    }
}
