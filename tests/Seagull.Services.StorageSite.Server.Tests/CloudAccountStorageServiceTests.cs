/*
 * Drives the cloud account storage service through its request and response calls, over an
 * accounts XML file in a temporary folder. StartService points a new service at that file and
 * starts it. A second service started over the same file stands in for a restart, so whatever it
 * reads must have been saved to disk. In the cases tested, failures come back as responses with
 * Error set and a message, not as exceptions. Accounts are looked up by a URL name without spaces,
 * so "My Box" is found as "MyBox".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Seagull.Framework.Encryption;
using Seagull.Services.StorageSite.Accounts;
using Seagull.Services.StorageSite.Contracts;
using Seagull.Services.StorageSite.Server.AccountStorageBackends;
using Xunit;

namespace Seagull.Services.StorageSite.Server.Tests
{
    /// <summary>
    /// The storage site service as its host runs it: started over the account file, called, stopped.
    /// </summary>
    public class CloudAccountStorageServiceTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own instance and so its own folder, and tests never see each other's
        /// accounts; Dispose deletes the folder with everything in it.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "StorageSite" + Guid.NewGuid().ToString("N"));

        private string AccountsFile
        {
            // The test never creates the CloudStorage folder, so the service's first save has to,
            // since the file is expected to exist after the first adds.
            get { return Path.Combine(_folder, "CloudStorage", "Accounts.xml"); }
        }

        public void Dispose()
        {
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        private CloudAccountStorageService StartService()
        {
            // Start loads whatever the file already holds, which is how a later service sees the
            // accounts added by an earlier one.
            var service = new CloudAccountStorageService { StorageMethod = new LocalFile(AccountsFile) };
            service.Start();
            return service;
        }

        private static CloudAccountResponse Add(CloudAccountStorageService service, StorageAccount account)
        {
            return service.AddCloudAccount(new AddCloudAccountRequest { CloudAccount = account });
        }

        private static StorageAccount Get(CloudAccountStorageService service, string name)
        {
            // Only the account is returned, which is null when the name is unknown.
            return service.GetCloudAccount(new CloudAccountRequest { AccountName = name }).CloudAccount;
        }

        [Fact]
        public void AccountsOfEveryKindAreSavedAtOnceAndOutliveARestart()
        {
            CloudAccountStorageService service = StartService();
            Assert.Equal(0, service.Count);
            Assert.False(Add(service, new CloudStorageAccount(CloudStorageAccountType.Dropbox) { AccountName = "My Box", IsAuthenticated = true, AccessToken = "token" }).Error);
            Assert.False(Add(service, new FtpStorageAccount { AccountName = "Ftp", Host = "ftp.example" }).Error);
            Assert.False(Add(service, new SFtpStorageAccount { AccountName = "Sftp", PrivateKeyFile = "key.pem" }).Error);
            Assert.False(Add(service, new AmazonS3StorageAccount { AccountName = "Shop Labels", IDKey = "id", SecretKey = new EncryptedString { Value = "s3-secret" } }).Error);
            Assert.False(Add(service, new WebDavStorageAccount { AccountName = "Dav", Host = "dav.example" }).Error);
            Assert.True(File.Exists(AccountsFile));
            // The S3 secret is written without its plain text, yet the restarted service reads
            // "s3-secret" back.
            Assert.DoesNotContain("s3-secret", File.ReadAllText(AccountsFile));

            // A second service over the file, as after a restart of the system service.
            CloudAccountStorageService restarted = StartService();
            // All five kinds of account load again from the file.
            Assert.Equal(5, restarted.GetCloudAccounts(new GetStorageAccountsRequest()).Accounts.Count);
            var box = (CloudStorageAccount)Get(restarted, "MyBox");
            Assert.Equal("token", box.AccessToken);
            Assert.Equal("s3-secret", ((AmazonS3StorageAccount)Get(restarted, "ShopLabels")).SecretKey.Value);
            Assert.Equal("dav.example", ((WebDavStorageAccount)Get(restarted, "Dav")).Host);

            // Accounts are removed under the URL name they were added with.
            CloudAccountResponse removed = restarted.RemoveCloudAccount(new CloudAccountRequest { AccountName = "ShopLabels" });
            Assert.False(removed.Error, removed.ErrorMessage);
            // The response carries the removed account under its display name with the space.
            Assert.Equal("Shop Labels", removed.CloudAccount.AccountName);
            restarted.Stop();
            // A third service over the file sees four accounts, so the removal was saved.
            Assert.Equal(4, StartService().Count);
        }

        [Fact]
        public void AnAccountReplacesOneOfItsKindUnderItsUrlNameOnly()
        {
            CloudAccountStorageService service = StartService();
            Add(service, new FtpStorageAccount { AccountName = "Labels Ftp", Host = "old.example" });

            // Adding the same kind under the same name replaces the account instead of adding one,
            // so the count stays 1 and the new host is read back.
            Assert.False(Add(service, new FtpStorageAccount { AccountName = "Labels Ftp", Host = "new.example" }).Error);
            Assert.Equal(1, service.Count);
            Assert.Equal("new.example", ((FtpStorageAccount)Get(service, "LabelsFtp")).Host);

            // An account of another kind under the same URL name is rejected, and the FTP account
            // stays in place.
            CloudAccountResponse otherKind = Add(service, new SFtpStorageAccount { AccountName = "Labels Ftp" });
            Assert.True(otherKind.Error);
            Assert.IsType<FtpStorageAccount>(Get(service, "LabelsFtp"));

            // A name of only whitespace counts as no name at all.
            Assert.Equal("No account name specified.", Add(service, new FtpStorageAccount { AccountName = " " }).ErrorMessage);
            Assert.Equal("Request objects can not be empty.", service.AddCloudAccount(null).ErrorMessage);
            // A request without an account is an error, just as a null request is.
            Assert.True(service.AddCloudAccount(new AddCloudAccountRequest()).Error);
            // Get and remove report an unknown name with different messages.
            Assert.Equal("The account named 'Nobody' has not been added.", service.GetCloudAccount(new CloudAccountRequest { AccountName = "Nobody" }).ErrorMessage);
            Assert.Equal("The account named 'Nobody' does not exist.", service.RemoveCloudAccount(new CloudAccountRequest { AccountName = "Nobody" }).ErrorMessage);
            // No accounts loaded and no storage error: an error answer all the same.
            Assert.True(new CloudAccountStorageService().GetCloudAccount(new CloudAccountRequest { AccountName = "Ftp" }).Error);
        }

        [Fact]
        public void ListsFilterByKindOrByAuthorization()
        {
            CloudAccountStorageService service = StartService();
            Add(service, new CloudStorageAccount(CloudStorageAccountType.Dropbox) { AccountName = "Box", IsAuthenticated = true, AccessToken = "t" });
            Add(service, new CloudStorageAccount(CloudStorageAccountType.OneDrive) { AccountName = "Drive" });
            Add(service, new FtpStorageAccount { AccountName = "Ftp" });
            Add(service, new SFtpStorageAccount { AccountName = "Sftp" });

            // The names are sorted so that the assertions do not depend on the order the service
            // lists accounts in.
            Func<GetStorageAccountsRequest, string[]> names = request =>
                service.GetCloudAccounts(request).Accounts.Select(account => account.AccountName).OrderBy(name => name).ToArray();
            // An empty type list applies no kind filter, and all four accounts are listed.
            Assert.Equal(new[] { "Box", "Drive", "Ftp", "Sftp" }, names(new GetStorageAccountsRequest { AccountTypes = new List<AccountType>() }));
            Assert.Equal(new[] { "Ftp" }, names(new GetStorageAccountsRequest { AccountTypes = new List<AccountType> { AccountType.FTP } }));
            // Several types give the accounts of any of them.
            Assert.Equal(new[] { "Box", "Sftp" }, names(new GetStorageAccountsRequest { AccountTypes = new List<AccountType> { AccountType.SFTP, AccountType.Dropbox } }));
            // With IsAuthenticated set, only cloud accounts in that state are listed and no FTP or
            // SFTP account appears. The type list is then not applied: FTP is asked for below, but
            // only the authenticated Dropbox account comes back.
            Assert.Equal(new[] { "Drive" }, names(new GetStorageAccountsRequest { IsAuthenticated = false }));
            Assert.Equal(new[] { "Box" }, names(new GetStorageAccountsRequest { IsAuthenticated = true, AccountTypes = new List<AccountType> { AccountType.FTP } }));
        }

        [Fact]
        public void UnAuthorizeIsSavedAndRenameRekeys()
        {
            CloudAccountStorageService service = StartService();
            Add(service, new CloudStorageAccount(CloudStorageAccountType.Dropbox) { AccountName = "Box", IsAuthenticated = true, AccessToken = "t" });
            Add(service, new FtpStorageAccount { AccountName = "Ftp" });
            // Only a cloud account answers the access token request with its token; asking for the
            // FTP account is an error.
            Assert.Equal("t", ((CloudStorageAccount)service.GetCloudAccountAccessToken(new CloudAccountRequest { AccountName = "Box" }).CloudAccount).AccessToken);
            Assert.True(service.GetCloudAccountAccessToken(new CloudAccountRequest { AccountName = "Ftp" }).Error);

            Assert.False(service.UnAuthorizeCloudAccount(new CloudAccountRequest { AccountName = "Box" }).Error);
            // Un-authorizing likewise applies only to cloud accounts.
            Assert.True(service.UnAuthorizeCloudAccount(new CloudAccountRequest { AccountName = "Ftp" }).Error);
            Assert.Equal("The account named 'Nobody' does not exist and therefore cannot be un-authorized.",
                service.UnAuthorizeCloudAccount(new CloudAccountRequest { AccountName = "Nobody" }).ErrorMessage);

            // The restarted service sees the un-authorization as saved, with the flag cleared and
            // the token set to an empty string.
            CloudAccountStorageService restarted = StartService();
            var box = (CloudStorageAccount)Get(restarted, "Box");
            Assert.False(box.IsAuthenticated);
            Assert.Equal(string.Empty, box.AccessToken);

            // A rename onto a name already in use is refused.
            Assert.True(restarted.RenameCloudAccount(new RenameCloudAccountRequest { OldAccountName = "Box", NewAccountName = "Ftp" }).Error);
            Assert.Equal("The account named 'Nobody' does not exist.", restarted.RenameCloudAccount(new RenameCloudAccountRequest { OldAccountName = "Nobody", NewAccountName = "Somebody" }).ErrorMessage);
            Assert.Equal("Account 'Box' cannot be renamed because no new name was specified.", restarted.RenameCloudAccount(new RenameCloudAccountRequest { OldAccountName = "Box" }).ErrorMessage);
            // A successful rename moves the account to its new name, where it is found, and the
            // old name then returns null.
            Assert.False(restarted.RenameCloudAccount(new RenameCloudAccountRequest { OldAccountName = "Box", NewAccountName = "Shop" }).Error);
            Assert.Equal("Shop", Get(restarted, "Shop").AccountName);
            Assert.Null(Get(restarted, "Box"));
        }
    }
}
