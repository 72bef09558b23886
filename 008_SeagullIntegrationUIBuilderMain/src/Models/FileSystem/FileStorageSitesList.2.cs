using System;
using System.Collections.ObjectModel;
using System.Linq;
using Seagull.Framework.Logging;
using Seagull.IO;
using Seagull.Repository.FileTargets;

namespace Seagull.IntegrationUI.Builder.Main.Models.FileSystem
{
    /// <summary>
    /// Collection that represents the available storage sites in the Integration Builder Local Server.
    /// </summary>
    public class FileStorageSitesList : ObservableCollection<FileSystemItem>
    {
        /// <summary>
        /// Find a Integration FileSystem item in this list.
        /// The search will stop when found an item that is the type of the specific Integration FileSystem or is a <see cref="LocalFileSystem"/>.
        /// </summary>
        /// <param name="repositoryFileSystem">Integration FileSystem being searched.</param>
        /// <returns>FileSystem item.</returns>
        public FileSystemItem FindFileSystemItem(Repository.FileTargets.FileSystem repositoryFileSystem)
        {
            // A null search yields null rather than matching a site whose FileSystem is null.
            if (ReferenceEquals(repositoryFileSystem, null))
            {
                return null;
            }

            // Account-named systems match on AccountName, so two sites of the same type stay
            // distinct; any other type matches on its exact runtime type only, and the first match
            // wins.
            if (repositoryFileSystem is AccountNamedFileSystem)
            {
                var requestedFileSystemAccount = repositoryFileSystem as AccountNamedFileSystem;
                // Equals is case-sensitive here, so account names differing only in case do not
                // match.
                return this.FirstOrDefault(x => x.FileSystem is AccountNamedFileSystem && (x.FileSystem as AccountNamedFileSystem).AccountName.Equals(requestedFileSystemAccount.AccountName));
            }
            else
            {
                // Sites with no FileSystem are skipped so GetType is never called on null.
                return this.FirstOrDefault(x => !ReferenceEquals(x.FileSystem, null) && x.FileSystem.GetType() == repositoryFileSystem.GetType());
            }
        }
    }
}
