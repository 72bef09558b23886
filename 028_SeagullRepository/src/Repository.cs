using System;
using System.Threading;
using Seagull.CloudStorage;
using Seagull.Repository.Repositories.SFTP;
using Seagull.Repository.Repositories.WebDav;
using Seagull.Services.StorageSite.Accounts;

namespace Seagull.Repository
{
    /// <summary>
    /// A storage opened at a root folder, for listing what is in it.
    /// </summary>
    public class Repository : IDisposable
    {
        protected RepositoryFolder _rootFolder;

        /// <summary>
        /// Subclasses set _rootFolder to the folder at the path.
        /// </summary>
        protected Repository(string path)
        {
        }

        /// <summary>
        /// Opens the storage of the path at that folder.
        /// </summary>
        public static Repository CreateInstance(string path, RepositorySettings settings)
        {
            if (Path.HasSFTPPrefix(path))
            {
                return new SFTP_Repository(path, settings);
            }
            if (Path.HasWebDavPrefix(path))
            {
                return new WebDav_Repository(path, settings);
            }
            return new Repository(path) { _rootFolder = RepositoryFolder.FromPath(path, settings) };
        }

        public RepositoryFolderCollection GetFolders(CancellationToken? cancelToken)
        {
            return _rootFolder.GetFolders(cancelToken);
        }

        public RepositoryFileCollection GetFiles(CancellationToken? cancelToken)
        {
            return _rootFolder.GetFiles(cancelToken);
        }

        /// <summary>
        /// The kind of the storage-site account a cloud path names ("cloud://Shop/..." →
        /// the kind of account "Shop"); Unknown when there is no such account.
        /// </summary>
        public static StorageAccountType GetCloudAccountType(string uriString)
        {
            StorageAccount account = CloudAccounts.GetAccount(GetAccountNameFromUriString(uriString));
            return account == null ? StorageAccountType.Unknown : account.AccountType;
        }

        public static string GetAccountNameFromUriString(string uriString)
        {
            return CloudAccounts.GetAccountNameFromUriString(uriString);
        }

        public void Dispose()
        {
            _rootFolder = null;
        }
    }
}
