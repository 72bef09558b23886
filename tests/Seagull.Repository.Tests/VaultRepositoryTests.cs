using Seagull.Repository.Exceptions;
using Seagull.Repository.FileTargets;
using Xunit;

namespace Seagull.Repository.Tests
{
    /// <summary>
    /// No vault database is reachable here: vault items tell so as repository errors.
    /// </summary>
    public class VaultRepositoryTests
    {
        [Fact]
        public void VaultPathsOpenVaultItems()
        {
            RepositoryFolder folder = RepositoryFolder.FromPath("lib://Labels/In/");
            RepositoryFile file = RepositoryFile.FromPath("lib://Labels/a.btw?r3", new RepositorySettings { Librarian = new LibrarianSettings() });

            Assert.Equal("Librarian_Folder", folder.GetType().Name);
            // The trailing slash of the folder path is dropped.
            Assert.Equal("lib://Labels/In", folder.FullName);
            Assert.Equal("In", folder.Name);
            // Without AllowRevisionRead, the revision suffix "?r3" is dropped from FullName; the
            // next line keeps it by enabling revision reads.
            Assert.Equal("lib://Labels/a.btw", file.FullName);
            Assert.Equal("lib://Labels/a.btw?r3", RepositoryFile.FromPath("lib://Labels/a.btw?r3", new LibrarianFileSystem { AllowRevisionRead = true }.Settings).FullName);
        }

        [Fact]
        public void UnreachableVaultIsARepositoryError()
        {
            Assert.Throws<RepositoryException>(() => RepositoryFile.FromPath("lib://Labels/a.btw").Exists());
            Assert.Throws<RepositoryException>(() => RepositoryFolder.FromPath("lib://Labels").GetFiles());
            // A folder target on the vault reports false rather than throwing.
            Assert.False(new FolderTarget { Path = "lib://Labels", FileSystem = new LibrarianFileSystem() }.Exists());
            Assert.Throws<RepositoryException>(() => RepositoryWatcher.CreateInstance("lib://Labels"));
        }
    }
}
