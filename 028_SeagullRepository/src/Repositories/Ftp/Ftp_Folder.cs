/*
 * Represents a folder on an FTP server and works on it with one FtpUtilities request per
 * operation: a listing for contents and existence, and rename, remove-directory and make-directory
 * requests for changes. Listings are parsed line by line, and each child item gets its parsed
 * details so it needs no query of its own. The only state kept is the normalized path and a cached
 * details object, which Refresh drops. MoveTo and Delete reuse the public members, so a recursive
 * delete sends one listing and one request per child.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Interfaces;

namespace Seagull.Repository.Repositories.Ftp
{
    /// <summary>
    /// A folder of an FTP server ("ftp://host/in").
    /// </summary>
    internal class Ftp_Folder : RepositoryFolder
    {
        /// <summary>
        /// Details of this folder. GetFolders sets them from a parent's listing line; otherwise
        /// they are built lazily with only the name. Refresh clears them.
        /// </summary>
        private Ftp_FolderInfo _folderInfo;

        public Ftp_Folder(string path, RepositorySettings settings)
            : base(path, settings)
        {
            SetPath(path);
        }

        public override RepositoryFolderInfo DirectoryInfo
        {
            // Without a listing entry, the details hold only the full name and no listing data.
            get { return _folderInfo ?? (_folderInfo = new Ftp_FolderInfo { FullName_Internal = FullName }); }
            internal set { _folderInfo = (Ftp_FolderInfo)value; }
        }

        public override void Refresh(CancellationToken? cancelToken)
        {
            _folderInfo = null;
        }

        public override RepositoryFolderCollection GetFolders(CancellationToken? cancelToken)
        {
            var folders = new RepositoryFolderCollection();
            // Each listing line is parsed on its own, and a line whose parsed info reports
            // Supported false is skipped.
            foreach (string line in FtpUtilities.List(FullName, Settings))
            {
                var info = new Ftp_FolderInfo(line);
                // '.' and '..' name the folder itself and its parent; keeping them would make a
                // recursive Delete loop forever.
                if (((IFtp_FolderInfo)info).Supported && info.Name != null && info.Name != "." && info.Name != "..")
                {
                    info.FullName_Internal = Path.Combine(FullName, info.Name);
                    // The parsed info is attached so the child reads its details without a second
                    // listing.
                    folders.Add(new Ftp_Folder(info.FullName_Internal, Settings) { _folderInfo = info });
                }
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
            foreach (string line in FtpUtilities.List(FullName, Settings))
            {
                // The same listing is parsed as file entries, and each file gets its parsed info
                // when it is built. The filter therefore sees a complete file.
                var info = new Ftp_FileInfo(line);
                if (((IFtp_FileInfo)info).Supported)
                {
                    var file = new Ftp_File(Path.Combine(FullName, info.Name), Settings, info);
                    if (filter == null || filter.IsMatch(file))
                    {
                        files.Add(file);
                    }
                }
            }
            return files;
        }

        /// <summary>
        /// The files whose names match the pattern ('*' and '?', case ignored); all for an empty one.
        /// </summary>
        public override RepositoryFileCollection GetFiles(string searchPattern, CancellationToken? cancelToken)
        {
            // Regex.Escape turns '*' and '?' into '\*' and '\?', which then become '.*' and '.'.
            // For example, '*.btw' becomes '^.*\.btw$', which matches 'Label.BTW' but not
            // 'Label.btw.bak'.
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
        /// Renames the folder on its server; a folder already at the destination is replaced only
        /// with <paramref name="overwrite"/>.
        /// </summary>
        public override void MoveTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            // The rename target is computed from the current path and the destination before
            // anything changes.
            string target = FtpUtilities.ServerPath(FullName, destination);
            var existing = new Ftp_Folder(destination, Settings);
            // With overwrite set, a folder already at the destination is removed with all its
            // contents, so the rename finds the name free.
            if (existing.Exists(cancelToken))
            {
                if (!overwrite)
                {
                    throw new RepositoryFolderAlreadyExistsException(Properties.Resources.Msg_Repository_FolderExists, destination);
                }
                existing.Delete(true);
            }
            FtpUtilities.Run(FullName, WebRequestMethods.Ftp.Rename, Settings, request => request.RenameTo = target);
            // The object takes the new path only after the server accepted the rename; a failed
            // request leaves it on the old folder.
            SetPath(destination);
        }

        /// <summary>
        /// Removes the folder; with <paramref name="recursive"/> its files and folders first.
        /// </summary>
        public override void Delete(bool recursive)
        {
            if (recursive)
            {
                // Files go first, then each subfolder deletes its own contents depth-first, so the
                // folder is empty when its own remove request is sent.
                foreach (RepositoryFile file in GetFiles())
                {
                    file.Delete(null);
                }
                foreach (RepositoryFolder folder in GetFolders())
                {
                    folder.Delete(true);
                }
            }
            FtpUtilities.Run(FullName, WebRequestMethods.Ftp.RemoveDirectory, Settings);
        }

        public override void Create()
        {
            FtpUtilities.Run(FullName, WebRequestMethods.Ftp.MakeDirectory, Settings);
        }

        public override bool Exists(CancellationToken? cancelToken)
        {
            try
            {
                // The listing result is discarded, because a listing that succeeds proves the
                // folder exists. Only RepositoryFileNotFoundException means absent; other failures
                // propagate.
                FtpUtilities.List(FullName, Settings);
                return true;
            }
            catch (RepositoryFileNotFoundException)
            {
                return false;
            }
        }

        public override RepositoryItemPermissions GetPermissions(CancellationToken? cancelToken)
        {
            // Read and Write are reported for any folder that lists, without asking the server for
            // its actual rights.
            return Exists(cancelToken) ? RepositoryItemPermissions.Read | RepositoryItemPermissions.Write : RepositoryItemPermissions.None;
        }

        /// <summary>
        /// FTP folders are not cached, so there is nothing to release.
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
            // All later requests and child paths are built from the normalized path. new Uri
            // throws for a path that is not a valid URI.
            FullName = FtpUtilities.NormalizePath(path);
            Name = Path.GetDirectoryName(FullName);
            Uri = new Uri(FullName);
        }
    }
}
