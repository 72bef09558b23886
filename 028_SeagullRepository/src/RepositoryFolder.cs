using System.Threading;
using System;
using Seagull.Services.StorageSite.Accounts;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Repositories.FileSystem;
using Seagull.Repository.Repositories.Librarian;
using Seagull.Repository.Repositories.Ftp;
using Seagull.Repository.Repositories.SFTP;
using Seagull.Repository.Repositories.Dropbox;
using Seagull.Repository.Repositories.WebDav;
using Seagull.Repository.Repositories.AmazonS3;
using Seagull.Repository.Repositories.OneDrive;

namespace Seagull.Repository
{
    /// <summary>
    /// Shared base for stored folders: listing, moving, deleting and creating. The static factories
    /// pick the concrete class from the path prefix.
    /// </summary>
    public abstract class RepositoryFolder : RepositoryItem
    {
        #region [ Constructors ]

        /// <summary>
        /// Initializes an instance of a Repository Folder item using the provided name and <see cref="RepositorySettings"/> object
        /// </summary>
        /// <param name="name">The repository item name, or uriString</param>
        /// <param name="settings">The repository settings to interact with the repository item</param>
        public RepositoryFolder(string name, RepositorySettings settings)
            : base(name, settings)
        { }

        #endregion

        #region [ Public Methods ]

        /// <summary>
        /// Gets a collection of <see cref="RepositoryFolder" /> representing all sub-Repository Folders within this repository object
        /// </summary>
        public RepositoryFolderCollection GetFolders()
        {
            return GetFolders(null);
        }

        /// <summary>
        /// After this function completes, the contents of the target repository will be refreshed
        /// </summary>
        public abstract void Refresh(CancellationToken? cancelToken);

        public abstract RepositoryFolderCollection GetFolders(CancellationToken? cancelToken);

        public RepositoryFileCollection GetFiles()
        {
            return GetFiles((CancellationToken?)null);
        }

        public RepositoryFileCollection GetFiles(IRepositoryFilter filter)
        {
            return GetFiles(filter, null);
        }

        public RepositoryFileCollection GetFiles(string searchPattern)
        {
            return GetFiles(searchPattern, null);
        }

        public abstract RepositoryFileCollection GetFiles(CancellationToken? cancelToken);

        public abstract RepositoryFileCollection GetFiles(IRepositoryFilter filter, CancellationToken? cancelToken);

        /// <summary>
        /// Gets a collection of <see cref="RepositoryFile" /> representing all files in this repository object
        /// </summary>
        public abstract RepositoryFileCollection GetFiles(string searchPattern, CancellationToken? cancelToken);

        /// <summary>
        /// Moves this repository item to the supplied destination, overwriting any existing file at that destination, if specified
        /// </summary>
        /// <param name="destination">The Uri of the destination to move this repository object to</param>
        public void MoveTo(string destination, bool overwrite)
        {
            MoveTo(destination, overwrite, null);
        }

        public abstract void MoveTo(string destination, bool overwrite, CancellationToken? cancelToken);

        /// <summary>
        /// Delete this repository item
        /// </summary>
        public abstract void Delete(bool recursive);

        public abstract void Create();
        
        public abstract RepositoryFolderInfo DirectoryInfo { get; internal set; }

        #endregion

        #region [ Static Methods ]

        public static RepositoryFolder FromPath(string uriString)
        {
            return FromPath(uriString, null);
        }

        /// <summary>
        /// Picks the folder class from the path prefix, checked in this order. A path with no known
        /// prefix is treated as a local file system path.
        /// </summary>
        public static RepositoryFolder FromPath(string uriString, RepositorySettings settings)
        {
            // An empty string also throws ArgumentNullException, with no parameter name.
            if (string.IsNullOrEmpty(uriString))
                throw new ArgumentNullException();

            if (Path.HasFilePrefix(uriString))
            {
                var uri = new Uri(uriString);
                return new FileSystem_Folder(uri.LocalPath, settings);
            }
            else if (Path.HasLibPrefix(uriString))
            {
                return new Librarian_Folder(uriString, settings);
            }
            else if (Path.HasFTPPrefix(uriString))
            {
                return new Ftp_Folder(uriString, settings);
            }
            else if (Path.HasSFTPPrefix(uriString))
            {
                return new SFTP_Folder(uriString, settings);
            }
            else if (Path.HasDropboxPrefix(uriString) || Path.HasWebDavPrefix(uriString) || Path.HasAmazonS3Prefix(uriString) || Path.HasOneDrivePrefix(uriString) || Path.HasCloudPrefix(uriString))
            {
                // Get account type from the account name
                var accountType = Repository.GetCloudAccountType(uriString);
                // For cloud prefixes the account's type, not the prefix used, decides the class.
                // An account of any other type throws RepositoryException.
                switch (accountType)
                {
                    case StorageAccountType.AmazonS3:
                        return new AmazonS3_Folder(uriString, settings);
                    case StorageAccountType.Dropbox:
                        return new Dropbox_Folder(uriString, settings);
                    case StorageAccountType.OneDrive:
                        return new OneDrive_Folder(uriString, settings);
                    case StorageAccountType.WebDav:
                        return new WebDav_Folder(uriString, settings);
                    default:
                        throw new RepositoryException("Unknown cloud account {0}", Repository.GetAccountNameFromUriString(uriString));
                }
            }
            else
            {
                return new FileSystem_Folder(uriString, settings);
            }
        }
        /// <summary>
        /// Same prefix mapping as FromPath, but a storage-named cloud prefix alone picks the class
        /// ("cloud://" goes by the account's type, as in FromPath), and Create runs before the
        /// folder is returned. If Create throws, no folder is returned.
        /// </summary>
        public static RepositoryFolder NewFolder(string uriString, RepositorySettings settings)
        {
            if (string.IsNullOrEmpty(uriString))
                throw new ArgumentNullException();

            RepositoryFolder retVal;
            if (Path.HasFilePrefix(uriString))
            {
                var uri = new Uri(uriString);
                retVal = new FileSystem_Folder(uri.LocalPath, settings);
                retVal.Create();
                return retVal;
            }
            else if (Path.HasLibPrefix(uriString))
            {
                retVal = new Librarian_Folder(uriString, settings);
                retVal.Create();
                return retVal;
            }
            else if (Path.HasFTPPrefix(uriString))
            {
                retVal = new Ftp_Folder(uriString, settings);
                retVal.Create();
                return retVal;
            }
            else if (Path.HasSFTPPrefix(uriString))
            {
                retVal = new SFTP_Folder(uriString, settings);
                retVal.Create();
                return retVal;
            }
            else if (Path.HasDropboxPrefix(uriString))
            {
                retVal = new Dropbox_Folder(uriString, settings);
                retVal.Create();
                return retVal;
            }
            else if (Path.HasWebDavPrefix(uriString))
            {
                retVal = new WebDav_Folder(uriString, settings);
                retVal.Create();
                return retVal;
            }
            else if (Path.HasAmazonS3Prefix(uriString))
            {
                retVal = new AmazonS3_Folder(uriString, settings);
                retVal.Create();
                return retVal;
            }
            else if (Path.HasOneDrivePrefix(uriString))
            {
                retVal = new OneDrive_Folder(uriString, settings);
                retVal.Create();
                return retVal;
            }
            else if (Path.HasCloudPrefix(uriString))
            {
                retVal = FromPath(uriString, settings);
                retVal.Create();
                return retVal;
            }
            else
            {
                retVal = new FileSystem_Folder(uriString, settings);
                retVal.Create();
                return retVal;
            }
        }
        #endregion
        #region [ Virtual Methods ]

        /// <summary>
        /// Provides additional information about the content in the repository object being viewed
        /// </summary>
        /// <param name="formatter">The class used to format the document information before it is returned for display.</param>
        public virtual string GenerateFolderInformation(IDocumentInformationFormatter formatter)
        {
            // Without a formatter the result is an empty string.
            if (formatter != null)
            {
                return formatter.GenerateDocumentInformation(this);
            }

            return string.Empty;
        }


        #endregion
    }
}
