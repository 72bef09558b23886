/*
 * An FTP account built on HostedStorageAccount that adds anonymous, secured and passive-mode
 * switches and reports FTP as its account type.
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
    public class FtpStorageAccount : HostedStorageAccount
    {
        const int DefaultFTPPort = 21;

        /// <summary>
        /// The base constructor runs first and sets Port to -1, then this one replaces it with 21.
        /// A new FtpStorageAccount therefore has Port 21 and passive mode on, with anonymous and
        /// secured FTP off.
        /// </summary>
        public FtpStorageAccount()
        {
            AnonymousEnabled = false;
            UseSecuredFTP = false;
            Port = DefaultFTPPort;
            UsePassiveMode = true;
        }

        #region Properties

        [XmlAttribute]
        [DataMember]
        [DefaultValue(false)]
        public bool AnonymousEnabled { get; set; }

        [XmlAttribute]
        [DataMember]
        [DefaultValue(false)]
        public bool UseSecuredFTP { get; set; }

        [XmlAttribute]
        [DataMember]
        [DefaultValue(true)]
        public bool UsePassiveMode { get; set; }

        [XmlIgnore]
        public override StorageAccountType AccountType
        {
            get
            {
                return StorageAccountType.FTP;
            }
        }
        #endregion
    }
}
