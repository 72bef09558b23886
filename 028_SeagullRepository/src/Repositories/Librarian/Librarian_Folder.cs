/*
 * Represents a folder of the vault, reached through the shared Vault object, with every call
 * wrapped by Librarian_File.Call. Listings come from the vault's directory listing with deleted
 * items hidden. Folders become Librarian_Folder objects built from their listing item, and files
 * become Librarian_File objects after the publishing filter from the settings. A folder's vault
 * item is fetched lazily and cached until Refresh. The root, meaning any path no longer than
 * Constants.VaultRootLength, has no item of its own and is handled apart in DirectoryInfo and
 * Exists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Seagull.Librarian.Core;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Properties;

namespace Seagull.Repository.Repositories.Librarian
{
    /// <summary>
    /// A folder of the vault ("lib://Labels"; "lib://" is the root). Deleted items are not listed,
    /// nor, without AllowUnpublishedFiles, files whose head revision is not published. The vault
    /// keeps its folders itself: creating, moving and deleting them is left to the vault client.
    /// </summary>
    internal class Librarian_Folder : RepositoryFolder
    {
        /// <summary>
        /// Vault item of this folder. It comes from a parent's listing or is fetched on first use
        /// by Item, and Refresh drops it.
        /// </summary>
        private VaultItem _item;

        public Librarian_Folder(string path, RepositorySettings settings)
            : base(path, settings)
        {
            string itemPath = path.Split('?')[0];
            FullName = itemPath.Length > Constants.VaultRootLength ? itemPath.TrimEnd('/') : itemPath;
            // The root is named by its full path, because it has no last segment.
            Name = IsRoot ? FullName : Path.GetFileName(FullName);
        }

        internal Librarian_Folder(VaultItem item, RepositorySettings settings)
            : base(item.Path, settings)
        {
            // The listing item is kept, so DirectoryInfo needs no further vault call.
            _item = item;
            FullName = item.Path;
            Name = item.Name;
        }

        public override RepositoryFolderInfo DirectoryInfo
        {
            // The root gets empty details. Any other folder reads its item, which throws when the
            // folder is missing, is a file or is deleted.
            get { return IsRoot ? new Librarian_DirectoryInfo() : new Librarian_DirectoryInfo(Item); }
            internal set { throw new NotSupportedException(); }
        }

        public override void Refresh(CancellationToken? cancelToken)
        {
            _item = null;
        }

        public override RepositoryFolderCollection GetFolders(CancellationToken? cancelToken)
        {
            var folders = new RepositoryFolderCollection();
            // Files and deleted items are both hidden by the vault, so every returned item is a
            // live folder.
            foreach (VaultItem item in List(ListingFlags.HideFiles | ListingFlags.HideDeleted))
            {
                folders.Add(new Librarian_Folder(item, Settings));
            }
            return folders;
        }

        public override RepositoryFileCollection GetFiles(CancellationToken? cancelToken)
        {
            return GetFiles((IRepositoryFilter)null, cancelToken);
        }

        public override RepositoryFileCollection GetFiles(IRepositoryFilter filter, CancellationToken? cancelToken)
        {
            // The filter sees each file only after the deleted, folder and publishing rules in
            // Files have been applied.
            return Files(file => filter == null || filter.IsMatch(file));
        }

        /// <summary>
        /// The files whose names match the pattern ('*' and '?', case ignored); all for an empty one.
        /// </summary>
        public override RepositoryFileCollection GetFiles(string searchPattern, CancellationToken? cancelToken)
        {
            Regex pattern = string.IsNullOrEmpty(searchPattern) ? null
                : new Regex("^" + Regex.Escape(searchPattern).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
            // The same wildcard translation as the other repositories: '*.btw' becomes '^.*\.btw$'
            // and is matched against the file name, ignoring case.
            return Files(file => pattern == null || pattern.IsMatch(file.Name));
        }

        public override void MoveTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            throw Librarian_File.NotSupported("MoveTo");
        }

        public override void Delete(bool recursive)
        {
            throw Librarian_File.NotSupported("Delete");
        }

        public override void Create()
        {
            throw Librarian_File.NotSupported("Create");
        }

        /// <summary>
        /// True for a folder the vault holds and has not deleted; the root exists whenever the vault
        /// can be reached.
        /// </summary>
        public override bool Exists(CancellationToken? cancelToken)
        {
            if (IsRoot)
            {
                // Connecting is the only check made for the root. A failure comes out through
                // Librarian_File.Call rather than as false.
                Librarian_File.Call(Vault.Connect);
                return true;
            }
            // Vault.Exists is asked first, so an absent path yields null instead of a failed Get,
            // and only the IsDirectory property is requested. A file or a deleted folder at the
            // path counts as absent.
            VaultItem item = Librarian_File.Call(() => Vault.Exists(FullName) ? Vault.Get(FullName, VaultItem.Property.IsDirectory) : null);
            return item != null && item.IsDirectory && !item.IsDeleted;
        }

        public override RepositoryItemPermissions GetPermissions(CancellationToken? cancelToken)
        {
            // Read and Write are reported for any existing folder, without asking the vault for
            // rights.
            return Exists(cancelToken) ? RepositoryItemPermissions.Read | RepositoryItemPermissions.Write : RepositoryItemPermissions.None;
        }

        /// <summary>
        /// Vault folders are not cached here, so there is nothing to release.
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

        private bool IsRoot
        {
            // Any path no longer than the root prefix, including the untrimmed root, is the root.
            get { return FullName.Length <= Constants.VaultRootLength; }
        }

        private VaultItem Item
        {
            get
            {
                if (_item == null)
                {
                    // A null property list requests all properties. A path naming a file or a
                    // deleted folder throws RepositoryFolderNotFoundException.
                    _item = Librarian_File.Call(() => Vault.Get(FullName, (IEnumerable<VaultItem.Property>)null));
                    if (!_item.IsDirectory || _item.IsDeleted)
                    {
                        throw new RepositoryFolderNotFoundException(Resources.Msg_Repository_FolderNotFound, FullName);
                    }
                }
                return _item;
            }
        }

        private IEnumerable<VaultItem> List(ListingFlags flags)
        {
            // The listing flags decide what the vault leaves out; every call goes through
            // Librarian_File.Call.
            return Librarian_File.Call(() => Vault.GetDirectoryListing(FullName, flags, null));
        }

        private RepositoryFileCollection Files(Func<RepositoryFile, bool> match)
        {
            // Unpublished files are listed only when the settings and their Librarian section
            // exist and allow them. Null settings therefore mean published files only.
            bool allowUnpublished = Settings != null && Settings.Librarian != null && Settings.Librarian.AllowUnpublishedFiles;
            var files = new RepositoryFileCollection();
            // Folders are dropped here, because this listing hides only deleted items.
            foreach (VaultItem item in List(ListingFlags.HideDeleted).Where(i => !i.IsDirectory && (allowUnpublished || i.IsPublished)))
            {
                var file = new Librarian_File(item, Settings);
                if (match(file))
                {
                    files.Add(file);
                }
            }
            return files;
        }
    }
}
