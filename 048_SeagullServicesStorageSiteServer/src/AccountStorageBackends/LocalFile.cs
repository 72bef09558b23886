/*
 * Storage accounts are kept in one XML file as a serialized list of StorageAccount, including the
 * five listed derived account types. The file path is a static field, so every instance shares it.
 * It defaults to a path under the common application data folder, and the path constructor or
 * AccountsFile changes it for all instances. Load returns an empty dictionary when the file is
 * missing. Save rewrites the whole file.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Seagull.Services.StorageSite.Accounts;

namespace Seagull.Services.StorageSite.Server.AccountStorageBackends
{
    public class LocalFile : IAccountStorageBackend
    {
        /// <summary>
        /// Runs once before first use and sets the default path, so the path constructor or setter
        /// can later replace it.
        /// </summary>
        static LocalFile()
        {
            _storageFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                            "Seagull", "Services", "CloudStorage", "Accounts.xml");
        }

        public LocalFile()
        {
        }

        public LocalFile(string filePath)
        {
            // Because the field is static, this changes the path for every LocalFile instance.
            _storageFilePath = filePath;
        }

        private static string _storageFilePath;
        public string AccountsFile
        {
            get { return _storageFilePath; }
            set
            {
                // Null or whitespace values are ignored, keeping the current path.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    _storageFilePath = value;
                }
            }
        }

        public ConcurrentDictionary<string, StorageAccount> Load()
        {
            var accounts = new ConcurrentDictionary<string, StorageAccount>();

            var accountsType = typeof(List<StorageAccount>);
            // The extra types let the serializer handle elements of these derived account classes;
            // a derived type not listed here cannot be serialized.
            var xmlSerializer = new XmlSerializer(accountsType, new[]{typeof(CloudStorageAccount), typeof(FtpStorageAccount), typeof(SFtpStorageAccount), typeof(AmazonS3StorageAccount), typeof(WebDavStorageAccount)});

            // A missing file yields an empty dictionary rather than null.
            if (File.Exists(_storageFilePath))
            {
                List<StorageAccount> storageAccounts = null;

                using (var reader = new StreamReader(_storageFilePath))
                {
                    storageAccounts = xmlSerializer.Deserialize(reader) as List<StorageAccount>;
                }

                foreach (var storageAccount in storageAccounts)
                {
                    // Falls back to AccountName when no URL name was stored.
                    if(string.IsNullOrEmpty(storageAccount.UrlAccountName))
                    {
                        storageAccount.UrlAccountName = storageAccount.AccountName;
                    }
                    // Keyed by the URL name, as the service adds accounts; a repeated name keeps
                    // the last account.
                    accounts[storageAccount.UrlAccountName] = storageAccount;
                }
            }

            return accounts;
        }

        public void Save(ConcurrentDictionary<string, StorageAccount> accounts)
        {
            var accountsType = typeof(List<StorageAccount>);
            var xmlSerializer = new XmlSerializer(accountsType, new[] { typeof(CloudStorageAccount), typeof(FtpStorageAccount), typeof(SFtpStorageAccount), typeof(AmazonS3StorageAccount), typeof(WebDavStorageAccount) }); 

            var storageFolder = Path.GetDirectoryName(_storageFilePath);

            // The folder is created if needed, so the first Save works on a fresh machine.
            if(!Directory.Exists(storageFolder))
            {
                Directory.CreateDirectory(storageFolder);
            }
            // StreamWriter replaces any existing file contents.
            using (var writer = new StreamWriter(_storageFilePath))
            {
                xmlSerializer.Serialize(writer, accounts.Values.ToList());
            }
        }

        /// <summary>
        /// Never assigned inside this class.
        /// </summary>
        public Exception Errors { get; set; }
    }
}
