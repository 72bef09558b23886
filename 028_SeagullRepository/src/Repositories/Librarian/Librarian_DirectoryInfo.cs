/*
 * Builds Librarian folder info from a vault item, filling Name and FullName only when the item is
 * a directory. For any other item, Supported stays false and the inherited Librarian property is
 * left unset, so reading it returns a fresh empty instance.
 */
using System.IO;
using Seagull.Repository.Interfaces;

namespace Seagull.Repository.Repositories.Librarian
{
    internal class Librarian_DirectoryInfo : RepositoryFolderInfo, ILibrarian_FolderInfo
    {
        private bool _supported;

        public Librarian_DirectoryInfo() { }

        public Librarian_DirectoryInfo(Seagull.Librarian.Core.VaultItem item)
        {
            if (item.IsDirectory)
            {
                _supported = true;
                UpdateVaultItem(item);

                //update the librarian property
                this.Librarian = this;
            }
        }

        /// <summary>
        /// Can also refresh an existing instance; a non-directory item is ignored and leaves the
        /// current names in place.
        /// </summary>
        internal void UpdateVaultItem(Seagull.Librarian.Core.VaultItem item)
        {
            if (item.IsDirectory)
            {
                this.FullName = item.Path;
                this.Name = item.Name;
            }
        }

        bool ILibrarian_FolderInfo.Supported
        {
            get { return _supported; }
        }
    }
}
