/*
 * Presents seven predefined account templates (Amazon S3, Dropbox, OneDrive, FTP, FTPS, SFTP,
 * WebDAV) as the items of a Caliburn.Micro conductor, and picking one adds it through the manager
 * view model. Each item pairs display text and a pack-URI icon with an account instance built when
 * the popup is constructed. Activating an item is the whole selection path: the conductor makes it
 * active, its account goes to the manager, and the popup closes itself.
 */
namespace Seagull.IntegrationUI.CloudStorage.ViewModels
{
    using System.ComponentModel;
    using System.Windows;

    using Caliburn.Micro;

    using Seagull.Services.StorageSite.Accounts;
    using Properties = IntegrationUI.CloudStorage.Properties;
    
    /// <summary>
    /// A View model that handles the selection of predefined storage accounts on client's request to add a new account
    /// </summary>
    public class AddAccountPopupViewModel : Conductor<AddAccountPopupViewModel.AddAccountItem>.Collection.OneActive
    {
        /// <summary>
        /// Receives the chosen account; it may be null, in which case a selection still closes the
        /// popup but adds nothing.
        /// </summary>
        private readonly StorageAccountManagerViewModel _storageViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddAccountPopupViewModel"/> class.
        /// </summary>
        public AddAccountPopupViewModel(StorageAccountManagerViewModel storageViewModel)
        {
            this._storageViewModel = storageViewModel;

            // FTP and FTPS both use FtpStorageAccount and differ only in UseSecuredFTP, which the
            // hosted-account editor later reads to tell them apart.
            var ftpAccountItem = new AddAccountItem
            {
                Name = Properties.Resources.CloudAccountType_FTP,
                Description = Properties.Resources.CloudAccountType_FTP_Description,
                Image = "pack://application:,,,/Seagull.Framework;component/Images/Repository/FTP_32x32.png",
                Account = new FtpStorageAccount { UseSecuredFTP = false }
            };

            var ftpssslAccountItem = new AddAccountItem
            {
                Name = Properties.Resources.CloudAccountType_FTPS,
                Description = Properties.Resources.CloudAccountType_FTPS_Description,
                Image = "pack://application:,,,/Seagull.Framework;component/Images/Repository/FTPSSL_32x32.png",
                Account = new FtpStorageAccount { UseSecuredFTP = true }
            };

            // SFTP has its own account type rather than an FtpStorageAccount flag, so the editor
            // routes it to a separate option screen.
            var sftpAccountItem = new AddAccountItem
            {
                Name = Properties.Resources.CloudAccountType_SFTP,
                Description = Properties.Resources.CloudAccountType_SFTP_Description,
                Image = "pack://application:,,,/Seagull.Framework;component/Images/Repository/FTPSecure_32x32.png",
                Account = new SFtpStorageAccount()
            };

            var webDavAccountItem = new AddAccountItem
            {
                Name = Properties.Resources.CloudAccountType_WebDav,
                Description = Properties.Resources.CloudAccountType_WebDav_Description,
                Image = "pack://application:,,,/Seagull.Framework;component/Images/Repository/WebDav_32x32.png",
                Account = new WebDavStorageAccount()
            };

            // Dropbox and OneDrive share CloudStorageAccount and are told apart only by the
            // CloudStorageAccountType passed in.
            var dropBoxAccountItem = new AddAccountItem
            {
                Name = Properties.Resources.CloudAccountName_Dropbox,
                Description = Properties.Resources.CloudAccountType_Dropbox_Description,
                Image = "pack://application:,,,/Seagull.Framework;component/Images/Repository/Dropbox_32x32.png",
                Account = new CloudStorageAccount(CloudStorageAccountType.Dropbox)
            };

            var skyDriveAccountItem = new AddAccountItem
            {
                Name = Properties.Resources.CloudAccountName_OneDrive,
                Description = Properties.Resources.CloudAccountType_OneDrive_Description,
                Image = "pack://application:,,,/Seagull.Framework;component/Images/Repository/OneDrive_48x48.png",
                Account = new CloudStorageAccount(CloudStorageAccountType.OneDrive)
            };

            var awsS3AccountItem = new AddAccountItem
            {
                Name = Properties.Resources.CloudAccountName_AmazonS3,
                Description = Properties.Resources.CloudAccountType_AmazonS3_Description,
                Image = "pack://application:,,,/Seagull.Framework;component/Images/Repository/Amazon_32x32.png",
                Account = new AmazonS3StorageAccount()
            };

            // The order of these Add calls, not the order the items are built, is the order the
            // conductor exposes: S3 first, WebDAV last.
            this.Items.Add(awsS3AccountItem);
            this.Items.Add(dropBoxAccountItem);
            this.Items.Add(skyDriveAccountItem);
            this.Items.Add(ftpAccountItem);
            this.Items.Add(ftpssslAccountItem);
            this.Items.Add(sftpAccountItem);
            this.Items.Add(webDavAccountItem);
        }

        /// <summary>
        /// Activates the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public override void ActivateItem(AddAccountItem item)
        {
            // The base call runs first so the item becomes ActiveItem before the popup closes.
            base.ActivateItem(item);

            if (!ReferenceEquals(item, null))
            {
                if (!ReferenceEquals(this._storageViewModel, null))
                {
                    // The account instance built in the constructor is passed as is, so the
                    // manager gets the same object the item holds.
                    this._storageViewModel.AddNewStorageAccount(item.Account);
                }

                // Closes with a true result whether or not a manager was present to take the
                // account.
                this.TryClose(true);
            }
        }

        /// <summary>
        /// A Pre defined account that should be addded on client's request
        /// </summary>
        public class AddAccountItem
        {
            /// <summary>
            /// A pack URI string for the icon, the same icons the hosted-account editor shows per
            /// kind.
            /// </summary>
            public string Image { get; set; }

            public string Name { get; set; }

            public string Description { get; set; }

            /// <summary>
            /// The unsaved template account handed to the manager when this item is activated.
            /// </summary>
            public StorageAccount Account { get; set; }
        }

    }
}
