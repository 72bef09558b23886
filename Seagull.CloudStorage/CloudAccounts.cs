using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Seagull.Services.StorageSite.Accounts;

namespace Seagull.CloudStorage
{
    /// <summary>
    /// The storage accounts of the storage site, by name. They are read from the account list the
    /// storage site keeps on this machine (%ProgramData%\Seagull\Services\CloudStorage\Accounts.xml).
    /// A path names its account after the scheme: "dropbox://MyAccount/Labels/a.btw".
    /// </summary>
    public static class CloudAccounts
    {
        private static readonly Type[] _accountTypes =
        {
            typeof(CloudStorageAccount), typeof(FtpStorageAccount), typeof(SFtpStorageAccount), typeof(AmazonS3StorageAccount), typeof(WebDavStorageAccount)
        };

        /// <summary>
        /// The file that holds the account list.
        /// </summary>
        public static string AccountsFilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "Seagull", "Services", "CloudStorage", "Accounts.xml");
            }
        }

        /// <summary>
        /// The account whose URL name or name is <paramref name="accountName"/> (case ignored); null
        /// when there is none or no account list.
        /// </summary>
        public static StorageAccount GetAccount(string accountName)
        {
            if (string.IsNullOrWhiteSpace(accountName) || !File.Exists(AccountsFilePath))
            {
                return null;
            }

            List<StorageAccount> accounts;
            using (FileStream stream = File.OpenRead(AccountsFilePath))
            {
                accounts = (List<StorageAccount>)new XmlSerializer(typeof(List<StorageAccount>), _accountTypes).Deserialize(stream);
            }

            // A WebDAV path may name its server instead of its account.
            return accounts.FirstOrDefault(a => string.Equals(a.UrlAccountName, accountName, StringComparison.OrdinalIgnoreCase))
                ?? accounts.FirstOrDefault(a => string.Equals(a.AccountName, accountName, StringComparison.OrdinalIgnoreCase))
                ?? accounts.OfType<WebDavStorageAccount>().FirstOrDefault(a => string.Equals(a.Host, accountName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The account of a path of the form "scheme://account/..." ("amazon://Shop/bucket/a.btw"
        /// gives "Shop"), unescaped; an empty string when the path has none.
        /// </summary>
        public static string GetAccountNameFromUriString(string uriString)
        {
            if (string.IsNullOrEmpty(uriString))
            {
                return string.Empty;
            }

            int start = uriString.IndexOf("://", StringComparison.Ordinal);
            if (start < 0)
            {
                return string.Empty;
            }

            start += 3;
            int end = uriString.IndexOfAny(new[] { '/', '?' }, start);
            string name = end < 0 ? uriString.Substring(start) : uriString.Substring(start, end - start);
            return Uri.UnescapeDataString(name);
        }

        /// <summary>
        /// The path of a "scheme://account/path" string below its account ("/path"), unescaped;
        /// "/" for the account itself.
        /// </summary>
        public static string GetPathFromUriString(string uriString)
        {
            int start = uriString.IndexOf("://", StringComparison.Ordinal);
            int slash = start < 0 ? -1 : uriString.IndexOf('/', start + 3);
            if (slash < 0)
            {
                return "/";
            }

            string path = uriString.Substring(slash);
            int query = path.IndexOf('?');
            return Uri.UnescapeDataString(query < 0 ? path : path.Substring(0, query));
        }

        /// <summary>
        /// The access token of an authorized cloud drive account.
        /// </summary>
        internal static CloudStorageAccount GetAuthorizedCloudAccount(string accountName, CloudStorageAccountType type)
        {
            var account = GetAccount(accountName) as CloudStorageAccount;
            if (account == null || account.Type != type)
            {
                throw new InvalidOperationException(string.Format("There is no {0} account named \"{1}\".", type, accountName));
            }

            if (!account.IsAuthenticated || string.IsNullOrEmpty(account.AccessToken))
            {
                throw new UnauthorizedAccessException(string.Format("The {0} account \"{1}\" is not authorized.", type, accountName));
            }

            return account;
        }
    }
}
