using System;
using Xunit;
using IOPath = System.IO.Path;

namespace Seagull.Repository.Tests
{
    public class PathTests
    {
        [Theory]
        [InlineData("lib://Labels/a.btw", "lib://Labels", "a.btw", "lib://")]
        [InlineData("lib://Labels", "lib://", "Labels", "lib://")]
        [InlineData("ftp://host/in/a.txt", "ftp://host/in", "a.txt", "ftp://host/")]
        [InlineData("ftp://host/a.txt", "ftp://host/", "a.txt", "ftp://host/")]
        [InlineData("cloud://Shop/bucket/in/a.btw?region=eu-west-1", "cloud://Shop/bucket/in", "a.btw", "cloud://Shop/")]
        public void RepositoryPathsAreSplitAtSlashes(string path, string directory, string fileName, string root)
        {
            Assert.Equal(directory, Path.GetDirectory(path));
            Assert.Equal(fileName, Path.GetFileName(path));
            Assert.Equal(root, Path.GetPathRoot(path));
        }

        [Fact]
        public void RootsHaveNoDirectory()
        {
            // A bare root has no parent, so GetDirectory gives null rather than an empty string,
            // while the file name of a root is empty.
            Assert.Null(Path.GetDirectory("lib://"));
            Assert.Null(Path.GetDirectory("ftp://host/"));
            Assert.Equal(string.Empty, Path.GetFileName("ftp://host/"));
        }

        [Fact]
        public void LocalPathsFollowTheMachine()
        {
            string file = IOPath.Combine(IOPath.GetTempPath(), "in", "a.btw");

            Assert.Equal(IOPath.GetDirectoryName(file), Path.GetDirectory(file));
            Assert.Equal(IOPath.GetDirectoryName(file), Path.GetDirectory("file://" + file));
            Assert.Equal("a.btw", Path.GetFileName(file));
            // With a trailing separator, GetDirectoryName gives the last folder's name, in, rather
            // than its parent.
            Assert.Equal("in", Path.GetDirectoryName(IOPath.GetDirectoryName(file) + IOPath.DirectorySeparatorChar));
            Assert.True(Path.IsLocalFilePath(file));
            Assert.False(Path.IsLocalFilePath("lib://Labels"));
            Assert.False(Path.IsLocalFilePath(@"\\server\share\a.btw"));
            Assert.False(Path.IsLocalFilePath("a.btw"));
        }

        [Fact]
        public void SeparatorsAreAddedAndCombinedByKind()
        {
            Assert.Equal("lib://Labels/", Path.AppendDirectorySeparator("lib://Labels"));
            Assert.Equal("lib://Labels/", Path.AppendDirectorySeparator("lib://Labels/"));
            // The leading slash of the second part is dropped rather than doubled; plain local
            // parts are joined as System.IO.Path.Combine joins them.
            Assert.Equal("amazon://acc/bucket/a.btw", Path.Combine("amazon://acc/bucket/", "/a.btw"));
            Assert.Equal(IOPath.Combine("in", "a.btw"), Path.Combine("in", "a.btw"));
        }

        [Fact]
        public void PrefixesIgnoreCase()
        {
            Assert.True(Path.HasLibPrefix("LIB://Labels"));
            Assert.True(Path.HasCloudPrefix("Cloud://Shop/"));
            Assert.True(Path.HasAmazonS3Prefix("amazon://Shop/"));
            Assert.False(Path.HasSFTPPrefix("ftp://host/"));
            Assert.False(Path.HasFTPPrefix("sftp://host/"));
        }

        [Fact]
        public void EqualPathsIgnoreCaseAndTrailingSeparator()
        {
            Assert.Equal(new Path("lib://Labels/In/"), new Path("LIB://labels/in"));
            Assert.NotEqual(new Path("lib://Labels/In"), new Path("lib://Labels/Out"));
            Assert.Equal(new Path("lib://a").GetHashCode(), new Path("LIB://A/").GetHashCode());
            Assert.True(new Path("lib://Labels/In").Equals("LIB://labels/in/"));
            // The string overload ignores case by default; passing StringComparison.Ordinal makes
            // the case of Labels/In count.
            Assert.False(new Path("lib://Labels/In").Equals("lib://labels/in", StringComparison.Ordinal));
            Assert.True(new Path("lib://Labels/In/A").Contains(new Path("lib://labels/in")));
            // Containment goes by whole segments: Inbox is not inside In even though its name
            // starts with those letters.
            Assert.False(new Path("lib://Labels/Inbox").Contains(new Path("lib://Labels/In")));
        }
    }
}
