using System;
using System.IO;
using Seagull.Librarian.Core;

namespace Seagull.Librarian
{
    /// <summary>
    /// Folders of the local file system and of the vault ("lib://...").
    /// </summary>
    public static class SeagullDirectory
    {
        /// <summary>
        /// Whether the folder exists; a vault folder that cannot be looked up counts as missing.
        /// </summary>
        public static bool Exists(string path)
        {
            if (RepositoryClientSupport.GetPathType(path) != RepositoryClientSupport.PathType.Vault)
            {
                return Directory.Exists(path);
            }

            try
            {
                VaultItem item = Vault.Get(path, VaultItem.Property.IsDirectory);
                return item.IsDirectory && !item.IsDeleted;
            }
            catch (Exception)
            {
                // No such item, or no vault database to ask.
                return false;
            }
        }

        /// <summary>
        /// The kind of drive of the path: Librarian for the vault, Network for a UNC path, else
        /// the kind of the drive of its root; UnknownType when that cannot be told.
        /// </summary>
        public static SeagullDriveType GetDriveType(string path)
        {
            try
            {
                if (RepositoryClientSupport.GetPathType(path) == RepositoryClientSupport.PathType.Vault)
                {
                    return SeagullDriveType.Librarian;
                }
                if (new Uri(path).IsUnc)
                {
                    return SeagullDriveType.Network;
                }
                return (SeagullDriveType)new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path))).DriveType;
            }
            catch (Exception)
            {
                return SeagullDriveType.UnknownType;
            }
        }
    }
}
