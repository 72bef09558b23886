/*
 * Models a token-based cloud storage account whose provider is chosen by Type, and AccountType
 * turns that choice into the shared StorageAccountType. Both constructors set the same defaults:
 * not authenticated, empty AccessToken and DisplayName, and CheckCRL and CheckOCSP on.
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
    public class CloudStorageAccount : StorageAccount
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. This one leaves Type as Unknown,
        /// so the account reports AccountType Unknown until Type is set or read from XML.
        /// </summary>
        public CloudStorageAccount()
        {
            Type = CloudStorageAccountType.Unknown;
            IsAuthenticated = false;
            AccessToken = string.Empty;
            DisplayName = string.Empty;
            CheckCRL = true;
            CheckOCSP = true;
        }

        public CloudStorageAccount(CloudStorageAccountType type)
        {
            Type = type;
            IsAuthenticated = false;
            AccessToken = string.Empty;
            DisplayName = string.Empty;
            CheckCRL = true;
            CheckOCSP = true;
        }

        #region Properties

        [DataMember]
        public bool IsAuthenticated { set; get; }

        [DataMember]
        public CloudStorageAccountType Type { get; set; }

        [XmlIgnore]
        public override StorageAccountType AccountType
        {
            get
            {
                // Any Type value without a case here, Unknown included, falls through to
                // StorageAccountType.Unknown. A new provider therefore needs a member in both
                // enums and a case here.
                switch (Type)
                {
                    case CloudStorageAccountType.Dropbox:
                        return StorageAccountType.Dropbox;
                    case CloudStorageAccountType.OneDrive:
                        return StorageAccountType.OneDrive;
                }
                return StorageAccountType.Unknown;
            }
        }

        /// <summary>
        /// XmlSerializer leaves out an attribute whose value equals its DefaultValue, so an empty
        /// token is not written and the constructor's empty string is what a reader gets back.
        /// </summary>
        [DataMember]
        [DefaultValue("")]
        [XmlAttribute]
        public string AccessToken { get; set; }

        [DataMember]
        [DefaultValue("")]
        [XmlAttribute]
        public string DisplayName { get; set; }

        [XmlAttribute]
        [DataMember]
        [DefaultValue(true)]
        public bool CheckCRL { get; set; }

        [XmlAttribute]
        [DataMember]
        [DefaultValue(true)]
        public bool CheckOCSP { get; set; }

        #endregion
    }

    [Serializable]
    [DataContract]
    public enum CloudStorageAccountType
    {
        [EnumMember]
        Unknown,

        [EnumMember]
        Dropbox,

        [EnumMember]
        OneDrive,
    }
}
