using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Seagull.Administration.Common;
using Seagull.Administration.Common.Messages;
using Seagull.Administration.Common.Models;
using Seagull.Administration.Interfaces;
using Seagull.Administration.Messages;
using Seagull.Administration.Module.SystemDb.Models;
using Seagull.Administration.Module.SystemDb.Properties;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Seagull.Framework.Threading;
using Seagull.Framework.Utility;
using Seagull.BtSystem.BtStringResources;
using Seagull.IO;
using Seagull.Security;
using Seagull.Wpf.Mvvm.Services;
using Seagull.Wpf.Mvvm;

namespace Seagull.Administration.Module.SystemDb.ViewModels
{
    /// <summary>
    /// View Model class for the SystemDbAdminTasksView.
    /// </summary>
    public class SystemDbAdminTasksViewModel : AdministrationModuleScreen<SystemDbAdminTasksViewModel>, Caliburn.Micro.IHandle<CurrentUserPermissionsChangedMessage>
    {
        /// <summary>
        /// Subscriptions below are made only for models that are non-null.
        /// </summary>
        private readonly SharedDataModel                _sharedDataModel;
        private readonly IAdminTasksModel               _adminTasksModel;
        private readonly IConnectionStatusModel         _connectionStatusModel;
        private readonly ISystemServiceStatusModel      _systemServiceStatusModel;
        private readonly ISystemDbStatusModel           _systemDbStatusModel;
        private readonly Caliburn.Micro.IEventAggregator _eventAggregator;
        private readonly RemoteFilenameDialogViewModel  _remoteFilenameDialogViewModel;
        private readonly SystemDbSizeViewModel          _sizeViewModel;
        private readonly INotification                  _notification;
        private readonly IFileNameService               _fileNameService;
        private readonly SystemDatabaseWizardHelper     _wizardHelper;

        /// <summary>
        /// Set only around a restore in this class; other jobs are detected through the model's
        /// IsMaintenanceRunning.
        /// </summary>
        private AutoNotifyProperty<bool>                            _isMaintenanceInProgress;
        private readonly AutoNotifyProperty<SystemServiceStatus>    _systemServiceStatus;

        /// <summary>
        /// The page of the administrative tasks on the system database.
        /// </summary>
        public SystemDbAdminTasksViewModel(IAdminTasksModel adminTasksModel,
                                           IConnectionStatusModel connectionStatusModel,
                                           ISystemServiceStatusModel systemServiceStatusModel,
                                           ISystemDbStatusModel systemDbStatusModel,
                                           SystemDatabaseWizardHelper wizardHelper,
                                           SharedDataModel sharedDataModel,
                                           RemoteFilenameDialogViewModel remoteFilenameDialogViewModel,
                                           SystemDbSizeViewModel sizeViewModel,
                                           IFileNameService fileNameService,
                                           INotification notification,
                                           Caliburn.Micro.IEventAggregator eventAggregator)
        {
            InitializationInProgress = true;
            _adminTasksModel = adminTasksModel;
            _connectionStatusModel = connectionStatusModel;
            _systemServiceStatusModel = systemServiceStatusModel;
            _systemDbStatusModel = systemDbStatusModel;
            _wizardHelper = wizardHelper;
            _sharedDataModel = sharedDataModel;
            _remoteFilenameDialogViewModel = remoteFilenameDialogViewModel;
            _sizeViewModel = sizeViewModel;
            _fileNameService = fileNameService;
            _notification = notification;
            _eventAggregator = eventAggregator;
            _eventAggregator.Subscribe(this);

            _isMaintenanceInProgress = new AutoNotifyProperty<bool>(() => IsMaintenanceInProgress, NotifyOfPropertyChange, true);
            _systemServiceStatus = new AutoNotifyProperty<SystemServiceStatus>(() => SystemServiceStatus, NotifyOfPropertyChange, true);
            SystemServiceStatus = _systemServiceStatusModel.Status;
            PermissionDeniedMessage = SecurityMessage.GetDescription(SecurityMessage.MsgNum.SecurityPermissionDenied,
                                                                     System.Security.Principal.WindowsIdentity.GetCurrent().Name,
                                                                     SecurityManager.SecurityPermissionText(SecurityPermission.UpdateCallAccountingDataBase),
                                                                     SecurityManager.SecurityApplicationText(SecurityPermission.UpdateCallAccountingDataBase));

            DisplayName = Resources.SystemDbAdminTasksViewModel_DisplayName;
            PageId = "SystemDatabase/AdminTasks";
            SortKey = Resources.SystemDbAdminTasksViewModel_SortKey;
            IsRoot = false;
            HelpPath = GetHelpPath();
            InitializationInProgress = false;
        }

        #region Help

        /// <summary>
        /// Get path to the help file for this screen. Will locate the correct file for the current culture.
        /// </summary>
        /// <returns></returns>
        private string GetHelpPath()
        {
            return HelpUtility.GetLocalizedHelpFilePath("Help\\AdminConsole.chm");
        }

        #region AdministrationModuleScreen Overrides

        /// <summary>
        /// Initialize the UI.
        /// </summary>
        protected override void OnInitModule()
        {
            if (_connectionStatusModel != null)
            {
                _connectionStatusModel.PropertyChanged += OnConnectionStatusModelPropertyChanged;
            }

            if (_systemServiceStatusModel != null)
            {
                _systemServiceStatusModel.PropertyChanged += OnSystemServiceStatusModelPropertyChanged;
            }

            if (_systemDbStatusModel != null)
            {
                _systemDbStatusModel.PropertyChanged += OnSystemDbStatusModelPropertyChanged;
            }

            if (_wizardHelper != null)
            {
                // Connection status refreshing is stopped while the wizard runs and restarted when
                // it ends.
                _wizardHelper.BeginWizard += OnBeginWizard;
                _wizardHelper.EndWizard += OnEndWizard;
            }

            base.OnInitModule();
        }

        /// <summary>
        /// Called when the SystemDbStatusModel triggers a property change event.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">List of changes that triggered the event</param>
        private void OnSystemDbStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var iModel = sender as ISystemDbStatusModel;
            if (iModel != null)
            {
                // The two checks are independent, so an event naming either property re-raises
                // only its matching view property.
                if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.Status))
                {
                    NotifyOfPropertyChange(() => SystemDatabaseStatus);
                }
                if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.ConnectionErrorMessage))
                {
                    NotifyOfPropertyChange(() => ConnectionErrorMessage);
                }
            }
        }

        /// <summary>
        /// Called when we are closed/hidden.
        /// </summary>
        /// <param name="close">does the user want to close this screen</param>
        protected override void OnDeactivate(bool close)
        {
            // Stop monitoring the status events when being closed
            if (close)
            {
                // Handlers are removed only when the screen closes, so status updates keep
                // arriving while it is just hidden.
                if (_connectionStatusModel != null)
                {
                    _connectionStatusModel.PropertyChanged -= OnConnectionStatusModelPropertyChanged;
                }

                if (_systemDbStatusModel != null)
                {
                    _systemDbStatusModel.PropertyChanged -= OnSystemDbStatusModelPropertyChanged;
                }

                if (_wizardHelper != null)
                {
                    _wizardHelper.BeginWizard -= OnBeginWizard;
                    _wizardHelper.EndWizard -= OnEndWizard;
                }
            }

            base.OnDeactivate(close);
        }

        private void OnEndWizard(object sender, EventArgs e)
        {
            if (_connectionStatusModel != null)
            {
                _connectionStatusModel.StartRefreshing();
            }
        }

        private void OnBeginWizard(object sender, EventArgs e)
        {
            if (_connectionStatusModel != null)
            {
                _connectionStatusModel.StopRefreshing();
            }
        }
        #endregion

        #endregion

        #region Connection Information

        /// <summary>
        /// Called when the ConnectionStatusModel triggers a property change event.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">List of changes that triggered the event</param>
        /// 
        private void OnConnectionStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only DatabaseIsSetUp changes are forwarded; SystemDatabaseIsSetup reads the value
            // straight from the model.
            if (e.PropertyName == PropertyUtility.GetPropertyName(() => _connectionStatusModel.DatabaseIsSetUp))
            {
                NotifyOfPropertyChange(() => SystemDatabaseIsSetup);
            }
        }

        #endregion
        #region SystemServiceInformation

        /// <summary>
        /// Called when the SystemServiceStatusModel triggers a property change event.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">List of changes that triggered the event</param>
        /// 
        private void OnSystemServiceStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var iModel = sender as ISystemServiceStatusModel;
            if (iModel != null && e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.Status))
            {
                // Copied into this screen's own notifying property rather than forwarded, so
                // bindings see the last status reported.
                SystemServiceStatus = iModel.Status;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Display the Db status.
        /// </summary>
        public SystemDatabaseStatus SystemDatabaseStatus
        {
            get { return _systemDbStatusModel.Status; }
        }

        /// <summary>
        /// Get the connection error message.
        /// </summary>
        public string ConnectionErrorMessage
        {
            get { return _systemDbStatusModel.ConnectionErrorMessage; }
        }

        /// <summary>
        /// The message to be displayed when the current user does not have the rights.
        /// </summary>
        public string PermissionDeniedMessage
        {
            get;
            private set;
        }

        /// <summary>
        /// Is Maintenance task in progress.
        /// </summary>
        public bool IsMaintenanceInProgress
        {
            get { return _isMaintenanceInProgress.Value; }
            private set { _isMaintenanceInProgress.Value = value; }
        }
        #endregion

        #region General
        /// <summary>
        /// Launch the backup file name dialog.
        /// </summary>
        public void Backup()
        {
            // Both guards run before any dialog. Unsaved changes are either saved or the action is
            // dropped, and a running maintenance job blocks the backup with a warning.
            if (CheckDataSaved() && !CheckMaintenanceRunning())
            {
                var lastUsedFileName = _adminTasksModel.BackupPath;
                // The last backup path seeds both the suggested file name and the dialog's
                // starting folder.
                var folder = Path.GetDirectoryName(lastUsedFileName);

                string selectedFile = null;
                if (_adminTasksModel.IsLocalServer)
                {
                    //show local file dialog
                    selectedFile = _fileNameService.GetSingleFileNameForSave(Resources.SystemDbAdminTasksViewModel_SelectBackupFile, lastUsedFileName,
                    false, BtStrings.IDS_BACKUP_FILE_EXTENSION, BtStrings.IDS_BACKUP_FILE_MASK, folder, true, false, true);
                }
                else
                {
                    //show remote file dialog
                    _remoteFilenameDialogViewModel.FileName = lastUsedFileName;
                    _remoteFilenameDialogViewModel.Operation = RemoteOperation.Backup;
                    bool? result = _remoteFilenameDialogViewModel.ShowDialog();
                    // Only an explicit OK (true) takes the name; false or null leaves selectedFile
                    // null.
                    if (result == true)
                    {
                        selectedFile = _remoteFilenameDialogViewModel.FileName;
                    }
                }

                // Execute the backup task if a file was selected
                if (!string.IsNullOrWhiteSpace(selectedFile) && !CheckMaintenanceRunning())
                {
                    // Maintenance is checked again because a job may have started while the dialog
                    // was open; a blank or whitespace name also skips the backup.
                    _adminTasksModel.BackupDatabase(selectedFile);
                }
            }
        }

        /// <summary>
        /// Launch the restore file name dialog, stopping the system service if necessary, and
        /// restoring the database.
        /// </summary>
        public void Restore()
        {
            if (CheckDataSaved() && !CheckMaintenanceRunning())
            {
                var lastUsedFileName = _adminTasksModel.BackupPath;
                var folder = Path.GetDirectoryName(lastUsedFileName);

                string selectedFile = null;
                if (_adminTasksModel.IsLocalServer)
                {
                    //show local file dialog
                    selectedFile = _fileNameService.GetSingleFileNameForOpen(Resources.SystemDbAdminTasksViewModel_SelectBackupFile, lastUsedFileName,
                        true, BtStrings.IDS_BACKUP_FILE_EXTENSION, BtStrings.IDS_BACKUP_FILE_MASK, folder, true);
                }
                else
                {
                    //show remote file dialog
                    _remoteFilenameDialogViewModel.FileName = lastUsedFileName;
                    _remoteFilenameDialogViewModel.Operation = RemoteOperation.Restore;
                    bool? result = _remoteFilenameDialogViewModel.ShowDialog();
                    if (result == true)
                    {
                        selectedFile = _remoteFilenameDialogViewModel.FileName;
                    }
                }

                // Execute the restore task if a file was selected
                if (!string.IsNullOrWhiteSpace(selectedFile) && !CheckMaintenanceRunning())
                {
                    // Set before status monitoring is cancelled and the restore starts; only
                    // CleanupAfterRestore clears it.
                    IsMaintenanceInProgress = true;

                    // stop monitoring status before restore, it will be stopped during the restore
                    _systemDbStatusModel.Cancel();
                    RestoreCore(selectedFile);
                }
            }
        }

        /// <summary>
        /// Perform the restore asynchronously.
        /// </summary>
        private void RestoreCore(string backupFile)
        {
            // The restore step itself runs with CancellationToken.None; only the polling step
            // takes this token.
            var ctrlSrc = new CancellationTokenSource();
            var token = ctrlSrc.Token;

            Action doRestoreDb = () => _adminTasksModel.RestoreDatabase(backupFile);

            // Polled every two seconds once the restore call has returned.
            Func<bool> doCheckRestoreDbDone = AwaitMaintenanceCompletion;

            Action doWaitRestoreDb = CleanupAfterRestore;

            // The polling continuation is NotOnFaulted and NotOnCanceled, while cleanup runs however
            // the restore call and the polling end. ExecuteSynchronously asks for
            // each step to run on the thread that finished the previous one.
            doRestoreDb.DoNow(CancellationToken.None)
                .ThenDoAtIntervalUntil(doCheckRestoreDbDone, false, new TimeSpan(0,0,2), token, TaskContinuationOptions.NotOnFaulted | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.ExecuteSynchronously)
                .ThenDo(doWaitRestoreDb, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously);
        }

        private bool AwaitMaintenanceCompletion()
        {
            // Returns true while the model still reports maintenance running.
            return _adminTasksModel.IsMaintenanceRunning;
        }

        /// <summary>
        /// Wait for Db restore to complete, start polling for the Db status, and
        /// clear the maintenance in progress flag.
        /// </summary>
        private void CleanupAfterRestore()
        {
            // A fixed three-second delay before status monitoring restarts on the restored
            // database. It blocks whichever thread runs this continuation.
            Thread.Sleep(3000);

            // Start the Restored DB status monitoring
            _systemDbStatusModel.Start();

            // Cleared last, so the flag stays set until monitoring has been restarted.
            IsMaintenanceInProgress = false;
        }

        private void Pause()
        {
            Thread.Sleep(3000);
        }

        /// <summary>
        /// Launch the purge data warning.
        /// </summary>
        public void Purge()
        {
            if (CheckDataSaved() && !CheckMaintenanceRunning())
            {
                // Yes (primary) runs a backup instead of purging, No (secondary) purges at once,
                // and Cancel or Escape does nothing.
                var resultOption = _notification.Notify(Resources.SystemDbAdminTasksViewModel_Purge,
                                                                DisplayName,
                                                                NotificationResultOption.YesNoCancel,
                                                                NotificationImage.Warning,
                                                                NotificationResult.CancelOrEscapePressed);
                switch (resultOption)
                {
                    case NotificationResult.PrimaryButton:
                        // No purge follows this backup; the user has to start Purge again.
                        Backup();
                        break;

                    case NotificationResult.SecondaryButton:
                        _adminTasksModel.PurgeDatabase();
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Run the scheduled maintenance now.
        /// </summary>
        public void RunMaintenanceNow()
        {
            if (CheckDataSaved() && !CheckMaintenanceRunning())
            {
                _adminTasksModel.RunScheduledMaintenance();
            }
        }

        /// <summary>
        /// Checks if the data has been saved, and prompts the user if the data
        /// has not been saved to save it.
        /// </summary>
        private bool CheckDataSaved()
        {
            // Defaults to true, so callers go ahead at once when nothing has changed.
            var saved = true;

            // Let the user know their data will be lost and to save if required
            if (_sharedDataModel.DataHasChanged)
            {
                // OK saves and lets the task go ahead. Cancel or any other result returns false,
                // and the caller drops the task without saving.
                saved = (_notification.Notify(Resources.SystemDbAdminTasksViewModel_DataChanged,
                    Resources.SaveChanges,
                    NotificationResultOption.OkCancel,
                    NotificationImage.Question) == NotificationResult.PrimaryButton);

                if (saved == true)
                {
                    _sharedDataModel.SaveData();
                }
            }

            return saved;
        }

        /// <summary>
        /// Checks if a maintenance task is running, and notifies the user if it is.
        /// </summary>
        private bool CheckMaintenanceRunning()
        {
            // Returns true when a job is running, after warning the user; callers negate it to
            // decide whether to go ahead.
            var inprogress = _adminTasksModel.IsMaintenanceRunning;
            if (inprogress)
            {
                _notification.Notify(Resources.MaintenanceTaskRunning,
                    DisplayName,
                    NotificationResultOption.Ok,
                    NotificationImage.Warning);
            }

            return inprogress;
        }

        /// <summary>
        /// Launch the DB size tool.
        /// </summary>
        public void ViewDbSize()
        {
            _sizeViewModel.ShowDialog();
        }

        /// <summary>
        /// Returns the Database setup information.
        /// </summary>
        public bool SystemDatabaseIsSetup
        {
            get { return _connectionStatusModel.DatabaseIsSetUp; }
        }

        /// <summary>
        /// Gets the status of the system service
        /// </summary>
        public SystemServiceStatus SystemServiceStatus
        {
            get { return _systemServiceStatus.Value;  }
            private set { _systemServiceStatus.Value = value; }
        }

        /// <summary>
        /// Navigate to the Services page.
        /// </summary>
        public void GotoServicesPage()
        {
            _eventAggregator.Publish(new NavigationRequestMessage("Services"));
        }

        /// <summary>
        /// Launch the database wizard.
        /// </summary>
        public void LaunchDatabaseWizard()
        {
            _wizardHelper.ShowWizard(false);
        }

        /// <summary>
        /// Launch the database wizard in upgrade mode.
        /// </summary>
        public void LaunchDatabaseWizardUpgrade()
        {
            _wizardHelper.ShowWizard(true);
        }

        #region IHandle<CurrentUserPermissionsChangedMessage> Implementation
        private IEnumerable<SecurityPermission> _currentUserPermissions;

        /// <summary>
        /// The message that is sent with the list of permission granted to
        /// the currently signed in user.
        /// </summary>
        private IEnumerable<SecurityPermission> CurrentUserPermissions
        {
            get
            {
                return _currentUserPermissions;
            }

            set
            {
                // The first list is always stored. Later lists are stored only if they differ in
                // content or order (SequenceEqual), so CurrentUserHasRights is re-notified only on
                // a real change.
                if (_currentUserPermissions == null || !value.SequenceEqual(_currentUserPermissions))
                {
                    _currentUserPermissions = value;
                    NotifyOfPropertyChange(() => CurrentUserHasRights);
                }
            }
        }

        /// <summary>
        /// Checks for current user has right to perform any action
        /// </summary>
        public bool CurrentUserHasRights
        {
            // Asks the security manager directly; the stored permission list only triggers this
            // property's change notification.
            get { return SecurityManager.Instance.HasPermission(SecurityPermission.UpdateCallAccountingDataBase); }
        }

        /// <summary>
        /// Handles CurrentUserPermissionsChangedMessage message
        /// </summary>
        public void Handle(CurrentUserPermissionsChangedMessage message)
        {
            CurrentUserPermissions = message.CurrentUserPermissions;
        }
        #endregion

        #endregion
    }
}
