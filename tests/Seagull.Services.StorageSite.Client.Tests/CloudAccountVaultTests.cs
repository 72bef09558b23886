/*
 * Runs the client-side account vault against a storage site service hosted in this process, over a
 * WCF endpoint from the test configuration. The service keeps its accounts in a shared file under
 * common application data. That file's contents are saved when the test object is built, and they
 * are put back in Dispose. A single test adds, lists, un-authorizes and removes accounts. It then
 * shows how caching vaults hold on to the last list they fetched, and that calls fail once the
 * host is stopped.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Seagull.Framework.Encryption;
using Seagull.Services.Hosts.StorageSite;
using Seagull.Services.StorageSite.Accounts;
using Seagull.Services.StorageSite.Contracts;
using Xunit;

namespace Seagull.Services.StorageSite.Client.Tests
{
    /// <summary>
    /// The vault against the storage site service as the system service hosts it, on the loopback
    /// endpoint of the test configuration. The service keeps this machine's account list, which the
    /// test puts back afterwards. One test opens the service: Mono does not run WCF reliably in a
    /// process after an application domain that used it was unloaded.
    /// </summary>
    public class CloudAccountVaultTests : IDisposable
    {
        /// <summary>
        /// This is the account file of this machine, and the service both reads and writes it.
        /// </summary>
        private static readonly string AccountsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "Seagull", "Services", "CloudStorage", "Accounts.xml");
        /// <summary>
        /// Field initializers run before the constructor body, so the file is read here before the
        /// constructor deletes it; null means no file existed.
        /// </summary>
        private readonly string _saved = File.Exists(AccountsFile) ? File.ReadAllText(AccountsFile) : null;

        public CloudAccountVaultTests()
        {
            // File.Delete raises no error when the file is missing, so every test starts with no
            // accounts.
            File.Delete(AccountsFile);
        }

        public void Dispose()
        {
            // If no file existed before the test, the one the test created is deleted; otherwise
            // the saved text is written back.
            if (_saved == null)
            {
                File.Delete(AccountsFile);
            }
            else
            {
                File.WriteAllText(AccountsFile, _saved);
            }
        }

        [Fact]
        public void AccountsAreAddedListedUnAuthorizedAndRemovedThroughTheService()
        {
            var host = new StorageSiteWCFService();
            // The host is started inside the test and stopped in the finally block, so the
            // endpoint is closed even when an assertion fails.
            host.Start();
            try
            {
                // With UseCaching off, every call goes to the service, so each result reflects the
                // latest change.
                var vault = new CloudAccountVault { UseCaching = false };
                vault.AddAccount(new CloudStorageAccount(CloudStorageAccountType.Dropbox) { AccountName = "My Box", UrlAccountName = "MyBox", IsAuthenticated = true, AccessToken = "token" });
                vault.AddAccount(new AmazonS3StorageAccount { AccountName = "Shop", UrlAccountName = "Shop", IDKey = "id", SecretKey = new EncryptedString { Value = "s3-secret" } });
                vault.AddAccount(new FtpStorageAccount { AccountName = "Ftp", UrlAccountName = "Ftp", Host = "ftp.example", UserName = "u", Password = new EncryptedString { Value = "pw" } });

                // Keyed by URL name; a duplicate URL name would make ToDictionary throw.
                var accounts = vault.GetAllAccounts().ToDictionary(account => account.UrlAccountName);
                Assert.Equal(3, accounts.Count);
                // The token, the S3 secret and the FTP password all come back intact through the
                // service.
                Assert.Equal("token", ((CloudStorageAccount)accounts["MyBox"]).AccessToken);
                Assert.Equal("s3-secret", ((AmazonS3StorageAccount)accounts["Shop"]).SecretKey.Value);
                Assert.Equal("pw", ((FtpStorageAccount)accounts["Ftp"]).Password.Value);

                // Un-authorizing clears the token to an empty string and sets IsAuthenticated to
                // false.
                vault.UnAuthorizeAccount("MyBox");
                var box = (CloudStorageAccount)vault.GetAllAccounts().Single(account => account.UrlAccountName == "MyBox");
                Assert.False(box.IsAuthenticated);
                Assert.Equal(string.Empty, box.AccessToken);

                vault.RemoveAccount("MyBox");
                // The vault turns the service's error for a missing account into an
                // InvalidOperationException that carries the service's message.
                var refused = Assert.Throws<InvalidOperationException>(() => vault.RemoveAccount("MyBox"));
                Assert.Equal("The account named 'MyBox' does not exist.", refused.Message);
                Assert.Equal(new[] { "Ftp", "Shop" }, vault.GetAllAccounts().Select(account => account.UrlAccountName).OrderBy(name => name));
                // The service has saved the remaining accounts to the shared file.
                Assert.Contains("ftp.example", File.ReadAllText(AccountsFile));

                // A caching vault answers from the list fetched last, until a change made through a vault.
                var cached = new CloudAccountVault();
                // This caching vault fetches the two remaining accounts and keeps the list.
                Assert.Equal(2, cached.GetAllAccounts().Count);
                // "*" makes the factory use the one client endpoint configured for this contract,
                // which lets the removal skip the vault entirely.
                var factory = new ChannelFactory<ICloudAccountStorageService>("*");
                factory.CreateChannel().RemoveCloudAccount(new CloudAccountRequest { AccountName = "Ftp" });
                factory.Close();
                // A new caching vault still reports 2, so the cached list is shared between vault
                // instances and is not refreshed by a change made outside a vault.
                Assert.Equal(2, new CloudAccountVault().GetAllAccounts().Count);
                // The vault without caching asks the service and sees only Shop.
                Assert.Single(vault.GetAllAccounts());
            }
            finally
            {
                host.Stop();
            }

            // Once the host has stopped, no endpoint is listening, and the call fails with
            // EndpointNotFoundException.
            Assert.Throws<EndpointNotFoundException>(() => new CloudAccountVault { UseCaching = false }.GetAllAccounts());
            // The service saved the removal made over the raw channel to the file.
            Assert.DoesNotContain("Ftp", File.ReadAllText(AccountsFile));
        }
    }
}
