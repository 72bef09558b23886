using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Caliburn.Micro;
using Seagull.IntegrationUI.CloudStorage.Messages;
using Seagull.IntegrationUI.CloudStorage.Model;
using Seagull.IntegrationUI.CloudStorage.Properties;
using Seagull.IntegrationUI.CloudStorage.ViewModels;
using Seagull.Security;
using Seagull.Services.Hosts.StorageSite;
using Seagull.Services.StorageSite.Accounts;
using Seagull.Services.StorageSite.Client;
using Seagull.Wpf.Mvvm.Services;
using Xunit;

namespace Seagull.IntegrationUI.CloudStorage.Tests
{
    /// <summary>
    /// The account manager's screens as the integration builder's dialog runs them, with Caliburn's
    /// event aggregator, against the storage site service hosted on the loopback endpoint of the
    /// test configuration. Mono has no WPF, so only what loads without WPF types runs here. The
    /// machine's account list and security settings are put back afterwards.
    /// </summary>
    public class AccountManagerTests : IClassFixture<AccountManagerTests.ContractFound>, IDisposable
    {
        private static readonly string[] MachineFiles =
        {
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Seagull", "Services", "CloudStorage", "Accounts.xml"),
            SecurityManager.LocalSecurityFile
        };
        private static int _securityWrites;
        private readonly string[] _saved = MachineFiles.Select(file => File.Exists(file) ? File.ReadAllText(file) : null).ToArray();
        private readonly IEventAggregator _events = new EventAggregator();

        public AccountManagerTests()
        {
            Array.ForEach(MachineFiles.Where(File.Exists).ToArray(), File.Delete);
            IoC.GetInstance = (service, key) => service == typeof(IEventAggregator) ? _events : null;
            // The background workers report on the thread pool, as nothing here pumps a UI thread.
            SynchronizationContext.SetSynchronizationContext(null);
        }

        public void Dispose()
        {
            Array.ForEach(MachineFiles.Where(File.Exists).ToArray(), File.Delete);
            for (int i = 0; i < MachineFiles.Length; i++)
            {
                if (_saved[i] != null)
                {
                    File.WriteAllText(MachineFiles[i], _saved[i]);
                }
            }
        }

        [Fact]
        public void EditorsSaveRenameUnauthorizeAndDeleteAccountsOfTheStorageSite()
        {
            var host = new StorageSiteWCFService();
            host.Start();
            try
            {
                var manager = new StorageAccountManagerViewModel(null);

                // An FTP account is saved only once its user name is valid; each rename moves it to the new key.
                var ftp = new HostedAccountViewModel(new FtpStorageAccount { AccountName = "Ftp", UrlAccountName = "Ftp", Host = "ftp.example" }, manager);
                manager.Items.Add(ftp);
                ftp.SaveAccount();
                Assert.Empty(Fetch().Accounts);
                ((FtpOptionViewModel)ftp.AccountOptionView).UserName = " u ";
                ftp.SaveAccount();
                ftp.AccountName = "Ftp Two";
                ftp.SaveAccount();
                ftp.AccountName = "Label Ftp";
                ftp.SaveAccount();
                Assert.Equal("u", ((FtpStorageAccount)Fetch().Accounts.Single(account => account.UrlAccountName == "LabelFtp")).UserName);

                // An S3 account needs both keys; a second editor under the same key is refused.
                var s3 = new AmazonS3OptionsViewModel("My Shop", manager) { IDKey = "id" };
                var clash = new AmazonS3OptionsViewModel("MyShop", manager) { IDKey = "other", SecretKey = "other" };
                manager.Items.Add(s3);
                s3.SaveAccount();
                Assert.Single(Fetch().Accounts);
                manager.Items.Add(clash);
                s3.SecretKey = "s3-secret";
                Assert.Equal(Resources.ValidationError_AccountName_AlreadyExists, ((IDataErrorInfo)s3)["AccountName"]);
                manager.Items.Remove(clash);
                s3.SaveAccount();
                var shop = (AmazonS3StorageAccount)Fetch().Accounts.Single(account => account.UrlAccountName == "MyShop");
                Assert.Equal(new[] { "My Shop", "id", "s3-secret" }, new[] { shop.AccountName, shop.IDKey, shop.SecretKey.Value });

                // Removing a Dropbox authorization asks the service under the account's key, not its name.
                new CloudAccountVault().AddAccount(new CloudStorageAccount(CloudStorageAccountType.Dropbox) { AccountName = "My Box", UrlAccountName = "MyBox", IsAuthenticated = true, AccessToken = "token" });
                var box = new CloudAccountViewModel((CloudStorageAccount)Fetch().Accounts.Single(account => account.UrlAccountName == "MyBox"), manager);
                Assert.False(box.CanAuthenticate);
                try
                {
                    box.RemoveAuthorization();
                }
                catch (FileNotFoundException)
                {
                    // After the service call the screen updates its status lamp, whose WPF types Mono lacks.
                }
                var stored = (CloudStorageAccount)Fetch().Accounts.Single(account => account.UrlAccountName == "MyBox");
                Assert.False(stored.IsAuthenticated);
                Assert.Equal(string.Empty, stored.AccessToken);

                // Saving the list saves every editor; a new cloud account starts without revocation checks.
                manager.Items.Add(new CloudAccountViewModel("Team Box", CloudStorageAccountType.OneDrive, manager));
                Assert.Equal(string.Empty, manager.SaveAccounts());
                var team = (CloudStorageAccount)Fetch().Accounts.Single(account => account.UrlAccountName == "TeamBox");
                Assert.Equal(CloudStorageAccountType.OneDrive, team.Type);
                Assert.False(team.CheckCRL || team.CheckOCSP || team.IsAuthenticated);

                ftp.DeleteAccount();
                Assert.Equal(new[] { "MyBox", "MyShop", "TeamBox" }, Fetch().Accounts.Select(account => account.UrlAccountName).OrderBy(name => name));
            }
            finally
            {
                host.Stop();
            }

            // Without the service the fetch reports WCF's error, and the manager shows it with the service text.
            GetStorageAccountsEventArgs down = Fetch();
            Assert.IsType<EndpointNotFoundException>(down.Error);
            Assert.Null(down.Accounts);

            // An editor's save or delete then fails too, and the user is told why instead of seeing nothing.
            var notices = new List<string>();
            IoC.GetInstance = (service, key) => service == typeof(IEventAggregator) ? _events : service == typeof(INotification) ? new Notices(notices) : null;
            var spare = new AmazonS3OptionsViewModel("Spare", new StorageAccountManagerViewModel(null)) { IDKey = "id", SecretKey = "secret" };
            spare.SaveAccount();
            spare.DeleteAccount();
            Assert.Equal(new[] { down.Error.Message, down.Error.Message }, notices);

            // (The shell is not activated here: activating it activates the account list, whose layout uses WPF types.)
            var controller = new ControllerViewModel(null);
            _events.Publish(new HasChangedMessage());
            Assert.True(controller.HasDataChanged);
            _events.Publish(new GetStorageAccountsMessage());
            Assert.True(SpinWait.SpinUntil(() => controller.ActiveItem is ErrorViewModel, TimeSpan.FromSeconds(60)));
            Assert.Equal(string.Format(Resources.BarTenderSystemServiceNotRunningWithDetails, down.Error.Message), ((ErrorViewModel)controller.ActiveItem).ErrorText);
            Assert.Equal(string.Empty, controller.SaveAccounts());
            Assert.False(controller.HasDataChanged);
        }

        [Fact]
        public void AUserWithoutTheIntegrationRightSeesWhyInsteadOfTheAccounts()
        {
            WriteSecurityDenyingIntegration();
            var controller = new ControllerViewModel(null);
            var error = (ErrorViewModel)controller.Items[0];
            int shown = 0;
            error.PropertyChanged += (sender, e) => shown += e.PropertyName == "ErrorText" ? 1 : 0;

            _events.Publish(new Seagull.Administration.Common.Messages.CurrentUserPermissionsChangedMessage(new SecurityPermission[0]));
            Assert.Same(error, controller.ActiveItem);

            // When a fetch ends (here with the service's absence) the message is shown again.
            _events.Publish(new GetStorageAccountsMessage());
            Assert.True(SpinWait.SpinUntil(() => shown >= 2, TimeSpan.FromSeconds(60)));
            Assert.Same(error, controller.ActiveItem);
            Assert.Equal(SecurityMessage.GetDescription(SecurityMessage.MsgNum.Msg1015NoUserPermission, System.Security.Principal.WindowsIdentity.GetCurrent().Name,
                SecurityManager.SecurityPermissionText(SecurityPermission.PerformIntegrationTask), SecurityManager.SecurityApplicationText(SecurityPermission.PerformIntegrationTask)), error.ErrorText);
        }

        [Fact]
        public void AccountNamesMustBeFilledPlainShortAndUniqueByKey()
        {
            var manager = new StorageAccountManagerViewModel(null);
            var ftp = new HostedAccountViewModel(new FtpStorageAccount { AccountName = "My FTP", UrlAccountName = "MyFTP" }, manager);
            var s3 = new AmazonS3OptionsViewModel("MyFTP", manager);
            manager.Items.Add(ftp);
            manager.Items.Add(s3);
            IDataErrorInfo errors = s3;

            Assert.Equal(Resources.ValidationError_AccountName_AlreadyExists, errors["AccountName"]);
            s3.AccountName = " ";
            Assert.Equal(Resources.ValidationError_AccountName_Empty, errors["AccountName"]);
            s3.AccountName = new string('a', 513);
            Assert.Equal(Resources.ValidationError_AccountName_TooLong, errors["AccountName"]);
            s3.AccountName = "My-Shop";
            Assert.Equal(Resources.ValidationError_AccountName_InvalidCharacters, errors["AccountName"]);
            s3.AccountName = "My Shop 2";
            Assert.Null(errors["AccountName"]);
            Assert.Equal("cloud://MyShop2/", s3.BaseUrl);
        }

        [Fact]
        public void HostedAccountsSwitchKindAndCheckHostPortAndTimeout()
        {
            var manager = new StorageAccountManagerViewModel(null);
            manager.Items.Add(new AmazonS3OptionsViewModel("SFTP", manager));
            var hosted = new HostedAccountViewModel(new FtpStorageAccount { AccountName = "Files", UrlAccountName = "Files", Host = "files.local", UserName = "u" }, manager);
            manager.Items.Add(hosted);
            IDataErrorInfo errors = hosted;

            // FTPS is the same account secured; SFTP is a new account with a free default name.
            hosted.IsFtpSslAccount = true;
            Assert.Equal(new[] { Resources.CloudAccountType_FTPS, "Files", "ftp://files.local/" }, new[] { hosted.AccountType, hosted.AccountName, hosted.BaseUrl });
            hosted.IsSftpAccount = true;
            Assert.Equal(new[] { Resources.CloudAccountType_SFTP, "SFTP 2", "SFTP2", "sftp://my.server.com/" }, new[] { hosted.AccountType, hosted.AccountName, hosted.UrlAccountName, hosted.BaseUrl });
            Assert.Equal(22, hosted.Port);
            hosted.IsFtpAccount = true;
            Assert.Equal(new[] { Resources.CloudAccountType_FTP, "Files" }, new[] { hosted.AccountType, hosted.AccountName });

            hosted.HostName = " -files ";
            Assert.Equal(Resources.ValidationError_HostNameNotValid, errors["HostName"]);
            hosted.HostName = "files 01";
            Assert.Equal(Resources.ValidationError_HostNameNotValid, errors["HostName"]);
            hosted.HostName = "files-01.local";
            Assert.Null(errors["HostName"]);
            hosted.Port = -1;
            Assert.Equal(Resources.ValidationError_Port_LessThanOne, errors["Port"]);
            hosted.Timeout = -1;
            Assert.Equal(Resources.ValidationError_Timeout_LessThanZero, errors["Timeout"]);

            var webDav = new WebDavOptionViewModel(new WebDavStorageAccount { Port = 8080 }, manager) { UseHttps = true };
            Assert.Equal(443, webDav.Port);
        }

        /// <summary>
        /// Mono's WCF finds the contract that the configuration names by looking through the loaded
        /// assemblies in load order; it fails once on each assembly whose types do not load (those
        /// built on WPF) and skips it afterwards. Those failures are spent here.
        /// </summary>
        public class ContractFound
        {
            public ContractFound()
            {
                for (int tries = 0; ; tries++)
                {
                    try
                    {
                        new ChannelFactory<Seagull.Services.StorageSite.Contracts.ICloudAccountStorageService>("*").Close();
                        return;
                    }
                    catch (System.Reflection.ReflectionTypeLoadException) when (tries < 50)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// The messages the screens show the user, collected instead of shown.
        /// </summary>
        private sealed class Notices : INotification
        {
            private readonly List<string> _messages;

            public Notices(List<string> messages)
            {
                _messages = messages;
            }

            public NotificationResult Notify(string notificationMessage, string title, NotificationResultOption option, NotificationImage resultImage, NotificationResult defaultResult)
            {
                _messages.Add(notificationMessage);
                return NotificationResult.Ok;
            }
        }

        /// <summary>
        /// The account list as the integration builder's file pickers fetch it.
        /// </summary>
        private static GetStorageAccountsEventArgs Fetch()
        {
            var worker = new GetStorageAccountsBackgroundWorker();
            GetStorageAccountsEventArgs result = null;
            using (var done = new ManualResetEventSlim())
            {
                worker.OnFinished += (sender, e) => { result = e; done.Set(); };
                worker.Start();
                Assert.True(done.Wait(TimeSpan.FromSeconds(60)));
            }
            return result;
        }

        /// <summary>
        /// Security enabled, Everyone having no rights of the integration application.
        /// </summary>
        private static void WriteSecurityDenyingIntegration()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SecurityManager.LocalSecurityFile));
            File.WriteAllText(SecurityManager.LocalSecurityFile, "<Security Enabled=\"True\"><SecurityOptions AllowLoginOverride=\"False\" /><UserRights>" +
                "<Group Name=\"Everyone\" SID=\"S-1-1-0\"><ApplicationRights Application=\"6\" Allow=\"0\" Deny=\"0\" /></Group></UserRights></Security>");
            // Each write gets its own time, so the settings are read again.
            File.SetLastWriteTimeUtc(SecurityManager.LocalSecurityFile, new DateTime(2021, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMinutes(++_securityWrites));
        }
    }
}
