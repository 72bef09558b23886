/*
 * Presents one directory on an SFTP server as a repository folder, with every server action done
 * inside a lambda that SFTP_Client.Run hands a client. SetPath is the one place that fixes
 * FullName, Name and Uri, and RemotePath is worked out from FullName on each use, so listing,
 * creating and deleting follow the folder after MoveTo. Listing fetches the directory once and
 * splits its entries by the directory attribute into SFTP_Folder or SFTP_File objects. Folder
 * details are made lazily and dropped by Refresh.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Properties;

namespace Seagull.Repository.Repositories.SFTP
{
    /// <summary>
    /// A folder of an SFTP server ("sftp://host/in").
    /// </summary>
    internal class SFTP_Folder : RepositoryFolder
    {
        /// <summary>
        /// Null means the details have not been made yet. Refresh sets it back to null, so the next
        /// DirectoryInfo read builds a new, empty RepositoryFolderInfo.
        /// </summary>
        private RepositoryFolderInfo _folderInfo;

        public SFTP_Folder(string path, RepositorySettings settings)
            : base(path, settings)
        {
            SetPath(path);
        }

        public override RepositoryFolderInfo DirectoryInfo
        {
            get { return _folderInfo ?? (_folderInfo = new RepositoryFolderInfo()); }
            internal set { _folderInfo = value; }
        }

        public override void Refresh(CancellationToken? cancelToken)
        {
            _folderInfo = null;
        }

        public override RepositoryFolderCollection GetFolders(CancellationToken? cancelToken)
        {
            var folders = new RepositoryFolderCollection();
            // Lists RemotePath once and keeps only entries with the directory attribute. Each
            // child path is built from this folder's Uri and RemotePath plus the entry name.
            foreach (var entry in SFTP_Client.Run(FullName, Settings, client => SFTP_Client.List(client, RemotePath)).Where(e => e.Attributes.Directory))
            {
                folders.Add(new SFTP_Folder(SFTPUtilities.GenerateFilePathInFolder(Uri, RemotePath, entry.Name), Settings));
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
            // Uses the same listing as GetFolders with the opposite test. The SFTP_File is built
            // before the filter runs because IsMatch takes the file object, so rejected entries
            // are still constructed.
            foreach (var entry in SFTP_Client.Run(FullName, Settings, client => SFTP_Client.List(client, RemotePath)).Where(e => !e.Attributes.Directory))
            {
                var file = new SFTP_File(SFTPUtilities.GenerateFilePathInFolder(Uri, RemotePath, entry.Name), Settings);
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
            // Escaping first keeps other regex characters literal. Then the escaped wildcards are
            // swapped, so "*.btw" escapes to "\*\.btw" and becomes "^.*\.btw$", and "a?.txt"
            // becomes "^a.\.txt$". The anchors force a match on the whole name.
            Regex pattern = string.IsNullOrEmpty(searchPattern) ? null
                : new Regex("^" + Regex.Escape(searchPattern).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
            var files = new RepositoryFileCollection();
            foreach (RepositoryFile file in GetFiles((IRepositoryFilter)null, cancelToken).Where(f => pattern == null || pattern.IsMatch(f.Name)))
            {
                files.Add(file);
            }
            return files;
        }

        public override void MoveTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            if (!string.Equals(new Uri(destination).Authority, Uri.Authority, StringComparison.OrdinalIgnoreCase))
            {
                throw new RepositoryException(string.Format(Resources.Msg_FTP_DifferentAuthority, FullName, destination));
            }
            string target = Uri.UnescapeDataString(SFTPUtilities.GetFilePath(destination));
            SFTP_Client.Run(FullName, Settings, client =>
            {
                // The check, the removal and the rename all run in one Run call. An existing
                // target is an error unless overwrite is set, in which case it is removed first.
                if (client.FileExists(target))
                {
                    if (!overwrite)
                    {
                        throw new RepositoryFolderAlreadyExistsException(Resources.Msg_Repository_FolderExists, destination);
                    }
                    client.RemoveDirectory(target);
                }
                client.RenameFile(RemotePath, target);
            });
            // This is reached only when Run returns, so the object takes the new path only after
            // the rename has succeeded.
            SetPath(destination);
        }

        /// <summary>
        /// Removes the folder; with <paramref name="recursive"/> its files and folders first.
        /// </summary>
        public override void Delete(bool recursive)
        {
            // The work is depth-first: files go first, then each subfolder with its own recursive
            // Delete, and this directory is removed last.
            if (recursive)
            {
                foreach (RepositoryFile file in GetFiles())
                {
                    file.Delete(null);
                }
                foreach (RepositoryFolder folder in GetFolders())
                {
                    folder.Delete(true);
                }
            }
            SFTP_Client.Run(FullName, Settings, client => client.RemoveDirectory(RemotePath));
        }

        public override void Create()
        {
            SFTP_Client.Run(FullName, Settings, client =>
            {
                if (client.FileExists(RemotePath))
                {
                    throw new RepositoryFolderAlreadyExistsException(Resources.Msg_Repository_FolderExists, FullName);
                }
                client.MakeDirectory(RemotePath);
            });
        }

        public override bool Exists(CancellationToken? cancelToken)
        {
            return SFTP_Client.Run(FullName, Settings, client => client.FileExists(RemotePath));
        }

        public override RepositoryItemPermissions GetPermissions(CancellationToken? cancelToken)
        {
            // Permissions come from existence alone: Read and Write when the folder exists, None
            // otherwise.
            return Exists(cancelToken) ? RepositoryItemPermissions.Read | RepositoryItemPermissions.Write : RepositoryItemPermissions.None;
        }

        /// <summary>
        /// SFTP folders are not cached, so there is nothing to release.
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

        private string RemotePath
        {
            // Worked out from FullName each time rather than stored, so it always matches the path
            // SetPath last set. Escapes such as "%20" become plain characters.
            get { return Uri.UnescapeDataString(SFTPUtilities.GetFilePath(FullName)); }
        }

        private void SetPath(string path)
        {
            // Uri is built from the normalized FullName, so child paths and MoveTo's authority
            // check all use the same form.
            FullName = SFTPUtilities.NormalizePath(path, null);
            Name = Path.GetDirectoryName(FullName);
            Uri = new Uri(FullName);
        }
    }
}
