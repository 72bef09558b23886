/*
 * A WebDav account on HostedStorageAccount. It adds a secure-connection switch and the same
 * CheckCRL and CheckOCSP flags as CloudStorageAccount, and reports WebDav as its account type.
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
    public class WebDavStorageAccount : HostedStorageAccount
    {
        const int DefaultWebDavPort = 80;

        /// <summary>
        /// Replaces the base Port of -1 with 80 after the base constructor has run. Turning on
        /// UseSecureConnection does not change Port here, so it stays 80 unless it is set.
        /// </summary>
        public WebDavStorageAccount()
            : base()
        {
            UseSecureConnection = false; // use HTTPS or not
            Port = DefaultWebDavPort;
            CheckCRL = true;
            CheckOCSP = true;
        }

        #region Properties

        [XmlAttribute]
        [DataMember]
        [DefaultValue(false)]
        public bool UseSecureConnection { get; set; }

        [XmlAttribute]
        [DataMember]
        [DefaultValue(true)]
        public bool CheckCRL { get; set; }

        [XmlAttribute]
        [DataMember]
        [DefaultValue(true)]
        public bool CheckOCSP { get; set; }

        [XmlIgnore]
        public override StorageAccountType AccountType
        {
            get
            {
                return StorageAccountType.WebDav;
            }
        }
        #endregion
    }
}
