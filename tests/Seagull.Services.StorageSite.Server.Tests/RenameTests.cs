/*
 * Checks that a rename is written to the account file, by starting a second service over the same
 * file and looking the account up under both names. The rename is done by URL name.
 */
using System;
using System.IO;
using Seagull.Services.StorageSite.Accounts;
using Seagull.Services.StorageSite.Contracts;
using Seagull.Services.StorageSite.Server.AccountStorageBackends;
using Xunit;

namespace Seagull.Services.StorageSite.Server.Tests
{
    /// <summary>
    /// A renamed account after the service reads its account file again.
    /// </summary>
    public class RenameTests : IDisposable
    {
        /// <summary>
        /// The GUID folder is not created here; the service creates it when it first saves.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), "StorageSite" + Guid.NewGuid().ToString("N"), "Accounts.xml");

        public void Dispose()
        {
            // Deletes the whole folder, which only exists because the test saved an account.
            Directory.Delete(Path.GetDirectoryName(_file), true);
        }

        private CloudAccountStorageService StartService()
        {
            var service = new CloudAccountStorageService { StorageMethod = new LocalFile(_file) };
            service.Start();
            return service;
        }

        [Fact]
        public void RenamedAccountKeepsItsNewNameAfterARestart()
        {
            CloudAccountStorageService service = StartService();
            service.AddCloudAccount(new AddCloudAccountRequest { CloudAccount = new FtpStorageAccount { AccountName = "My Ftp", Host = "ftp.example" } });
            // The old name is given as the URL name "MyFtp", not as the display name "My Ftp".
            Assert.False(service.RenameCloudAccount(new RenameCloudAccountRequest { OldAccountName = "MyFtp", NewAccountName = "Shop" }).Error);

            // A second service over the same file reads the saved state, as it would after a
            // restart.
            CloudAccountStorageService restarted = StartService();
            CloudAccountResponse renamed = restarted.GetCloudAccount(new CloudAccountRequest { AccountName = "Shop" });
            Assert.False(renamed.Error, renamed.ErrorMessage);
            Assert.Equal("ftp.example", ((FtpStorageAccount)renamed.CloudAccount).Host);
            // The old name no longer finds the account after the restart.
            Assert.True(restarted.GetCloudAccount(new CloudAccountRequest { AccountName = "MyFtp" }).Error);
        }
    }
}
