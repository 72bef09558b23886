/*
 * Abstract base for every storage account. It carries the account names and a virtual AccountType,
 * and writes itself out through Serializer.ToString. FromXML turns XML back into the right derived
 * class by trying each StorageAccount class loaded in the current AppDomain.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

using Seagull.Framework.Configuration;
using Seagull.Framework.Encryption;
using Seagull.Framework.Serialization;

namespace Seagull.Services.StorageSite.Accounts
{
    [Serializable]
    [DataContract]
    public abstract class StorageAccount
    {
        public StorageAccount()
        {
            AccountName = string.Empty;
        }

        [XmlAttribute]
        [DataMember]
        [DefaultValue("")]
        public string AccountName { get; set; }

        [XmlAttribute]
        [DataMember]
        [DefaultValue("")]
        public string UrlAccountName { get; set; }

        [XmlIgnore]
        public virtual StorageAccountType AccountType
        {
            get
            {
                return StorageAccountType.Unknown;
            }
        }
        //using XML Serialization
        public virtual string ToXML()
        {
            return Serializer.ToString(this);
        }

        public static StorageAccount FromXML(string xml)
        {
            if (String.IsNullOrEmpty(xml))
            {
                throw new ArgumentException("The xml string must not be empty or null.");
            }
            // Every loaded assembly is scanned on each call, so derived types from newly loaded
            // assemblies are found without any registration.
            var assemblyTypes = AppDomain.CurrentDomain.GetAssemblies().SelectMany(s => s.GetTypes());
            var types = assemblyTypes.Where(t => typeof(StorageAccount).IsAssignableFrom(t) && t.IsClass && !t.IsGenericType).ToArray();
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                foreach (Type t in types)
                {
                    var ser = new XmlSerializer(t);
                    // CanDeserialize checks whether the root element matches the serializer's
                    // type, for example an element named FtpStorageAccount. The first matching
                    // type in enumeration order is the one used.
                    if (ser.CanDeserialize(reader))
                    {
                        return (StorageAccount)ser.Deserialize(reader);
                    }
                }
            }
            // Null, not an exception, is returned when no loaded type accepts the root element.
            return null;
        }
    }

    public enum StorageAccountType
    {
        /// <summary>
        /// Only Dropbox is numbered explicitly, and the rest follow in order: FTP is 2, SFTP 3,
        /// OneDrive 4, AmazonS3 5 and WebDav 6. Reordering the members changes these values.
        /// </summary>
        Unknown = 0,
        Dropbox = 1,
        FTP,
        SFTP,
        OneDrive,
        AmazonS3,
        WebDav
    }
}
