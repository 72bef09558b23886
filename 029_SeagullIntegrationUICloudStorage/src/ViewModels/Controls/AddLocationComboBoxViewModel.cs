/*
 * Offers a fixed list of storage location kinds a user can add: Amazon S3, Dropbox, OneDrive, FTP,
 * FTPS, SFTP and WebDAV. Each kind has text, an image and a blank account of the matching type.
 * Picking an entry queues a UI-thread call that passes that entry's account to the manager's
 * AddNewStorageAccount. The call then clears the selection and notifies the view, so the combo box
 * shows nothing selected and the same kind can be picked again. The list is built once in the
 * constructor and is never changed afterwards.
 */
using System.Collections.Generic;

using Caliburn.Micro;
using Seagull.IntegrationUI.CloudStorage.Model;
using Seagull.Services.StorageSite.Accounts;

namespace Seagull.IntegrationUI.CloudStorage.ViewModels.Controls
{
    public class AddLocationComboBoxViewModel : Screen
    {
        private List<LocationComboBoxItem> _locationItems;
        private LocationComboBoxItem _selectedLocation;

        /// <summary>
        /// The manager that receives each chosen account. It is held for the life of this control.
        /// </summary>
        private StorageAccountManagerViewModel _storageViewModel;

        public AddLocationComboBoxViewModel(StorageAccountManagerViewModel storageViewModel)
        {
            this._storageViewModel = storageViewModel;
            _locationItems = new List<LocationComboBoxItem>();

            AddPossibleLocations();
        }

        public List<LocationComboBoxItem> Locations
        {
            get { return this._locationItems; }
        }

        public LocationComboBoxItem SelectedLocation
        {
            get
            { return this._selectedLocation; }
            set
            {
                this._selectedLocation = value;
                // A null selection adds nothing.
                if (value == null)
                    return;

                // The add and the reset are queued on the UI thread instead of running inside the
                // setter.
                Execute.OnUIThreadAsync(() =>
                {
                    // Each entry holds one account instance made in AddPossibleLocations, so
                    // repeated picks of the same entry pass the same object.
                    this._storageViewModel.AddNewStorageAccount(value.Account);
                    // Written to the field directly, bypassing this setter, then announced so the
                    // view drops its selection.
                    this._selectedLocation = null;
                    NotifyOfPropertyChange(() => SelectedLocation);
                });
            
            }
        }

        /// <summary>
        /// The order of the Add calls is the order shown in the list.
        /// </summary>
        private void AddPossibleLocations()
        {
            var amazonS3 = new LocationComboBoxItem()
            {
                Name = Properties.Resources.CloudAccountName_AmazonS3,
                Description = Properties.Resources.CloudAccountType_AmazonS3_Description,
                Image = "pack://application:,,,/Seagull.Framework;component/Images/Repository/Amazon_48x48.png",
                Account = new AmazonS3StorageAccount()
            };

            this._locationItems.Add(amazonS3);

            var dropbox = new LocationComboBoxItem()
            {
                Name = Properties.Resources.CloudAccountName_Dropbox,
                Description = Properties.Resources.CloudAccountType_Dropbox_Description,
                Image = "pack://application:,,,/Seagull.Framework;component/Images/Repository/Dropbox_48x48.png",
                Account = new CloudStorageAccount(CloudStorageAccountType.Dropbox)
            };

            this._locationItems.Add(dropbox);

            var oneDrive = new LocationComboBoxItem()
            {
                Name = Properties.Resources.CloudAccountName_OneDrive,
                Description = Properties.Resources.CloudAccountType_OneDrive_Description,
                Image = "pack://application:,,,/Seagull.Framework;component/Images/Repository/OneDrive_48x48.png",
                Account = new CloudStorageAccount(CloudStorageAccountType.OneDrive)
            };

            this._locationItems.Add(oneDrive);

            // FTP and FTPS share FtpStorageAccount and differ only in UseSecuredFTP. Their names
            // come from the CloudAccountType_ resources rather than CloudAccountName_.
            var ftp = new LocationComboBoxItem()
            {
                Name = Properties.Resources.CloudAccountType_FTP,
                Description = Properties.Resources.CloudAccountType_FTP_Description,
                Image = "pack://application:,,,/Seagull.Framework;component/Images/Repository/FTP_32x32.png",
                Account = new FtpStorageAccount()
                {
                    UseSecuredFTP = false
                }
            };

            this._locationItems.Add(ftp);

            var ftps = new LocationComboBoxItem()
            {
                Name = Properties.Resources.CloudAccountType_FTPS,
                Description = Properties.Resources.CloudAccountType_FTPS_Description,
                Image = "pack://application:,,,/Seagull.Framework;component/Images/Repository/FTPSSL_32x32.png",
                Account = new FtpStorageAccount()
                {
                    UseSecuredFTP = true
                }
            };

            this._locationItems.Add(ftps);

            // SFTP has its own account type, unlike the two FTP entries above.
            var sftp = new LocationComboBoxItem()
            {
                Name = Properties.Resources.CloudAccountType_SFTP,
                Description = Properties.Resources.CloudAccountType_SFTP_Description,
                Image = "pack://application:,,,/Seagull.Framework;component/Images/Repository/FTPSecure_32x32.png",
                Account = new SFtpStorageAccount()
            };

            this._locationItems.Add(sftp);

            var webdav = new LocationComboBoxItem()
            {
                Name = Properties.Resources.CloudAccountType_WebDav,
                Description = Properties.Resources.CloudAccountType_WebDav_Description,
                Image = "pack://application:,,,/Seagull.Framework;component/Images/Repository/WebDav_32x32.png",
                Account = new WebDavStorageAccount()
            };

            this._locationItems.Add(webdav);
        }
    }

}
