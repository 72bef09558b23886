/*
 * An SFTP account that adds a PrivateKeyFile string to the hosted fields and reports SFTP as its
 * account type.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using Seagull.Framework.Configuration;
using System.Xml.Serialization;

namespace Seagull.Services.StorageSite.Accounts
{
	[Serializable]
	[DataContract]
	public class SFtpStorageAccount : HostedStorageAccount
	{
        const int DefaultSFTPPort = 22;

        /// <summary>
        /// Replaces the base Port of -1 with 22 after the base constructor has run. PrivateKeyFile
        /// starts empty, which matches its DefaultValue, so it is left out of the XML.
        /// </summary>
        public SFtpStorageAccount()
            : base()
        {
            PrivateKeyFile = string.Empty;
            Port = DefaultSFTPPort;
        }

        #region Properties

        [XmlAttribute]
        [DataMember]
        [DefaultValue("")]
        public string PrivateKeyFile { get; set; }

        [XmlIgnore]
        public override StorageAccountType AccountType
        {
            get
            {
                return StorageAccountType.SFTP;
            }
        }

        #endregion
    }
}
