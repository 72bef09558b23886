using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Action = System.Action;
using Ninject;
using Seagull.Framework.Undo;
using Seagull.IntegrationUI.Builder.Main.Models.FileSystem;
using Seagull.IntegrationUI.Builder.Main.ViewModels.AccountSetup;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.CloudStorage.Model;
using Seagull.Repository.FileTargets;
using FileTarget = global::BarTender.Services.Integrations.FileTarget;
using Seagull.Services.StorageSite.Accounts;
using Seagull.Wpf;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    /// <summary>
    /// Defines a File System interface
    /// </summary>
    public class FileSystemViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Shared by every instance and always the last entry of a list. The setter recognises it
        /// by reference and opens the account dialog instead of changing the file system.
        /// </summary>
        private static FileSystemItem _addCloudStorageItem = new FileSystemItem(Resources.FileSystemAddNew, "AddNewFileSystem");
        /// <summary>
        /// Shared placeholder shown when the target's file system matches no entry. Its FileSystem
        /// is overwritten each time it is used, so it carries the target's own settings.
        /// </summary>
        private static FileSystemItem _unknownAccount = new FileSystemItem(Resources.FileSystem_UnknownAccount, "UnknownAccountType");
        private FileTarget _fileTarget;
        private FolderTarget _folderTarget;
        private GetStorageAccountsBackgroundWorker _getCloudAccountsWorker;
        private FileStorageSitesList _fileStorageSites;
        private FileSystemItem _fileStorageSite;
        private string _selectedCloudAccountName = string.Empty;



        /// <summary>
        /// Initializes a new instance of the FileSystemViewModel class
        /// </summary>
        /// <param name="fileTarget"></param>
        public FileSystemViewModel(FileTarget fileTarget)
            : base()
        {
            // Exactly one of the two targets is non-null for the life of the view model;
            // AssociatedFileSystem, IsFileTarget and IsFolderTarget depend on that.
            if (fileTarget == null)
            {
                throw new ArgumentNullException("fileTarget");
            }

            _fileTarget = fileTarget;
            _folderTarget = null;


            // Must run after the target is stored, since building the list reads
            // AssociatedFileSystem.
            InitializeFileSystemViewModel();
        }

        /// <summary>
        /// Initializes a new instance of the FileSystemViewModel class
        /// </summary>
        /// <param name="folderTarget">The Folder target object</param>
        public FileSystemViewModel(FolderTarget folderTarget)
            : base()
        {
            if (folderTarget == null)
            {
                throw new ArgumentNullException("folderTarget");
            }

            _folderTarget = folderTarget;
            _fileTarget = null;

            InitializeFileSystemViewModel();

        }



        /// <summary>
        /// Initializes the fileSystemViewModel
        /// </summary>
        private void InitializeFileSystemViewModel()
        {
            _getCloudAccountsWorker = new GetStorageAccountsBackgroundWorker();
            // Attached before CreateFileStorageList starts the worker, so the first result is not
            // missed.
            _getCloudAccountsWorker.OnFinished += GetCloudAccountsWorker_OnFinished;

            // Holds only local disk, the document library and the add entry until the worker
            // finishes and inserts the accounts.
            _fileStorageSites = CreateFileStorageList();
        }

        /// <summary>
        /// Gets or sets a method that will be called when the file system has changed
        /// </summary>
        public Action OnFileSystemChanged
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the list of file storage sites
        /// </summary>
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

                // Clearing the cached selection makes the getter look it up again in the new list
                // from the target's file system.
                _fileStorageSite = null; 
                NotifyOfPropertyChange(() => SelectedStorageSite);
            }
        }

        /// <summary>
        /// Gets or sets the currently selected storage site
        /// </summary>
        public FileSystemItem SelectedStorageSite
        {
            get
            {
                if (_fileStorageSite == null)
                {
                    // Can stay null when no entry matches; the worker's finish handler then
                    // selects the unknown placeholder.
                    _fileStorageSite = _fileStorageSites.FindFileSystemItem(AssociatedFileSystem);
                }

                return _fileStorageSite;
            }

            set
            {
                // Null is ignored, so a list control clearing its selection never changes the
                // target.
                if (value != null)
                {
                    // Picking the add entry records no undo step and leaves the target unchanged
                    // unless an account is selected afterwards.
                    if (value == _addCloudStorageItem)
                    {
                        var oldValue = _fileStorageSite;
                        _fileStorageSite = value;

                        // Deferred so the setter returns before the modal dialog opens.
                        Execute.OnUIThreadAsync( 
                            () =>
                            {

                                if (RunCloudAccountSetupDialog(string.Empty))
                                {
                                    // Rebuilding resets the selection and reloads the accounts;
                                    // the finish handler then selects the account confirmed in the
                                    // dialog.
                                    FileStorageSites = CreateFileStorageList();
                            }
                            else
                            {
                                    // On cancel the previous entry is restored and announced
                                    // again, so the view moves off the add entry.
                                    _fileStorageSite = oldValue;

                                    NotifyOfPropertyChange(() => SelectedStorageSite);
                                    NotifyOfPropertyChange(() => CanDoOptions);
                                }
                            }
                            );

                            return;
                    }




                    // Every real change goes through the global undo service; undo reapplies the
                    // previous entry through the same method.
                    UndoRedoOperation.SubmitAndExecute(_fileStorageSite, value, updateSelectedFileSystemItem, true);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the view model can perform its options command
        /// </summary>
        public bool CanDoOptions
        {
            get
            {
                // Only remote accounts have settings to edit; local disk and the document library
                // have none.
                bool canDoOptions = !(AssociatedFileSystem is LocalFileSystem) && !(AssociatedFileSystem is LibrarianFileSystem);
                return canDoOptions;
            }
        }

        /// <summary>
        /// Executes the options dialog for this file system
        /// </summary>
        public void DoOptions()
        {
            string selectedAccountName = string.Empty;
            if (SelectedStorageSite != null)
            {
                selectedAccountName = SelectedStorageSite.SiteName;
            }

            RunCloudAccountSetupDialog(selectedAccountName);
            // The list is rebuilt even when the dialog is cancelled, so edits or deletions saved
            // in the dialog still show.
            FileStorageSites = CreateFileStorageList();
        }

        /// <summary>
        /// Run the Cloud Account Setup dialog. Return true of the user confirmed, false otherwise
        /// </summary>
        /// <returns></returns>
        private bool RunCloudAccountSetupDialog(string selectedAccountName)
        {
            BusyCursor.Wait();
            var windowManager = IoC.Get<IWindowManager>();
            CloudAccountSetupViewModel viewModel = new CloudAccountSetupViewModel(windowManager); // by doing this we allow this to customize the settings window, if we don't all customization will happen in the views code behind and we wone be able to use ninject
            viewModel.SelectedAccountName = selectedAccountName; // pass in a selected account name if it is to be used.


            bool? dialogResult = windowManager.ShowDialog(viewModel, settings: new Dictionary<string, object>
                                                                   {
                                                                       {"ShowInTaskbar", false},
                                                                       {
                                                                           "Title",
                                                                           Properties.Resources
                                                                               .ManageCloudStorageLocations
                                                                       },
                                                                       {"WindowStyle", System.Windows.WindowStyle.ToolWindow}
                                                                   });
            // A null result, such as from closing the window, counts as cancel.
            bool result = dialogResult.HasValue && dialogResult.Value;
            if (result)
            {
                // Remembered so the finish handler can select this account once the accounts are
                // reloaded; it is cleared there when matched.
                _selectedCloudAccountName = viewModel.SelectedAccountName;
            }

            return result;
        }

        /// <summary>
        /// Get the FileSystem the item belongs to by checking the search path
        /// </summary>
        /// <param name="path">The full file path to the object</param>
        /// <returns></returns>
        public FileSystemItem GetCompatibleFileSystemItem(string path)
        {
            // The first compatible entry wins. Otherwise the last local entry seen is returned,
            // and null only when the list has none.
            FileSystemItem fileSystemItem = null;
            foreach (var fsItem in this.FileStorageSites)
            {
                if (fsItem.FileSystem != null && fsItem.FileSystem.IsCompatiblePath(path))
                {
                    return fsItem;
                }

                if (fsItem.FileSystem is LocalFileSystem)
                {
                    fileSystemItem = fsItem;
                }
            }

            return fileSystemItem;
        }

        #region Private Members

        /// <summary>
        /// Gets or sets the associated file system item
        /// </summary>
        private FileSystem AssociatedFileSystem
        {
            get
            {
                // The getter checks the folder target first and the setter the file target first;
                // both agree because only one is ever set.
                if (IsFolderTarget)
                {
                    return _folderTarget.FileSystem;
                }
                else
                {
                    return _fileTarget.FileSystem;
                }
            }

            set
            {
                if (value == null)
                {
                    // A target can never be left without a file system.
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

        /// <summary>
        /// Retruns a list of File System Items available for selection
        /// </summary>
        /// <returns></returns>
        private FileStorageSitesList CreateFileStorageList()
        {
            // Order is local disk, document library, the accounts from the worker, then the add
            // entry, which must stay last.
            FileStorageSitesList fileStorageList = new FileStorageSitesList();

            // We need to add the current file system to the list if they currently are using a cloud system
            // we don't want to force them into a diffferent option. 
            FileSystemItem currentFileSystemItem = new FileSystemItem(AssociatedFileSystem); 

            // When the target already uses local disk or the library, its own object is listed
            // instead of a new default one, so its settings stay selectable.
            if (AssociatedFileSystem is LocalFileSystem)
            {
                fileStorageList.Add(currentFileSystemItem);
            }
            else
            {
                fileStorageList.Add(new FileSystemItem(new LocalFileSystem()));
            }
            if (AssociatedFileSystem is LibrarianFileSystem)
            {
                fileStorageList.Add(currentFileSystemItem);
            }
            else
            {
                fileStorageList.Add(new FileSystemItem(new LibrarianFileSystem()));
            }

            // A run still in progress from an earlier list is not restarted; when it finishes it
            // fills whichever list is current then.
            if (!_getCloudAccountsWorker.IsBusy)
            {
                _getCloudAccountsWorker.Start();
            }

            fileStorageList.Add(_addCloudStorageItem);

            return fileStorageList;
        }



        /// <summary> Gets a value indicating whether the associated file system is a folder target file system </summary>
        private bool IsFolderTarget
        {
            get 
            {
                return _folderTarget != null;
            }
        }

        /// <summary> Gets a value indicating whether the associated file system is a file target file system </summary>
        private bool IsFileTarget
        {
            get 
            {
                return _fileTarget != null;
            }
        }



        /// <summary> Gets the Global undo service </summary>
        private UndoRedoOperation UndoRedoOperation
        {
            get { return IoC.Get<UndoRedoOperation>(); }
        }

        /// <summary>
        /// This method processes the results of the cloud account setup run. It does not process the User Interface
        /// it's designed to be run in the background. It will update the cloud storage locations as the UI is able
        /// </summary>
        /// <param name="sender">who called us</param>
        /// <param name="e"> the arguments from the setup process, what (if anything) that it processed</param>
        private void GetCloudAccountsWorker_OnFinished(object sender, GetStorageAccountsEventArgs e)
        {

            // we don't want to create undo operations for this as it inserts operations that are not created by the user.
            bool suppressUndo = String.IsNullOrEmpty(_selectedCloudAccountName);

            // lets add these accounts to the view, but only if no error has occured. 
            if (e.Error == null)
            {
                // Accounts are added only when the load succeeded; the selection below still runs
                // after an error.
                foreach (StorageAccount storageAccount in e.Accounts)
                {
                    FileSystem fileSystem = ConvertStorageAccountToFileSystem(storageAccount);

                    // Account names are compared case-sensitively under the current culture.
                    if (string.IsNullOrWhiteSpace(_selectedCloudAccountName) == false && storageAccount.AccountName.Equals(_selectedCloudAccountName, StringComparison.CurrentCulture))
                    {
                        // Set without undo, and with the same object that goes into the list, so
                        // the lookup below finds it.
                        if (object.ReferenceEquals(fileSystem, null) == false)
                        {
                            AssociatedFileSystem = fileSystem; // make sure we use the same file system object in the view. 
                        }
                        _selectedCloudAccountName = string.Empty;
                    }


                    // Account types the converter does not handle come back as null and are left
                    // out.
                    if (object.ReferenceEquals(fileSystem, null) == false)
                    {
                        var newItem = new FileSystemItem(fileSystem);
                        newItem.SiteName = FileSystemItem.GetFileSystemDisplayName(fileSystem);
                        newItem.ItemName = storageAccount.AccountName;

                        // We need to insert these before the add cloud Storage item.
                        int index = _fileStorageSites.IndexOf(_addCloudStorageItem);
                        // IndexOf gives -1 when the add entry is absent, and the account is then
                        // appended. In a list from CreateFileStorageList the add entry sits at
                        // index 2 or later.
                        if (index > 0)
                        {
                            _fileStorageSites.Insert(index, newItem);
                        }
                        else
                        {
                            _fileStorageSites.Add(newItem);
                        }
                    }
                }
            }


            NotifyOfPropertyChange(() => FileStorageSites);

            var foundItem = _fileStorageSites.FindFileSystemItem(AssociatedFileSystem);

            // A using statement skips a null resource, so the selection is recorded as an undo
            // step only when an account name was pending from a confirmed dialog.
            using (suppressUndo ? this.UndoRedoOperation.UndoSuppressor : null)
            {
                if (foundItem != null)
                {
                    SelectedStorageSite = foundItem;
                }
                else 
                {
                    // The placeholder keeps the target's current file system, so selecting it does
                    // not change the target.
                    _unknownAccount.FileSystem = AssociatedFileSystem;
                    SelectedStorageSite = _unknownAccount;
                }
            }
        }

        /// <summary>
        /// Converts a CloudAccount object to a FileSystem object for use with Integration Builder
        /// </summary>
        /// <param name="cloudAccount">the cloud acconut to convert
        /// </param><returns>the equilivent FileSystem object</returns>
        private FileSystem ConvertStorageAccountToFileSystem(StorageAccount cloudAccount)
        {
            // Returns null for unrecognised account types and for cloud types other than Dropbox
            // and OneDrive; the caller skips null.
            if (cloudAccount is FtpStorageAccount)
            {
                var ftpAccount = cloudAccount as FtpStorageAccount;

                var fileSystem = new FTPFileSystem();

                fileSystem.AccountName = ftpAccount.AccountName;
                fileSystem.UrlAccountName = ftpAccount.UrlAccountName;
                fileSystem.AnonymousEnabled = ftpAccount.AnonymousEnabled;
                fileSystem.Password = ftpAccount.Password;
                fileSystem.Port = ftpAccount.Port;
                fileSystem.Timeout = ftpAccount.Timeout;
                fileSystem.UsePassiveMode = ftpAccount.UsePassiveMode;
                fileSystem.UserName = ftpAccount.UserName;
                fileSystem.UseSecuredFTP = ftpAccount.UseSecuredFTP;
                fileSystem.Host = ftpAccount.Host;

                return fileSystem;
            }

            if (cloudAccount is SFtpStorageAccount)
            {
                var sftpAccount = cloudAccount as SFtpStorageAccount;

                var fileSystem = new SFTPFileSystem();

                fileSystem.AccountName = sftpAccount.AccountName;
                fileSystem.UrlAccountName = sftpAccount.UrlAccountName;
                fileSystem.Password = sftpAccount.Password;
                fileSystem.Port = sftpAccount.Port;
                fileSystem.PublicKeyFile = sftpAccount.PrivateKeyFile;
                fileSystem.UserName = sftpAccount.UserName;
                fileSystem.Host = sftpAccount.Host;


                return fileSystem;
            }

            if (cloudAccount is CloudStorageAccount)
            {
                var cloudStorageAccount = cloudAccount as CloudStorageAccount;

                switch (cloudStorageAccount.Type)
                {
                    case CloudStorageAccountType.Dropbox:
                        var dropboxFileSystem = new DropboxFileSystem();
                        dropboxFileSystem.AccountName = cloudAccount.AccountName;
                        dropboxFileSystem.UrlAccountName = cloudAccount.UrlAccountName;
                        return dropboxFileSystem;
                    case CloudStorageAccountType.OneDrive:
                        var onedriveFileSystem = new OneDriveFileSystem();
                        onedriveFileSystem.AccountName = cloudAccount.AccountName;
                        onedriveFileSystem.UrlAccountName = cloudAccount.UrlAccountName;
                        return onedriveFileSystem;
                    default:
                        return null;
                }
            }

            if (cloudAccount is WebDavStorageAccount)
            {
                var webDavAccount = cloudAccount as WebDavStorageAccount;

                var fileSystem = new WebDavFileSystem();

                fileSystem.AccountName = webDavAccount.AccountName;
                fileSystem.UrlAccountName = webDavAccount.UrlAccountName;
                fileSystem.Password = webDavAccount.Password;
                fileSystem.Port = webDavAccount.Port;
                fileSystem.UserName = webDavAccount.UserName;
                fileSystem.Host = webDavAccount.Host;

                fileSystem.UseSecureConnection = webDavAccount.UseSecureConnection;
                fileSystem.CheckCRL = webDavAccount.CheckCRL;
                fileSystem.CheckOCSP = webDavAccount.CheckOCSP;

                return fileSystem;
            }

            if (cloudAccount is AmazonS3StorageAccount)
            {
                var amazonS3StorageAccount = cloudAccount as AmazonS3StorageAccount;

                var systemStorage = new AmazonS3FileSystem();
                systemStorage.AccountName = amazonS3StorageAccount.AccountName;
                systemStorage.UrlAccountName = amazonS3StorageAccount.UrlAccountName;
                return systemStorage;
            }

            return null;
        }

        /// <summary>
        /// Updates the object when there is a change
        /// </summary>
        /// <param name="settingValue"></param>
        private void updateSelectedFileSystemItem(FileSystemItem settingValue)
        {
            // Serves as both the do and the undo action, so all selection state is rebuilt from
            // the given entry alone.
            _fileStorageSite = _fileStorageSites.FindFileSystemItem(settingValue.FileSystem);

            if (_fileStorageSite == null)
            {
                // We can't cycle through the available file systems so we can't find the one that might be in use
                // Lets try to put it into the list 
                if (!_fileStorageSites.Contains(_unknownAccount))
                {
                    // Count - 1 places the placeholder just before the add entry, which is last.
                    _fileStorageSites.Insert(_fileStorageSites.Count - 1, _unknownAccount);
                    // Set only when the placeholder is first inserted.
                    _unknownAccount.FileSystem = settingValue.FileSystem;
                }
                _fileStorageSite = _unknownAccount;
            }

            // The target always takes the file system of the entry finally chosen; for the
            // placeholder, that is the one it carries.
            AssociatedFileSystem = _fileStorageSite.FileSystem;
            NotifyOfPropertyChange(() => SelectedStorageSite);
            NotifyOfPropertyChange(() => CanDoOptions);


            if (OnFileSystemChanged != null)
            {
                // Raised after the change notifications, so listeners see the updated selection.
                OnFileSystemChanged();
            }

            // if we have a known file system, make sure we don't have a "UnknownAccountType" item in the visuble list
            if (_fileStorageSite != _unknownAccount)
            {
                // The placeholder stays listed only while no known entry matches.
                _fileStorageSites.Remove(_unknownAccount);
            }
        }


        #endregion
    }
}
