/*
 * Checks how file and folder targets round-trip through XmlSerializer together with the file
 * system each one points at. The file system is written as a child element named after its kind;
 * the password never appears in the XML as plain text but reads back intact; values at their
 * defaults are left out and restored on reading. The tests also cover resolving variable file
 * systems from a dictionary, and folder checks that depend on whether a path belongs to the
 * target's file system. Every serialization goes through the ToXml and FromXml helpers at the end.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;
using Seagull.Framework.Collections;
using Seagull.Repository.Exceptions;
using Seagull.Repository.FileTargets;
using Xunit;

namespace Seagull.Repository.Tests
{
    public class FileTargetTests
    {
        [Fact]
        public void FolderTargetKeepsItsFileSystemThroughXml()
        {
            var target = new FolderTarget
            {
                Path = "sftp://files.example/in",
                FileSystem = new SFTPFileSystem { Host = "files.example", UserName = "label", PublicKeyFile = "/keys/id_rsa", Password = { Value = "secret" } }
            };

            string xml = ToXml(target);
            FolderTarget read = FromXml<FolderTarget>(xml);

            // The element name carries the kind.
            Assert.NotNull(XDocument.Parse(xml).Root.Element("FileSystem.SFTP"));
            Assert.DoesNotContain("secret", xml);
            var fileSystem = Assert.IsType<SFTPFileSystem>(read.FileSystem);
            Assert.Equal("secret", fileSystem.Password.Value);
            // After the round trip the two instances are distinct but describe the same file
            // system.
            Assert.True(fileSystem.IsSameFileSystem(target.FileSystem));
            // RootPath is the scheme plus the host with a trailing slash, and with no port given
            // the port reads back as 22.
            Assert.Equal("sftp://files.example/", fileSystem.RootPath);
            Assert.Equal("/keys/id_rsa", fileSystem.Settings.Authorization.PublicKeyFile);
            Assert.Equal(22, fileSystem.Settings.Connection.Port);
            Assert.True(FolderTarget.IsSamePath(target, read));
        }

        [Fact]
        public void LocalFileSystemIsLeftOutAndReadBackAsDefault()
        {
            // With no FileSystem set, the target's local file system is not written at all.
            string xml = ToXml(new FolderTarget { Path = "/data/in" });

            Assert.Null(XDocument.Parse(xml).Root.Element("FileSystem.System"));
            // XML without the element reads back as a LocalFileSystem.
            Assert.IsType<LocalFileSystem>(FromXml<FolderTarget>(xml).FileSystem);
        }

        [Fact]
        public void LibrarianFlagsAtTheirDefaultsAreNotWritten()
        {
            // AllowRevisionRead is set to true and so is written; AllowUnpublishedFiles stays at
            // its default of true and is omitted.
            var target = new FolderTarget { Path = "lib://Labels", FileSystem = new LibrarianFileSystem { AllowRevisionRead = true } };

            XElement element = XDocument.Parse(ToXml(target)).Root.Element("FileSystem.Librarian");
            var read = (LibrarianFileSystem)FromXml<FolderTarget>(ToXml(target)).FileSystem;

            Assert.Equal("true", (string)element.Attribute("AllowRevisionRead"));
            Assert.Null(element.Attribute("AllowUnpublishedFiles"));
            Assert.True(read.AllowUnpublishedFiles);
            // The same flag is reachable through Settings.Librarian.
            Assert.True(read.Settings.Librarian.AllowRevisionRead);
        }

        [Fact]
        public void FileTargetAlwaysWritesItsFileSystem()
        {
            // With anonymous access, the file system read back has no authorization settings.
            var target = new FileTarget { Path = "ftp://host/a.txt", FileSystem = new FTPFileSystem { Host = "host", AnonymousEnabled = true } };

            var read = FromXml<FileTarget>(ToXml(target));

            var ftp = Assert.IsType<FTPFileSystem>(read.FileSystem);
            Assert.True(ftp.IsCompatiblePath(read.Path));
            Assert.Null(ftp.Settings.Authorization);
            // Unlike FolderTarget, even an empty FileTarget writes the local file system element.
            Assert.NotNull(XDocument.Parse(ToXml(new FileTarget())).Root.Element("FileSystem.System"));
            // A path of a single space counts as empty.
            Assert.True(FileTarget.IsPathNullOrWhiteSpace(new FileTarget { Path = " " }));
        }

        [Fact]
        public void VariableFileSystemIsReplacedByTheFileSystemItNames()
        {
            // Inbox names another variable, Real, which holds the FTP file system; resolving
            // follows the chain to that end.
            var variables = new DynamicConcurrentDictionary();
            variables["Inbox"] = new VariableFileSystem { Name = "Real" };
            variables["Real"] = new FTPFileSystem { Host = "host" };
            var target = new FolderTarget { Path = "ftp://host/in", FileSystem = new VariableFileSystem { Name = "Inbox" } };

            FolderTarget resolved = target.ResolveFileSystem(variables);

            // ResolveFileSystem returns a new target, and the original keeps its unresolved
            // variable file system.
            Assert.True(target.FileSystem.IsUnresolvedFileSystem);
            Assert.IsType<FTPFileSystem>(resolved.FileSystem);
            Assert.Equal("ftp://host/in", resolved.Path);
            // A name missing from the dictionary throws ArgumentException.
            Assert.Throws<ArgumentException>(() => new FolderTarget { FileSystem = new VariableFileSystem { Name = "None" } }.ResolveFileSystem(variables));
        }

        [Fact]
        public void FolderOfAPathOfAnotherFileSystemIsRefused()
        {
            // A vault path on the default local file system.
            var target = new FolderTarget { Path = "lib://Labels" };

            // Folder throws, while Exists and HasReadWritePermissions answer false instead.
            Assert.Throws<RepositoryException>(() => target.Folder);
            Assert.False(target.Exists());
            Assert.False(target.HasReadWritePermissions());
        }

        [Fact]
        public void LocalFolderTargetResolvesItsFolder()
        {
            using (var temp = new TempFolder())
            {
                var target = new FolderTarget { Path = temp.Path };
                // A plain folder path makes SetFileSystemByPath pick the local file system.
                target.SetFileSystemByPath();

                Assert.IsType<LocalFileSystem>(target.FileSystem);
                Assert.True(target.Exists());
                Assert.True(target.HasReadWritePermissions());

                // Passing true removes the folder itself, not only its contents.
                target.Delete(true);
                Assert.False(Directory.Exists(temp.Path));
            }
        }

        private static string ToXml<T>(T value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        private static T FromXml<T>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
