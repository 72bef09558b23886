/*
 * Lists, creates, moves and deletes a folder of a Dropbox account through a SeagullDropboxClient.
 * It also holds the helpers shared with Dropbox_File: NewClient makes a client from a path's
 * account name, and Call turns client failures into repository exceptions. SetPath normalises the
 * account-relative path, with "/" standing for the account root, and rebuilds FullName and Name;
 * the root is handled apart in DirectoryInfo and Exists. Child folders and files are built on the
 * same client and scheme prefix as this folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using SBDataStorage;
using SBDropboxDataStorage;
using Seagull.CloudStorage;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Properties;

namespace Seagull.Repository.Repositories.Dropbox
{
    /// <summary>
    /// A folder of a Dropbox account of the storage site ("dropbox://account/Labels", or
    /// "cloud://account/Labels").
    /// </summary>
    internal class Dropbox_Folder : RepositoryFolder
    {
        private readonly SeagullDropboxClient _client;
        private string _prefix;
        private string _path;

        public Dropbox_Folder(string path, RepositorySettings settings)
            : this(path, settings, null)
        {
        }

        public Dropbox_Folder(string path, RepositorySettings settings, SeagullDropboxClient client)
            : base(path, settings)
        {
            _client = client ?? NewClient(path);
            SetPath(path);
        }

        public override RepositoryFolderInfo DirectoryInfo
        {
            get
            {
                // For the root an empty folder object is built locally instead of asking the
                // service; any other path must resolve to a folder or the not-found exception
                // follows.
                var folder = _path == "/" ? new TElDropboxDataStorageFolder(string.Empty, string.Empty, false) : Call(() => _client.GetObject(_path)) as TElDropboxDataStorageFolder;
                if (folder == null)
                {
                    throw new RepositoryFolderNotFoundException(Resources.Msg_Repository_FolderNotFound, FullName);
                }
                return new Dropbox_FolderInfo(folder, _client.AccountName, _prefix);
            }
            internal set { throw new NotSupportedException(); }
        }

        public override void Refresh(CancellationToken? cancelToken)
        {
        }

        public override RepositoryFolderCollection GetFolders(CancellationToken? cancelToken)
        {
            var folders = new RepositoryFolderCollection();
            // Each listed folder becomes a child sharing this client, named with this folder's
            // prefix, the account and the child's display path.
            foreach (TElDropboxDataStorageFolder folder in List().OfType<TElDropboxDataStorageFolder>())
            {
                folders.Add(new Dropbox_Folder(_prefix + _client.AccountName + folder.PathDisplay, Settings, _client));
            }
            return folders;
        }

        public override RepositoryFileCollection GetFiles(CancellationToken? cancelToken)
        {
            return GetFiles((IRepositoryFilter)null, cancelToken);
        }

        public override RepositoryFileCollection GetFiles(IRepositoryFilter filter, CancellationToken? cancelToken)
        {
            var files = new RepositoryFileCollection();
            // One listing feeds both the filter and the result; a null filter keeps every file.
            foreach (TElDropboxDataStorageFile entry in List().OfType<TElDropboxDataStorageFile>())
            {
                var file = new Dropbox_File(_prefix + _client.AccountName + entry.PathDisplay, Settings, _client);
                if (filter == null || filter.IsMatch(file))
                {
                    files.Add(file);
                }
            }
            return files;
        }

        /// <summary>
        /// The files whose names match the pattern ('*' and '?', case ignored); all for an empty one.
        /// </summary>
        public override RepositoryFileCollection GetFiles(string searchPattern, CancellationToken? cancelToken)
        {
            // The pattern is escaped, then its escaped '*' and '?' are turned into ".*" and ".";
            // for example "*.btw" becomes "^.*\.btw$", which matches "A.BTW" but not "a.btw.bak".
            Regex pattern = string.IsNullOrEmpty(searchPattern) ? null
                : new Regex("^" + Regex.Escape(searchPattern).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
            var files = new RepositoryFileCollection();
            // Matching is against the file name only, not the full path.
            foreach (RepositoryFile file in GetFiles((IRepositoryFilter)null, cancelToken).Where(f => pattern == null || pattern.IsMatch(f.Name)))
            {
                files.Add(file);
            }
            return files;
        }

        /// <summary>
        /// Moves the folder within its account; a folder already at the destination is replaced
        /// only with <paramref name="overwrite"/>.
        /// </summary>
        public override void MoveTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            // Only the account name is compared, so a move between the dropbox and cloud schemes
            // of one account is allowed; another account throws.
            if (!string.Equals(CloudAccounts.GetAccountNameFromUriString(destination), _client.AccountName, StringComparison.OrdinalIgnoreCase))
            {
                throw new RepositoryException(string.Format(Resources.Msg_FTP_DifferentAuthority, FullName, destination));
            }
            var existing = new Dropbox_Folder(destination, Settings, _client);
            if (existing.Exists(cancelToken))
            {
                if (!overwrite)
                {
                    throw new RepositoryFolderAlreadyExistsException(Resources.Msg_Repository_FolderExists, destination);
                }
                // An existing destination is deleted together with its contents before the move.
                existing.Delete(true);
            }
            Call(() => _client.Move(_path, CloudAccounts.GetPathFromUriString(destination)));
            // Points this object at the destination so later calls act on the moved folder.
            SetPath(destination);
        }

        /// <summary>
        /// Deletes the folder; one that holds items only with <paramref name="recursive"/>.
        /// </summary>
        public override void Delete(bool recursive)
        {
            // The listing check runs only when recursive is false; a recursive delete is a single
            // remote delete of the path.
            if (!recursive && List().Count > 0)
            {
                throw new RepositoryException(string.Format(Resources.Msg_Repository_FolderContainsObjects, FullName));
            }
            Call(() => _client.Delete(_path));
        }

        public override void Create()
        {
            Call(() => _client.CreateFolder(_path));
        }

        public override bool Exists(CancellationToken? cancelToken)
        {
            if (_path == "/")
            {
                // For the root only the account is checked, not any remote object.
                return SeagullDropboxClient.AccountExists(_client.AccountName);
            }
            try
            {
                // Called directly rather than through Call so that a missing path gives false; a
                // file at the path also gives false.
                return _client.GetObject(_path) is TElDropboxDataStorageFolder;
            }
            catch (FileNotFoundException)
            {
                return false;
            }
        }

        public override RepositoryItemPermissions GetPermissions(CancellationToken? cancelToken)
        {
            return Exists(cancelToken) ? RepositoryItemPermissions.Read | RepositoryItemPermissions.Write : RepositoryItemPermissions.None;
        }

        /// <summary>
        /// Dropbox folders are not cached, so there is nothing to release.
        /// </summary>
        public override void CleanUp()
        {
        }

        /// <summary>
        /// Folders have no preview.
        /// </summary>
        public override Image GetPreview(Size thumbnailSize, Color backgroundColor)
        {
            return null;
        }

        private List<TElDropboxDataStorageObject> List()
        {
            var items = new TElDataStorageObjectList();
            Call(() => _client.List(_path, items));
            // Keeps only the Dropbox objects of the listing whose Exists() is true, in listing
            // order.
            return items.Objects.OfType<TElDropboxDataStorageObject>().Where(o => o.Exists()).ToList();
        }

        private void SetPath(string path)
        {
            _prefix = Path.HasCloudPrefix(path) ? "cloud://" : "dropbox://";
            _path = CloudAccounts.GetPathFromUriString(path).TrimEnd('/');
            _path = _path.Length == 0 ? "/" : _path;
            FullName = _prefix + _client.AccountName + (_path == "/" ? "/" : _path);
            Name = Path.GetDirectoryName(FullName);
        }

        internal static SeagullDropboxClient NewClient(string path)
        {
            string accountName = SeagullDropboxClient.GetAccountNameFromUriString(path);
            // A path without an account name cannot be served, so it fails before any client
            // exists.
            if (string.IsNullOrWhiteSpace(accountName))
            {
                throw new ArgumentException(Resources.Msg_DropboxAccount_NoAccountName);
            }
            return new SeagullDropboxClient { AccountName = accountName };
        }

        /// <summary>
        /// A missing path throws RepositoryFileNotFoundException; other failures of the account or
        /// the web API throw RepositoryException.
        /// </summary>
        internal static T Call<T>(Func<T> func)
        {
            // FileNotFoundException is caught ahead of the IOException case, since it derives from
            // IOException and would otherwise become a plain RepositoryException.
            try
            {
                return func();
            }
            catch (FileNotFoundException ex)
            {
                throw new RepositoryFileNotFoundException(ex.Message, ex);
            }
            catch (Exception ex) when (ex is IOException || ex is System.Net.WebException || ex is InvalidOperationException || ex is UnauthorizedAccessException)
            {
                // Only the four listed types are wrapped; any other exception passes through
                // unchanged.
                throw new RepositoryException(ex.Message, ex);
            }
        }

        internal static void Call(Action action)
        {
            // Runs the action through the generic version, returning null only to reuse its
            // exception mapping.
            Call<object>(() =>
            {
                action();
                return null;
            });
        }
    }
}
