/*
 * Lets the user choose where one file or folder target is stored (local, librarian, or a
 * configured storage account), and writes the chosen file system back onto that target. The
 * constructor builds the list at once with the local and librarian entries plus an "add new"
 * entry, and starts a background worker that fetches the storage accounts. When the worker
 * finishes, each account is converted to a file system and inserted ahead of the "add new" entry,
 * and the item matching the target's file system is selected again with undo recording suppressed.
 * A normal selection goes through the undo service. Picking the "add new" entry opens the account
 * setup dialog instead, and the account name chosen there is kept until the next worker result so
 * that account becomes the target's file system.
 */
using Caliburn.Micro;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.FileSystem;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.CloudStorage.Model;
using Seagull.Repository.FileTargets;
using Seagull.Services.StorageSite.Accounts;
using Seagull.Wpf;
using System;
using System.Collections.Generic;
using Seagull.Wpf.Mvvm.Services;
using System.Windows;
using Seagull.IO;


namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class FileSystemViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Initializes a new instance of the FileSystemViewModel class.
        /// </summary>
        /// <param name="fileTarget">File target</param>
        public FileSystemViewModel(FileTarget fileTarget)
        {
            if (fileTarget == null)
            {
                throw new ArgumentNullException("fileTarget");
            }

            // Exactly one of the two targets is non-null after either constructor; IsFileTarget
            // and AssociatedFileSystem rely on this to decide which target to read and write.
            _fileTarget = fileTarget;
            _folderTarget = null;
            InitializeFileSystemViewModel();
        }


        public FileSystemViewModel(FolderTarget folderTarget)
        {
            if (folderTarget == null)
            {
                throw new ArgumentNullException("folderTarget");
            }

            _folderTarget = folderTarget;
            _fileTarget = null;
            InitializeFileSystemViewModel();
        }

        private void InitializeFileSystemViewModel()
        {
            // The worker must exist before CreateFileStorageList runs, because that method calls
            // IsBusy and Start on it; in the reverse order it would throw a
            // NullReferenceException.
            _getCloudAccountsWorker = new GetStorageAccountsBackgroundWorker();
            _getCloudAccountsWorker.OnFinished += GetCloudAccountsWorker_OnFinished;

            _fileStorageSites = this.CreateFileStorageList();
        }

        /// <summary>
        /// Invoked from the undo-service callback each time the selected site is applied, which
        /// includes undo and redo replays.
        /// </summary>
        public Action OnFileSystemChanged { get; set; }

        #region Properties

        public FileStorageSitesList FileStorageSites
        {
            get
            {
                if (_fileStorageSites == null)
                {
                    _fileStorageSites = CreateFileStorageList();
                }

                return _fileStorageSites;
            }

            set
            {
                _fileStorageSites = value;
                NotifyOfPropertyChange(() => FileStorageSites);
                // Clearing the cached selection makes the SelectedStorageSite getter look up, in
                // the new list, the item for the target's current file system.
                _fileStorageSite = null;
                NotifyOfPropertyChange(() => SelectedStorageSite);
            }
        }

        /// <summary>
        /// A single static sentinel shared by every instance; the setter compares against it by
        /// reference, and the worker handler finds its position with IndexOf.
        /// </summary>
        private static FileSystemItem _addCloudStorageItem = new FileSystemItem(Resources.FileSystemAddNew);
        public FileSystemItem SelectedStorageSite
        {
            get
            {
                if (_fileStorageSite == null)
                {
                    // Reads the field rather than the property, and the result stays null if no
                    // item in the list matches the target's file system.
                    _fileStorageSite = _fileStorageSites.FindFileSystemItem(this.AssociatedFileSystem);
                }

                return _fileStorageSite;
            }

            set
            {
                // A null value, such as a binding clearing the selection, is ignored.
                if (value != null)
                {
                    if (value == _addCloudStorageItem)
                    {
                        var oldValue = this._fileStorageSite;
                        // The sentinel is kept as the selection while the dialog runs. The dialog
                        // is queued on the UI thread so the setter returns first.
                        _fileStorageSite = value;
                        Execute.OnUIThreadAsync(() =>
                        {
                            if (this.RunCloudAccountSetupDialog(string.Empty))
                            {
                                // On success the rebuilt list restarts the account fetch, and the
                                // handler then selects the account named in the dialog through
                                // _selectedCloudAccountName.
                                this.FileStorageSites = CreateFileStorageList();
                            }
                            else
                            {
                                // On cancel the previous item is restored, and the change is
                                // announced so the view stops showing the sentinel.
                                _fileStorageSite = oldValue;

                                NotifyOfPropertyChange(() => SelectedStorageSite);
                                NotifyOfPropertyChange(() => CanDoOptions);
                            }

                        });
                        return;
                    }

                    // Old and new items are handed to the undo service; the lambda applies
                    // whichever item is being set, both now and on undo or redo.
                    UndoRedoOperation.SubmitAndExecute(
                        _fileStorageSite,
                        value, settingValue =>
                        {
                            // The item is found again by file system, because the list may have
                            // been rebuilt since the undo entry was recorded. If there is no
                            // match, the first entry (the local one) is used.
                            _fileStorageSite = _fileStorageSites.FindFileSystemItem(settingValue.FileSystem);
                            if (_fileStorageSite == null)
                            {
                                _fileStorageSite = _fileStorageSites[0];
                            }

                            AssociatedFileSystem = _fileStorageSite.FileSystem;
                            NotifyOfPropertyChange(() => SelectedStorageSite);
                            NotifyOfPropertyChange(() => CanDoOptions);

                            if (OnFileSystemChanged != null)
                            {
                                OnFileSystemChanged();
                            }
                        },
                        true,
                        false);
                }
            }
        }

        public bool CanDoOptions
        {
            get
            {
                // Options apply only to account-backed file systems, not to local or librarian
                // ones.
                return !(this.AssociatedFileSystem is LocalFileSystem)
                    && !(this.AssociatedFileSystem is LibrarianFileSystem);
            }
        }

        public void DoOptions()
        {
            String selectedAccountName = string.Empty;

            if (this.SelectedStorageSite != null)
            {
                selectedAccountName = this.SelectedStorageSite.SiteName;
            }

            // The list is rebuilt whatever the dialog returns, so edited or removed accounts are
            // loaded again.
            this.RunCloudAccountSetupDialog(selectedAccountName);
            FileStorageSites = CreateFileStorageList();
        }

        /// <summary>
        /// Carries the name chosen in the dialog to GetCloudAccountsWorker_OnFinished, which clears
        /// it once that account is matched.
        /// </summary>
        private string _selectedCloudAccountName = string.Empty;
        private bool RunCloudAccountSetupDialog(string selectedAccountName)
        {
            var wm = Caliburn.Micro.IoC.Get<IWindowManager>();
            var curd = new CloudAccountSetupViewModel(wm);
            curd.SelectedAccountName = selectedAccountName;
            bool? result = wm.ShowDialog(curd, 
                settings: new System.Collections.Generic.Dictionary<string, object>() 
                { 
                    {"ShowInTaskbar", false }, 
                    {"Title", Resources.ManageCloudStorageLocations}, 
                    {"WindowStyle", WindowStyle.ToolWindow}
                });

            // ShowDialog returns a nullable bool; only an explicit true counts as success.
            bool doResult = (result.HasValue && result.Value);

            if (doResult)
            {
                _selectedCloudAccountName = curd.SelectedAccountName;
            }

            return doResult;
        }

        /// <summary>
        /// Returns the first item whose file system accepts the path. Otherwise it returns the last
        /// local item seen, or null if there is none. The sentinel's FileSystem may be null, hence
        /// the check.
        /// </summary>
        public FileSystemItem GetCompatibleFileSystemItem(string path)
        {
            FileSystemItem defaultItem = null;

            foreach (FileSystemItem item in this.FileStorageSites)
            {
                if (item.FileSystem != null && item.FileSystem.IsCompatiblePath(path))
                {
                    return item;
                }
                else if (item.FileSystem is LocalFileSystem)
                {
                    defaultItem = item;
                }
            }

            return defaultItem;
        }
        #endregion Properties

        #region Fields

        private FileTarget _fileTarget;
        private FolderTarget _folderTarget;

        private GetStorageAccountsBackgroundWorker _getCloudAccountsWorker;
        private FileStorageSitesList _fileStorageSites;
        private FileSystemItem _fileStorageSite;

        #endregion Fields

        #region Methods

        #region utility

        /// <summary>
        /// Reads and writes the file system of whichever target is set; assigning null throws.
        /// </summary>
        private FileSystem AssociatedFileSystem
        {
            get
            {
                if (IsFileTarget)
                {
                    return _fileTarget.FileSystem;
                }
                else
                {
                    return _folderTarget.FileSystem;
                }
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                if (IsFileTarget)
                {
                    _fileTarget.FileSystem = value;
                }
                else
                {
                    _folderTarget.FileSystem = value;
                }
            }
        }

        private FileStorageSitesList CreateFileStorageList()
        {
            // The list order is local, librarian, then the sentinel. The target's own file system
            // object fills its matching slot so FindFileSystemItem can match it. A target on an
            // account-backed file system has no entry until the worker adds accounts.
            FileStorageSitesList sites = new FileStorageSitesList();

            FileSystemItem itemFileSystem = new FileSystemItem(AssociatedFileSystem);

            if (AssociatedFileSystem is LocalFileSystem)
            {
                sites.Add(itemFileSystem);
            }
            else
            {
                sites.Add(new FileSystemItem(new LocalFileSystem()));
            }

            if (AssociatedFileSystem is LibrarianFileSystem)
            {
                sites.Add(itemFileSystem);
            }
            else
            {
                sites.Add(new FileSystemItem(new LibrarianFileSystem()));
            }

            // No new fetch starts while one is running; the running fetch's results go into
            // whatever list _fileStorageSites holds when it finishes.
            if (!_getCloudAccountsWorker.IsBusy)
            {
                _getCloudAccountsWorker.Start();
            }

            sites.Add(_addCloudStorageItem);

            return sites;
        }

        private bool IsFolderTarget
        {
            get
            {
                return (_folderTarget != null);
            }
        }

        private bool IsFileTarget
        {
            get
            {
                return (_fileTarget != null);
            }
        }

        private UndoRedoOperation UndoRedoOperation
        {
            get
            {
                return Caliburn.Micro.IoC.Get<UndoRedoOperation>();
            }
        }

        #endregion utility

        #region event handling

        /// <summary>
        /// Runs when the account fetch completes. On error no accounts are added, but the list is
        /// still announced and a selection is still made.
        /// </summary>
        private void GetCloudAccountsWorker_OnFinished(object sender, GetStorageAccountsEventArgs e)
        {
            if (e.Error == null)
            {
                foreach (StorageAccount account in e.Accounts)
                {
                    FileSystem fileSystem = this.ConvertStorageAccountToFileSystem(account);
                    // The comparison is culture-sensitive. The target switches to the newly
                    // converted file system once, and the name is then cleared so later results do
                    // not switch it again.
                    if (!string.IsNullOrWhiteSpace(_selectedCloudAccountName) && account.AccountName.Equals(_selectedCloudAccountName, StringComparison.CurrentCulture))
                    {
                        if (!object.ReferenceEquals(fileSystem, null))
                        {
                            this.AssociatedFileSystem = fileSystem;
                        }
                        _selectedCloudAccountName = string.Empty;
                    }
                    if (!object.ReferenceEquals(fileSystem, null))
                    {
                        FileSystemItem item = new FileSystemItem(fileSystem);
                        item.SiteName = account .AccountName;

                        // Accounts are inserted just before the sentinel. For example, in [local,
                        // librarian, add] the index is 2, the account goes to 2 and the sentinel
                        // moves to 3. If the index is 0 or -1 (missing), the account is appended.
                        int addCloudStorageItemIndex = _fileStorageSites.IndexOf(_addCloudStorageItem);
                        if (addCloudStorageItemIndex > 0)
                        {
                            _fileStorageSites.Insert(addCloudStorageItemIndex, item);
                        }
                        else
                        {
                            _fileStorageSites.Add(item);
                        }
                    }
                }
            }
            NotifyOfPropertyChange(() => FileStorageSites);

            FileSystemItem fileStorageSite = _fileStorageSites.FindFileSystemItem(AssociatedFileSystem);
            // The automatic selection is made inside the undo service's suppressor scope. If no
            // item matches, the first entry (the local one) is chosen.
            using (UndoRedoOperation.UndoSuppressor)
            {
                if (fileStorageSite != null)
                {
                    SelectedStorageSite = fileStorageSite;
                }
                else
                {
                    SelectedStorageSite = _fileStorageSites[0];
                }
            }
        }

        /// <summary>
        /// Maps each account type onto a matching file system and copies its connection settings.
        /// Account types not listed return null and are skipped by the caller. A cloud account type
        /// other than Dropbox throws NotSupportedException, which propagates out of the worker
        /// handler.
        /// </summary>
        private FileSystem ConvertStorageAccountToFileSystem(StorageAccount cloudAccount)
        {
            if (cloudAccount is FtpStorageAccount)
            {
                FtpStorageAccount ftpAccount = cloudAccount as FtpStorageAccount;
                FTPFileSystem ftp = new FTPFileSystem()
                {
                    AccountName = ftpAccount.AccountName,
                    AnonymousEnabled = ftpAccount.AnonymousEnabled,
                    Password = ftpAccount.Password,
                    Port = ftpAccount.Port,
                    Timeout = ftpAccount.Timeout,
                    UsePassiveMode = ftpAccount.UsePassiveMode,
                    UserName = ftpAccount.UserName,
                    UseSecuredFTP = ftpAccount.UseSecuredFTP,
                    Host = ftpAccount.Host
                };

                return ftp;
            }
            else if (cloudAccount is SFtpStorageAccount)
            {
                SFtpStorageAccount sftpAccount = cloudAccount as SFtpStorageAccount;
                SFTPFileSystem sftp = new SFTPFileSystem()
                {
                    AccountName = sftpAccount.AccountName,
                    Password = sftpAccount.Password,
                    Port = sftpAccount.Port,
                    PublicKeyFile = sftpAccount.PrivateKeyFile,
                    UserName = sftpAccount.UserName,
                    Host = sftpAccount.Host
                };

                return sftp;
            }
            else if (cloudAccount is CloudStorageAccount)
            {
                CloudStorageAccount cloudStorageAccount = cloudAccount as CloudStorageAccount;
                switch (cloudStorageAccount.Type)
                {
                    case CloudStorageAccountType.Dropbox:
                        DropboxFileSystem dropbox = new DropboxFileSystem()
                        {
                            AccountName = cloudAccount.AccountName,
                        };
                        return dropbox;

                    default:
                        throw new NotSupportedException();
                }
            }
            else if (cloudAccount is WebDavStorageAccount)
            {
                WebDavStorageAccount webDavStorageAccount = cloudAccount as WebDavStorageAccount;
                WebDavFileSystem webDav = new WebDavFileSystem()
                {
                    AccountName = webDavStorageAccount.AccountName,
                    Password = webDavStorageAccount.Password,
                    Port = webDavStorageAccount.Port,
                    UserName = webDavStorageAccount.UserName,
                    Host = webDavStorageAccount.Host,
                    UseSecureConnection = webDavStorageAccount.UseSecureConnection,
                    CheckCRL = webDavStorageAccount.CheckCRL,
                    CheckOCSP = webDavStorageAccount.CheckOCSP
                };

                return webDav;
            }
            return null;
        }
        #endregion event handling

        #endregion Methods
    }
}
