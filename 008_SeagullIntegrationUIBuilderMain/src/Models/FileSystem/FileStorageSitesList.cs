using System.Linq;
using System.Collections.ObjectModel;
using Seagull.Repository.FileTargets;


namespace Seagull.IntegrationUI.Builder.Main.Models.FileSystem
{
    using FileSystem = Seagull.Repository.FileTargets.FileSystem;
    /// <summary>
    /// Simple class that holds the file system items in an ObservableCollection
    /// </summary>
    public class FileStorageSitesList : ObservableCollection<FileSystemItem>
    {
        /// <summary>
        /// Given a FileSystem locate it in this FileStorageSitesList and return it if found, otherwise null.
        /// </summary>
        /// <param name="repositoryFileSystem">the FileSystem</param>
        /// <returns>the requested FileSystemItem or null</returns>
        public FileSystemItem FindFileSystemItem(FileSystem repositoryFileSystem)
        {

            if (ReferenceEquals(repositoryFileSystem, null)) // this one can be null & thus we can't call any members of the object
            {
                return null;
            }
            else if (repositoryFileSystem is AccountNamedFileSystem)
            {
                // with AccountNamedFileSystems the name is key
                AccountNamedFileSystem requestedFileSystemAccount = repositoryFileSystem as AccountNamedFileSystem;

                // Sites match on the exact, case-sensitive AccountName, and the first match in
                // list order is returned.
                return this.FirstOrDefault<FileSystemItem>(x => x.FileSystem is AccountNamedFileSystem &&
                    (x.FileSystem as AccountNamedFileSystem).AccountName.Equals(requestedFileSystemAccount.AccountName));
            }
            else
            {
                // with any of the non AccountNamedFileSystems only the typeis used to compare
                return this.FirstOrDefault<FileSystemItem>(x => !ReferenceEquals(x.FileSystem, null)
                                                            && x.FileSystem.GetType() == repositoryFileSystem.GetType());
            }
        }
    }
}
