/*
 * Represents a folder of a OneDrive account through its own SeagullOneDriveClient, bound to the
 * account named in the path. The path is split into three parts: the scheme prefix as given, the
 * account, and a drive path that is '/' for the root. Child full names are rebuilt from these
 * three parts. Nothing is cached: every listing, existence check and change asks the drive again.
 * All client calls except the one in Exists go through Call, which turns client failures into
 * repository exceptions. Moving is limited to renaming within the same parent and account.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Seagull.CloudStorage;
using Seagull.CloudStorage.OneDrive;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Properties;

namespace Seagull.Repository.Repositories.OneDrive
{
    /// <summary>
    /// A folder of a OneDrive account of the storage site ("onedrive://account/Labels", or
    /// "cloud://account/Labels").
    /// </summary>
    internal class OneDrive_Folder : RepositoryFolder
    {
        /// <summary>
        /// Client for the account taken from the path. The account stays the same even after
        /// MoveTo.
        /// </summary>
        private readonly SeagullOneDriveClient _client;
        private string _prefix;
        /// <summary>
        /// Drive path without a trailing '/', or '/' for the root.
        /// </summary>
        private string _path;

        public OneDrive_Folder(string path, RepositorySettings settings)
            : base(path, settings)
        {
            _client = new SeagullOneDriveClient { AccountName = SeagullOneDriveClient.GetAccountNameFromUriString(path) };
            // A path without an account cannot be addressed, so construction fails at once.
            if (string.IsNullOrWhiteSpace(_client.AccountName))
            {
                throw new RepositoryException(Resources.Msg_FilePath_Invalid, path);
            }
            SetPath(path);
        }

        public override RepositoryFolderInfo DirectoryInfo
        {
            // The root has no drive item and gets empty details. Other folders fetch their item,
            // which fails when the item is missing or is a file.
            get { return _path == "/" ? new OneDrive_FolderInfo() : new OneDrive_FolderInfo(Folder(), _client.AccountName, _prefix); }
            internal set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Nothing is cached here, so there is nothing to reload.
        /// </summary>
        public override void Refresh(CancellationToken? cancelToken)
        {
        }

        public override RepositoryFolderCollection GetFolders(CancellationToken? cancelToken)
        {
            var folders = new RepositoryFolderCollection();
            foreach (SeagullOneDriveFile folder in Children().Where(c => c.IsFolder))
            {
                folders.Add(new OneDrive_Folder(_prefix + _client.AccountName + folder.Path, Settings));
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
            foreach (SeagullOneDriveFile child in Children().Where(c => !c.IsFolder))
            {
                // Each file gets the listed item and this folder's client, so it needs no second
                // lookup.
                var file = new OneDrive_File(child, _prefix, _client, Settings);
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
            // '*.btw' becomes '^.*\.btw$', matched against each file name and ignoring case; an
            // empty or null pattern keeps every file.
            Regex pattern = string.IsNullOrEmpty(searchPattern) ? null
                : new Regex("^" + Regex.Escape(searchPattern).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
            var files = new RepositoryFileCollection();
            foreach (RepositoryFile file in GetFiles((IRepositoryFilter)null, cancelToken).Where(f => pattern == null || pattern.IsMatch(f.Name)))
            {
                files.Add(file);
            }
            return files;
        }

        /// <summary>
        /// The drive moves folders only by renaming them in place, so a folder can be renamed
        /// within its parent folder; any other destination is not supported.
        /// </summary>
        public override void MoveTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            string target = CloudAccounts.GetPathFromUriString(destination).TrimEnd('/');
            if (!string.Equals(Path.GetDirectory(target), Path.GetDirectory(_path)) || !string.Equals(CloudAccounts.GetAccountNameFromUriString(destination), _client.AccountName, StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException(string.Format(Resources.Msg_Repository_NotSupported, "Moving a folder to another folder", "OneDrive"));
            }
            // Only the last segment is passed, because the drive renames in place.
            Call(() => Folder().Rename(Path.GetFileName(target)));
            // The object takes the destination path only after the rename succeeded.
            SetPath(destination);
        }

        public override void Delete(bool recursive)
        {
            // Without recursive, a folder with any child, file or folder, is refused before the
            // drive is asked to delete it.
            if (!recursive && Children().Count > 0)
            {
                throw new RepositoryException(string.Format(Resources.Msg_Repository_FolderContainsObjects, FullName));
            }
            Call(() => Folder().Delete());
        }

        public override void Create()
        {
            Call(() => _client.CreateFolder(_path));
        }

        public override bool Exists(CancellationToken? cancelToken)
        {
            try
            {
                // For the root, a child listing that comes back counts as existence. Elsewhere the
                // item must be a folder, so a file at the path gives false. Only
                // FileNotFoundException gives false; other errors propagate unwrapped, since Call
                // is not used here.
                return _path == "/" ? _client.GetChildren(_path) != null : _client.GetFile(_path, false).IsFolder;
            }
            catch (FileNotFoundException)
            {
                return false;
            }
        }

        public override RepositoryItemPermissions GetPermissions(CancellationToken? cancelToken)
        {
            // Read and Write are reported without asking the drive, even for a missing folder.
            return RepositoryItemPermissions.Read | RepositoryItemPermissions.Write;
        }

        /// <summary>
        /// OneDrive folders are not cached, so there is nothing to release.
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

        private SeagullOneDriveFile Folder()
        {
            SeagullOneDriveFile folder = Call(() => _client.GetFile(_path, false));
            // An item that is a file is reported as a missing folder.
            if (!folder.IsFolder)
            {
                throw new RepositoryFolderNotFoundException(Resources.Msg_Repository_FolderNotFound, FullName);
            }
            return folder;
        }

        private List<SeagullOneDriveFile> Children()
        {
            return Call(() => _client.GetChildren(_path));
        }

        private void SetPath(string path)
        {
            // The prefix is taken again on every path change, so a moved folder keeps the scheme
            // form of the destination.
            _prefix = Path.HasCloudPrefix(path) ? "cloud://" : "onedrive://";
            _path = CloudAccounts.GetPathFromUriString(path).TrimEnd('/');
            _path = _path.Length == 0 ? "/" : _path;
            FullName = _prefix + _client.AccountName + _path;
            Name = Path.GetDirectoryName(FullName);
        }

        private static T Call<T>(Func<T> func)
        {
            try
            {
                return func();
            }
            catch (FileNotFoundException ex)
            {
                // FileNotFoundException derives from IOException, so this catch must come before
                // the general one to become a folder-not-found error.
                throw new RepositoryFolderNotFoundException(ex.Message, ex);
            }
            catch (Exception ex) when (ex is IOException || ex is System.Net.WebException || ex is InvalidOperationException || ex is UnauthorizedAccessException)
            {
                // The other listed failure types become RepositoryException; any other exception
                // passes through unchanged.
                throw new RepositoryException(ex.Message, ex);
            }
        }

        private static void Call(Action action)
        {
            // The action runs through the generic version, so both share one exception mapping.
            Call<object>(() =>
            {
                action();
                return null;
            });
        }
    }
}
