/*
 * Maps a file system to one stored value through a string key. The local and librarian file
 * systems each use one fixed key, and account-named file systems are keyed by their account name.
 * Adding again for the same key overwrites the earlier value, and lookups that find nothing return
 * default(T).
 */
using System.Collections.Generic;
using Seagull.Repository.FileTargets;
using LocalFileSystem = Seagull.Repository.FileTargets.LocalFileSystem;

namespace Seagull.IntegrationUI.Builder.Main.Models.FileSystem
{
    internal class FileSystemAssociationCollection<T>
    {
        public FileSystemAssociationCollection()
        {
        }

        /// <summary>
        /// File system types other than the three checked here are dropped without error.
        /// </summary>
        public void Add(Seagull.Repository.FileTargets.FileSystem fileSystem, T targetObject)
        {
            if (fileSystem is LocalFileSystem)
            {
                _collection["local"] = targetObject;
            }
            else if (fileSystem is LibrarianFileSystem)
            {
                _collection["librarian"] = targetObject;
            }
            else if (fileSystem is AccountNamedFileSystem)
            {
                // Because the account name is the key, an account named "local" or "librarian"
                // shares a slot with the fixed keys.
                _collection[(fileSystem as AccountNamedFileSystem).AccountName] = targetObject;
            }
        }

        public T GetTargetPathForFileSystem(Seagull.Repository.FileTargets.FileSystem fileSystem)
        {
            if (fileSystem is LocalFileSystem && _collection.ContainsKey("local"))
            {
                return _collection["local"];
            }
            if (fileSystem is LibrarianFileSystem && _collection.ContainsKey("librarian"))
            {
                return _collection["librarian"];
            }
            if (fileSystem is AccountNamedFileSystem && _collection.ContainsKey((fileSystem as AccountNamedFileSystem).AccountName))
            {
                return _collection[(fileSystem as AccountNamedFileSystem).AccountName];
            }
            // Reached for an unrecognised type or a missing key; for a reference T this is null.
            return default(T);
        }

        Dictionary<string, T> _collection = new Dictionary<string, T>();
    }
}
