/*
 * Holds the host, user name, password, timeout and port used by the FTP, SFTP and WebDav accounts.
 * Their constructors overwrite Port with their own default after this constructor has run.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using Seagull.Framework.Encryption;
using Seagull.Framework.Configuration;
using System.Xml.Serialization;

namespace Seagull.Services.StorageSite.Accounts
{
    [Serializable]
    public abstract class HostedStorageAccount : StorageAccount
    {
        const int DefaultPort = -1;

        public HostedStorageAccount()
            : base()
        {
            Host = string.Empty;
            UserName = string.Empty;
            Password = new EncryptedString();
            Timeout = 10;
            Port = DefaultPort;
        }

        #region Properties

        [XmlAttribute]
        [DataMember]
        [DefaultValue("")]
        public string Host { get; set; }

        [XmlAttribute]
        [DataMember]
        [DefaultValue("")]
        public string UserName { get; set; }

        [XmlElement]
        [DataMember]
        public EncryptedString Password { get; set; }

        /// <summary>
        /// XmlSerializer calls this method by name to decide whether to write Password, so the
        /// element is left out when its SecureValue is empty.
        /// </summary>
        public bool ShouldSerializePassword()
        {
            return Password.SecureValue.Length > 0;
        }

        [XmlAttribute]
        [DataMember]
        [DefaultValue(10)]
        public int Timeout { get; set; }

        /// <summary>
        /// A Port of -1 equals its DefaultValue and so is not written to XML. Reading such XML back
        /// leaves whatever Port the derived constructor set.
        /// </summary>
        [XmlAttribute]
        [DataMember]
        [DefaultValue(DefaultPort)]
        public int Port { get; set; }

        #endregion
    }
}
