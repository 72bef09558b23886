/*
 * Exercises the file-system repository classes on a temporary folder. Files are written, appended,
 * renamed, copied, moved and deleted; folders are created, listed, filtered, moved and deleted;
 * and a repository built on the folder lists its top level. A RepositoryFile or RepositoryFolder
 * object follows its item, so after Rename or MoveTo its Name and FullName describe the new place.
 * The two nested classes at the end supply a filter that matches one exact name and a formatter
 * that labels folders and files differently.
 */
using System.IO;
using System.Linq;
using System.Text;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Repositories.FileSystem;
using Xunit;

namespace Seagull.Repository.Tests
{
    public class LocalRepositoryTests
    {
        [Fact]
        public void FileIsWrittenReadRenamedCopiedMovedAndDeleted()
        {
            using (var temp = new TempFolder())
            {
                // A plain path gives the file-system file class even before the file exists.
                RepositoryFile file = RepositoryFile.FromPath(temp.Combine("a.txt"));
                Assert.IsType<FileSystem_File>(file);
                Assert.False(file.Exists());

                file.WriteAllText("first line", Encoding.UTF8);
                // AppendText adds to the end with no separator, giving the joined text read back
                // below.
                file.AppendText(" and more", Encoding.UTF8, null);
                Assert.Equal("first line and more", file.ReadAllText(Encoding.UTF8));
                // Local details are supported for a file-system file, and Librarian ones are not.
                Assert.True(file.FileInfo.Local.Supported);
                Assert.Equal(temp.Path, file.FileInfo.Local.DirectoryName);
                Assert.False(file.FileInfo.Librarian.Supported);
                // A file the test has just written reports both the read and the write flag.
                Assert.Equal(RepositoryItemPermissions.Read | RepositoryItemPermissions.Write, file.GetPermissions());

                // Rename takes only the new name, keeps the folder, and returns the new full path.
                Assert.Equal(temp.Combine("b.txt"), file.Rename("b.txt", null, false));
                Assert.Equal("b.txt", file.Name);

                RepositoryFile copy = file.CopyTo(temp.Combine("c.txt"), false, null);
                Assert.Equal("first line and more", copy.ReadAllText(Encoding.UTF8));
                // Copying onto the existing copy without overwrite throws.
                Assert.Throws<RepositoryFileAlreadyExistsException>(() => file.CopyTo(copy.FullName, false, null));

                // File MoveTo takes a destination folder, created first here, and keeps the file
                // name.
                Directory.CreateDirectory(temp.Combine("sub"));
                file.MoveTo(temp.Combine("sub"), false, null);
                Assert.Equal(temp.Combine("sub", "b.txt"), file.FullName);
                Assert.True(File.Exists(file.FullName));

                file.Delete(null);
                Assert.False(file.Exists());
                // After deletion, reading throws the repository's not-found exception.
                Assert.Throws<RepositoryFileNotFoundException>(() => file.ReadAllBytes());
            }
        }

        [Fact]
        public void RenameOntoAnExistingFileNeedsOverwrite()
        {
            using (var temp = new TempFolder())
            {
                File.WriteAllText(temp.Combine("a.txt"), "a");
                File.WriteAllText(temp.Combine("b.txt"), "b");
                // A file URI prefix is accepted as well as a plain path.
                RepositoryFile file = RepositoryFile.FromPath("file://" + temp.Combine("a.txt"), null);

                // Without overwrite an existing name throws; with it, the target is replaced by
                // the source's content and the source name is gone.
                Assert.Throws<RepositoryFileAlreadyExistsException>(() => file.Rename("b.txt", null, false));
                file.Rename("b.txt", null, true);

                Assert.False(File.Exists(temp.Combine("a.txt")));
                Assert.Equal("a", File.ReadAllText(temp.Combine("b.txt")));
            }
        }

        [Fact]
        public void FolderIsCreatedListedMovedAndDeleted()
        {
            using (var temp = new TempFolder())
            {
                // NewFolder creates the folder on disk and refuses the same path a second time.
                RepositoryFolder folder = RepositoryFolder.NewFolder(temp.Combine("labels"), null);
                Assert.IsType<FileSystem_Folder>(folder);
                Assert.True(folder.Exists());
                Assert.Equal("labels", folder.Name);
                Assert.Throws<RepositoryFolderAlreadyExistsException>(() => RepositoryFolder.NewFolder(temp.Combine("labels"), null));

                File.WriteAllText(temp.Combine("labels", "one.btw"), "1");
                File.WriteAllText(temp.Combine("labels", "two.txt"), "2");
                Directory.CreateDirectory(temp.Combine("labels", "old"));

                // GetFolders lists only folders and GetFiles only files; file order is not
                // assumed, so the names are sorted first.
                Assert.Equal(new[] { "old" }, folder.GetFolders().Select(f => f.Name).ToArray());
                Assert.Equal(new[] { "one.btw", "two.txt" }, folder.GetFiles().Select(f => f.Name).OrderBy(n => n).ToArray());
                // A wildcard pattern and an IRepositoryFilter each narrow the listing to a single
                // file.
                Assert.Equal(new[] { "one.btw" }, folder.GetFiles("*.btw").Select(f => f.Name).ToArray());
                Assert.Equal(new[] { "two.txt" }, folder.GetFiles(new NameFilter("two.txt")).Select(f => f.Name).ToArray());

                // Unlike the file version, folder MoveTo takes the new full folder path rather
                // than a parent, and the contents move with the folder.
                folder.MoveTo(temp.Combine("moved"), false);
                Assert.Equal(temp.Combine("moved"), folder.FullName);
                Assert.True(File.Exists(temp.Combine("moved", "one.btw")));

                // A non-recursive delete of a folder with contents throws an IOException or a
                // subtype of it; a recursive delete removes the folder.
                Assert.ThrowsAny<IOException>(() => folder.Delete(false));
                folder.Delete(true);
                Assert.False(folder.Exists());
            }
        }

        [Fact]
        public void RepositoryListsTheFoldersAndFilesOfItsRoot()
        {
            using (var temp = new TempFolder())
            {
                Directory.CreateDirectory(temp.Combine("in"));
                File.WriteAllText(temp.Combine("a.xml"), "<a/>");

                // Called with null, each listing returns only the single folder or file directly
                // under the root.
                using (Repository repository = Repository.CreateInstance(temp.Path, null))
                {
                    Assert.Equal(new[] { temp.Combine("in") }, repository.GetFolders(null).Select(f => f.FullName).ToArray());
                    Assert.Equal(new[] { temp.Combine("a.xml") }, repository.GetFiles(null).Select(f => f.FullName).ToArray());
                }
            }
        }

        [Fact]
        public void FolderInformationComesFromTheFormatter()
        {
            using (var temp = new TempFolder())
            {
                RepositoryFolder folder = RepositoryFolder.FromPath(temp.Path);

                // Without a formatter the result is an empty string; with one, the formatter's
                // output is returned unchanged.
                Assert.Equal(string.Empty, folder.GenerateFolderInformation(null));
                Assert.Equal("folder " + folder.Name, folder.GenerateFolderInformation(new NameFormatter()));
                Assert.True(folder.DirectoryInfo.CreationTime > System.DateTime.MinValue);
            }
        }

        private class NameFilter : IRepositoryFilter
        {
            /// <summary>
            /// Compared with == against item names, so the match is exact and case-sensitive.
            /// </summary>
            private readonly string _name;

            public NameFilter(string name)
            {
                _name = name;
            }

            public bool IsMatch(RepositoryItem item)
            {
                return item.Name == _name;
            }
        }

        private class NameFormatter : IDocumentInformationFormatter
        {
            public string GenerateDocumentInformation(RepositoryItem item)
            {
                // Labels folders and files differently, so the test can tell which kind the
                // formatter was given.
                return (item is RepositoryFolder ? "folder " : "file ") + item.Name;
            }
        }
    }
}
