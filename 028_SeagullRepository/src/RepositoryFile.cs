/*
 * Defines the operations every storage's file class implements, with convenience overloads that
 * only forward a null cancellation token so subclasses implement a single signature each. FromPath
 * turns a path string into the matching subclass: fixed prefixes map straight to a class, while
 * cloud-style prefixes are resolved by the account type the string names.
 */
using System;
using System.Text;
using System.Threading;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Repositories.AmazonS3;
using Seagull.Repository.Repositories.Dropbox;
using Seagull.Repository.Repositories.FileSystem;
using Seagull.Repository.Repositories.Ftp;
using Seagull.Repository.Repositories.Librarian;
using Seagull.Repository.Repositories.OneDrive;
using Seagull.Repository.Repositories.SFTP;
using Seagull.Repository.Repositories.WebDav;
using Seagull.Services.StorageSite.Accounts;

namespace Seagull.Repository
{
    /// <summary>
    /// Shared base for stored files: reading, writing, renaming, copying, moving and deleting. The
    /// static factory picks the concrete class from the path prefix, as RepositoryFolder.FromPath
    /// does.
    /// </summary>
    public abstract class RepositoryFile : RepositoryItem
    {
        #region [ Constructors ]

        public RepositoryFile(string name, RepositorySettings settings)
            : base(name, settings)
        {
        }

        #endregion

        #region [ Properties ]

        /// <summary>
        /// Subclasses may refuse the internal setter; the WebDAV file throws NotSupportedException.
        /// </summary>
        public abstract RepositoryFileInfo FileInfo { get; internal set; }

        public abstract string Comment { get; }

        public abstract bool Hidden { get; internal set; }

        /// <summary>
        /// The path name of the target this file resolves to.
        /// </summary>
        public abstract string TargetName { get; }

        #endregion

        #region [ Methods ]

        public abstract void Refresh(CancellationToken? cancelToken);

        public byte[] ReadAllBytes()
        {
            return ReadAllBytes(null);
        }

        public abstract byte[] ReadAllBytes(CancellationToken? cancelToken);

        public string ReadAllText(Encoding encoding)
        {
            return ReadAllText(encoding, null);
        }

        /// <summary>
        /// shareRead defaults to true when callers omit it.
        /// </summary>
        public abstract string ReadAllText(Encoding encoding, CancellationToken? cancelToken, bool shareRead = true);

        public void WriteAllText(string data, Encoding encoding)
        {
            WriteAllText(data, encoding, null);
        }

        public abstract void WriteAllText(string data, Encoding encoding, CancellationToken? cancelToken);

        public void WriteAllBytes(byte[] data)
        {
            WriteAllBytes(data, null);
        }

        public abstract void WriteAllBytes(byte[] data, CancellationToken? cancelToken);

        public abstract void AppendText(string data, Encoding encoding, CancellationToken? cancelToken);

        public void AppendBytes(byte[] data)
        {
            AppendBytes(data, null);
        }

        public abstract void AppendBytes(byte[] data, CancellationToken? cancelToken);

        /// <summary>
        /// Gives the file a new name (or path) and returns its new full name.
        /// </summary>
        public abstract string Rename(string newFileName, CancellationToken? cancelToken, bool overwrite);

        /// <summary>
        /// Returns the object for the destination, which callers use instead of this one.
        /// </summary>
        public abstract RepositoryFile CopyTo(string destination, bool overwrite, CancellationToken? cancelToken);

        public abstract void MoveTo(string destination, bool overwrite, CancellationToken? cancelToken);

        public abstract void Delete(CancellationToken? cancelToken);

        /// <summary>
        /// Storages without locking throw NotSupportedException instead of returning false.
        /// </summary>
        public abstract bool Lock();

        public abstract void Unlock();

        #endregion

        #region [ Static Methods ]

        public static RepositoryFile FromPath(string uriString)
        {
            return FromPath(uriString, null);
        }

        /// <summary>
        /// Picks the file class from the path prefix, checked in this order. A path with no known
        /// prefix is treated as a local file system path.
        /// </summary>
        public static RepositoryFile FromPath(string uriString, RepositorySettings settings)
        {
            // Null and empty strings are both rejected, and the exception carries no parameter
            // name.
            if (string.IsNullOrEmpty(uriString))
                throw new ArgumentNullException();

            if (Path.HasFilePrefix(uriString))
            {
                return new FileSystem_File(new Uri(uriString).LocalPath, settings);
            }
            if (Path.HasLibPrefix(uriString))
            {
                return new Librarian_File(uriString, settings);
            }
            if (Path.HasFTPPrefix(uriString))
            {
                return new Ftp_File(uriString, settings);
            }
            if (Path.HasSFTPPrefix(uriString))
            {
                return new SFTP_File(uriString, settings);
            }
            // These five prefixes share one branch because the class follows the account type
            // found for the string, not the prefix alone.
            if (Path.HasDropboxPrefix(uriString) || Path.HasWebDavPrefix(uriString) || Path.HasAmazonS3Prefix(uriString) || Path.HasOneDrivePrefix(uriString) || Path.HasCloudPrefix(uriString))
            {
                switch (Repository.GetCloudAccountType(uriString))
                {
                    case StorageAccountType.AmazonS3:
                        return new AmazonS3_File(uriString, settings);
                    case StorageAccountType.Dropbox:
                        return new Dropbox_File(uriString, settings);
                    case StorageAccountType.OneDrive:
                        return new OneDrive_File(uriString, settings);
                    case StorageAccountType.WebDav:
                        return new WebDav_File(uriString, settings);
                    default:
                        // An account type with no file class here is refused with a
                        // RepositoryException naming the account.
                        throw new RepositoryException("Unknown cloud account {0}", Repository.GetAccountNameFromUriString(uriString));
                }
            }
            // Any string without a known prefix is passed through unchanged as a file system path,
            // unlike the file-URI case above.
            return new FileSystem_File(uriString, settings);
        }

        #endregion
    }
}
