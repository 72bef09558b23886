/*
 * Wraps one folder of a local disk or share and lists its subfolders and files as new
 * FileSystem_Folder and FileSystem_File instances that carry this folder's settings. As in the
 * file class, SetPath is the one place that sets FullName, Name and Uri and drops the cached
 * details; the constructor and MoveTo use it. Listings check the cancel token before adding each
 * entry, so a long enumeration stops at the next entry after cancellation. ThrowIfCancelled is
 * also the shared token check that FileSystem_File calls.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Properties;

namespace Seagull.Repository.Repositories.FileSystem
{
    /// <summary>
    /// A folder of a local disk or a network share.
    /// </summary>
    public class FileSystem_Folder : RepositoryFolder
    {
        /// <summary>
        /// System.IO view of the current path; only SetPath replaces it.
        /// </summary>
        private DirectoryInfo _info;
        /// <summary>
        /// Cached details; null means the next DirectoryInfo read builds them again.
        /// </summary>
        private RepositoryFolderInfo _folderInfo;

        public FileSystem_Folder(string path, RepositorySettings settings)
            : base(path, settings)
        {
            SetPath(path);
        }

        public override RepositoryFolderInfo DirectoryInfo
        {
            // Built on first read and kept until Refresh, SetPath or the internal setter replaces
            // it.
            get { return _folderInfo ?? (_folderInfo = new FileSystem_DirectoryInfo(_info)); }
            internal set { _folderInfo = value; }
        }

        public override void Refresh(CancellationToken? cancelToken)
        {
            _info.Refresh();
            _folderInfo = null;
        }

        public override RepositoryFolderCollection GetFolders(CancellationToken? cancelToken)
        {
            var folders = new RepositoryFolderCollection();
            // EnumerateDirectories yields entries one at a time, so cancellation can stop between
            // entries; a missing folder throws from the enumeration.
            foreach (DirectoryInfo directory in _info.EnumerateDirectories())
            {
                ThrowIfCancelled(cancelToken);
                folders.Add(new FileSystem_Folder(directory.FullName, Settings));
            }
            return folders;
        }

        public override RepositoryFileCollection GetFiles(CancellationToken? cancelToken)
        {
            // The cast selects the pattern overload, where null means every file.
            return GetFiles((string)null, cancelToken);
        }

        /// <summary>
        /// The files the filter takes (all without a filter).
        /// </summary>
        public override RepositoryFileCollection GetFiles(IRepositoryFilter filter, CancellationToken? cancelToken)
        {
            var files = new RepositoryFileCollection();
            // Every file is listed and wrapped before filtering, so the token is only checked
            // during the listing; a null filter keeps every file.
            foreach (RepositoryFile file in GetFiles((string)null, cancelToken).Where(f => filter == null || filter.IsMatch(f)))
            {
                files.Add(file);
            }
            return files;
        }

        /// <summary>
        /// The files whose names match the pattern ('*' and '?'); all for an empty one.
        /// </summary>
        public override RepositoryFileCollection GetFiles(string searchPattern, CancellationToken? cancelToken)
        {
            var files = new RepositoryFileCollection();
            // A null or empty pattern becomes "*", so every file is listed.
            foreach (FileInfo file in _info.EnumerateFiles(string.IsNullOrEmpty(searchPattern) ? "*" : searchPattern))
            {
                ThrowIfCancelled(cancelToken);
                files.Add(new FileSystem_File(file.FullName, Settings));
            }
            return files;
        }

        /// <summary>
        /// Moves the folder to the destination path; a folder already there is replaced only with
        /// <paramref name="overwrite"/>. Afterwards this instance names the destination.
        /// </summary>
        public override void MoveTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            ThrowIfCancelled(cancelToken);
            // Only a file URI is converted; unlike FileSystem_File.MoveTo, an existing folder at
            // the target is replaced, not entered.
            string target = Path.HasFilePrefix(destination) ? new Uri(destination).LocalPath : destination;
            if (Directory.Exists(target))
            {
                if (!overwrite)
                {
                    throw new RepositoryFolderAlreadyExistsException(Resources.Msg_Repository_FolderExists, target);
                }
                // Directory.Move needs a free destination, so the old folder is deleted first
                // together with everything inside it.
                Directory.Delete(target, true);
            }
            Directory.Move(FullName, target);
            // The instance follows the folder to its new path.
            SetPath(target);
        }

        public override void Delete(bool recursive)
        {
            if (!_info.Exists)
            {
                throw new RepositoryFolderNotFoundException(Resources.Msg_Repository_FolderNotFound, FullName);
            }
            // Without recursive, DirectoryInfo.Delete throws for a folder that still has entries.
            _info.Delete(recursive);
            // Reloads _info so that it reports the folder as gone.
            _info.Refresh();
        }

        /// <summary>
        /// Creates the folder (and the folders above it); a folder already there throws.
        /// </summary>
        public override void Create()
        {
            // Checked first because DirectoryInfo.Create does nothing for an existing folder and
            // would otherwise hide the clash.
            if (Directory.Exists(FullName))
            {
                throw new RepositoryFolderAlreadyExistsException(Resources.Msg_Repository_FolderExists, FullName);
            }
            // Missing parent folders are created as well.
            _info.Create();
            _info.Refresh();
        }

        public override bool Exists(CancellationToken? cancelToken)
        {
            return Directory.Exists(FullName);
        }

        /// <summary>
        /// Read when the folder can be listed; Write when, besides, it is not read-only.
        /// </summary>
        public override RepositoryItemPermissions GetPermissions(CancellationToken? cancelToken)
        {
            try
            {
                // Asking for one entry is enough to show the folder can be listed; the result is
                // discarded and only the exceptions count.
                _info.EnumerateFileSystemInfos().Any();
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException || ex is System.Security.SecurityException)
            {
                // A missing folder raises DirectoryNotFoundException, an IOException, so it also
                // gives None.
                return RepositoryItemPermissions.None;
            }

            _info.Refresh();
            // Only the read-only attribute decides whether Write is added.
            return (_info.Attributes & FileAttributes.ReadOnly) == 0
                ? RepositoryItemPermissions.Read | RepositoryItemPermissions.Write
                : RepositoryItemPermissions.Read;
        }

        /// <summary>
        /// Local folders are not cached, so there is nothing to release.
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

        private void SetPath(string path)
        {
            _info = new DirectoryInfo(path);
            _folderInfo = null;
            // Trailing separators are cut except at a root, e.g. "C:\data\" becomes "C:\data"
            // named "data", while "C:\" keeps its separator and is named "C:\".
            string fullName = _info.FullName;
            string root = System.IO.Path.GetPathRoot(fullName);
            FullName = fullName.Length > root.Length ? fullName.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) : fullName;
            Name = fullName.Length > root.Length ? System.IO.Path.GetFileName(FullName) : root;
            Uri = new Uri(FullName);
        }

        /// <summary>
        /// No token means the operation cannot be cancelled; a cancelled token throws
        /// OperationCanceledException.
        /// </summary>
        internal static void ThrowIfCancelled(CancellationToken? cancelToken)
        {
            if (cancelToken.HasValue)
            {
                cancelToken.Value.ThrowIfCancellationRequested();
            }
        }
    }
}
