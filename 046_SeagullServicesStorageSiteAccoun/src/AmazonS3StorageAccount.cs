/*
 * Describes an Amazon S3 account as an IDKey plus an EncryptedString SecretKey, and reports
 * AmazonS3 as its account type.
 */
using System;
using System.Runtime.Serialization;

using Seagull.Framework.Configuration;
using Seagull.Framework.Encryption;
using System.Xml.Serialization;

namespace Seagull.Services.StorageSite.Accounts
{
    [Serializable]
    [DataContract]
    public class AmazonS3StorageAccount : StorageAccount
    {
        /// <summary>
        /// There is no constructor, so IDKey and SecretKey stay null until they are set or
        /// deserialized.
        /// </summary>
        [XmlElement]
        [DataMember]
        public string IDKey { get; set; }

        [XmlElement]
        [DataMember]
        public EncryptedString SecretKey { get; set; }

        [XmlIgnore]
        public override StorageAccountType AccountType
        {
            get
            {
                return StorageAccountType.AmazonS3;
            }
        }
    }
}
