/*
 * Creates the FTP folder-info type by name through reflection from a bare "total" listing line,
 * and expects it to report that line as unsupported.
 */
using System;
using Seagull.Repository.Interfaces;
using Xunit;

namespace Seagull.Repository.Tests
{
    public class FtpListingTests
    {
        [Fact]
        public void ListingLineOfNoKnownLayoutIsNoSupportedFolder()
        {
            Type folderInfo = typeof(RepositoryFolder).Assembly.GetType("Seagull.Repository.Repositories.Ftp.Ftp_FolderInfo");

            var info = (IFtp_FolderInfo)Activator.CreateInstance(folderInfo, "total 12");

            Assert.False(info.Supported);
        }
    }
}
