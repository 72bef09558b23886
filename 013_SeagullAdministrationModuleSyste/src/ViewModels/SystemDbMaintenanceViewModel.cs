/*
 * Backs the page that schedules system database maintenance: age-based deletion, recurrence, start
 * time and day, and archiving of deleted records. Nine editable settings are each tracked against
 * the setup model's value, and any pending difference raises HasDataChanged and mirrors it into
 * the shared data model. Saving copies the settings back to the setup model, saves it and accepts
 * the changes. Read-only status flows in from four status models through PropertyChanged handlers
 * attached in OnInitModule and detached when the screen closes, and wizard begin and end events
 * pause and resume their refreshing. Running maintenance on demand first offers to save pending
 * edits, then refuses with a warning if maintenance is already running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using Seagull.Administration.Common;
using Seagull.Administration.Common.Models;
using Seagull.Administration.Common.Messages;
using Seagull.Administration.Interfaces;
using Seagull.Administration.Messages;
using Seagull.Administration.Module.SystemDb.Models;
using Seagull.Administration.Module.SystemDb.Properties;
using Seagull.Framework.Utility;
using Seagull.BtSystem;
using Seagull.BtSystem.BtStringResources;
using Seagull.BtSystem.Support;
using Seagull.Wpf.Mvvm;
using Seagull.Wpf.Mvvm.Services;
using Seagull.IO;
using Seagull.Framework;

namespace Seagull.Administration.Module.SystemDb.ViewModels
{
    public class SystemDbMaintenanceViewModel : AdministrationModuleScreen<SystemDbMaintenanceViewModel>,
        IHandle<Messages.SaveMaintenanceDataMessage>,
        IHandle<CurrentUserPermissionsChangedMessage>
    {
        /// <summary>
        /// Used as the suggested name when the archive setting is blank or its file name cannot be
        /// parsed.
        /// </summary>
        private const string DefaultArchiveFileName = "Backup.bak";

        private readonly IMaintenanceSetupModel _setupModel;
        private readonly IMaintenanceStatusModel _statusModel;
        private readonly SharedDataModel _sharedDataModel;
        private readonly IConnectionStatusModel _connectionStatusModel;
        private readonly ISystemServiceStatusModel _systemServiceStatusModel;
        private readonly ISystemDbStatusModel _systemDbStatusModel;
        private readonly IEventAggregator _eventAggregator;
        private readonly IFileNameService _fileNameService;
        private readonly INotification _notificationService;
        /// <summary>
        /// The nine tracked settings in one array, so UpdateHasDataChanged can test them all with
        /// Any and OnSave can accept them all in one pass.
        /// </summary>
        private readonly IRevertibleChangeTracking[] _properties;
        private readonly FileAndPathValidator _fileAndPathValidator;
        /// <summary>
        /// Stays false until the setup model first reports an ArchiveFile value, and keeps
        /// ValidateArchiveFile passing until then.
        /// </summary>
        private bool _archiveFileIsInitialized;
        private readonly SystemDatabaseWizardHelper _wizardHelper;

        private AutoNotifyPropertyWithChangeTracking<bool> _isMaintenanceEnabled;
        private AutoNotifyPropertyWithChangeTracking<int> _deleteAfterAge;
        private AutoNotifyPropertyWithChangeTracking<PeriodUnitType> _deleteAfterAgeUnit;
        /// <summary>
        /// These three status values are not change-tracked: they come only from the maintenance
        /// status model and never count as edits.
        /// </summary>
        private AutoNotifyProperty<DateTime?> _lastRunTime;
        private AutoNotifyProperty<DateTime?> _nextRunTime;
        private AutoNotifyProperty<RunStatus?> _lastRunStatus;
        private AutoNotifyPropertyWithChangeTracking<DataServiceMaintenanceTasksTaskFrequencyType> _maintenanceRecurrence;
        private AutoNotifyPropertyWithChangeTracking<DateTime> _maintenanceStartTime;
        private AutoNotifyPropertyWithChangeTracking<bool> _archiveDeletedRecords;
        private AutoNotifyPropertyWithChangeTracking<string> _archiveFile;
        private AutoNotifyPropertyWithChangeTracking<bool> _appendDateAndTimeToArchive;
        private AutoNotifyPropertyWithChangeTracking<DayOfWeek> _maintenanceDayOfWeek;
        private AutoNotifyProperty<string> _errorMessage;
        private readonly AutoNotifyProperty<SystemServiceStatus> _systemServiceStatus;
        private IEnumerable<Security.SecurityPermission> _currentUserPermissions;

        /// <summary>
        /// The maintenance page. Its settings count as edited while they differ from those the
        /// setup model reports.
        /// </summary>
        public SystemDbMaintenanceViewModel(IMaintenanceSetupModel setupModel,
                                            IMaintenanceStatusModel statusModel,
                                            IConnectionStatusModel connectionStatusModel,
                                            ISystemServiceStatusModel systemServiceStatusModel,
                                            ISystemDbStatusModel systemDbStatusModel,
                                            SystemDatabaseWizardHelper wizardHelper,
                                            SharedDataModel sharedDataModel,
                                            IFileNameService fileNameService,
                                            INotification notificationService,
                                            FileAndPathValidator fileAndPathValidator,
                                            IEventAggregator eventAggregator)
        {
            // The flag is held true for the whole constructor and cleared only after every
            // property and page setting has been assigned.
            InitializationInProgress = true;
            _setupModel = setupModel;
            _statusModel = statusModel;
            _connectionStatusModel = connectionStatusModel;
            _systemServiceStatusModel = systemServiceStatusModel;
            _systemDbStatusModel = systemDbStatusModel;
            _wizardHelper = wizardHelper;
            _sharedDataModel = sharedDataModel;
            _fileNameService = fileNameService;
            _notificationService = notificationService;
            _fileAndPathValidator = fileAndPathValidator;
            _eventAggregator = eventAggregator;
            _eventAggregator.Subscribe(this);

            // Each tracked setting takes the view property (for its name), a getter for the setup
            // model's current value, and UpdateHasDataChanged as the callback that recomputes the
            // page's edited state.
            _isMaintenanceEnabled = TrackedSetting.Create(() => IsMaintenanceEnabled, () => _setupModel.IsMaintenanceEnabled, UpdateHasDataChanged);
            _deleteAfterAge = TrackedSetting.Create(() => DeleteAfterAge, () => _setupModel.DeleteAfterAge, UpdateHasDataChanged);
            _deleteAfterAgeUnit = TrackedSetting.Create(() => DeleteAfterAgeUnit, () => _setupModel.DeleteAfterAgeUnit, UpdateHasDataChanged);
            _maintenanceRecurrence = TrackedSetting.Create(() => MaintenanceRecurrence, () => _setupModel.MaintenanceRecurrence, UpdateHasDataChanged);
            _maintenanceStartTime = TrackedSetting.Create(() => MaintenanceStartTime, () => _setupModel.MaintenanceStartTime, UpdateHasDataChanged);
            _maintenanceDayOfWeek = TrackedSetting.Create(() => MaintenanceDayOfWeek, () => _setupModel.MaintenanceDayOfWeek, UpdateHasDataChanged);
            _archiveDeletedRecords = TrackedSetting.Create(() => ArchiveDeletedRecords, () => _setupModel.ArchiveDeletedRecords, UpdateHasDataChanged);
            _archiveFile = TrackedSetting.Create(() => ArchiveFile, () => _setupModel.ArchiveFile, UpdateHasDataChanged);
            _appendDateAndTimeToArchive = TrackedSetting.Create(() => AppendDateAndTimeToArchive, () => _setupModel.AppendDateAndTimeToArchive, UpdateHasDataChanged);
            _properties = new IRevertibleChangeTracking[] { _isMaintenanceEnabled, _deleteAfterAge, _deleteAfterAgeUnit, _maintenanceRecurrence, _maintenanceStartTime, _maintenanceDayOfWeek, _archiveDeletedRecords, _archiveFile, _appendDateAndTimeToArchive };
            // The trailing true is passed to every untracked status property. What it controls is
            // not shown here.
            _lastRunTime = new AutoNotifyProperty<DateTime?>(() => LastRunTime, NotifyOfPropertyChange, true);
            _nextRunTime = new AutoNotifyProperty<DateTime?>(() => NextRunTime, NotifyOfPropertyChange, true);
            _lastRunStatus = new AutoNotifyProperty<RunStatus?>(() => LastRunStatus, NotifyOfPropertyChange, true);
            _errorMessage = new AutoNotifyProperty<string>(() => ErrorMessage, NotifyOfPropertyChange, true);
            _systemServiceStatus = new AutoNotifyProperty<SystemServiceStatus>(() => SystemServiceStatus, NotifyOfPropertyChange, true);
            // Seeds the cached service status so the page has a value before the first change
            // event arrives.
            SystemServiceStatus = _systemServiceStatusModel.Status;
            // Built once from the Windows account running the process, so the text names that
            // account as of construction.
            PermissionDeniedMessage = Security.SecurityMessage.GetDescription(Security.SecurityMessage.MsgNum.SecurityPermissionDenied,
                                                                              System.Security.Principal.WindowsIdentity.GetCurrent().Name,
                                                                              Security.SecurityManager.SecurityPermissionText(Security.SecurityPermission.SysDbMaint),
                                                                              Security.SecurityManager.SecurityApplicationText(Security.SecurityPermission.SysDbMaint));

            DisplayName = Resources.SystemDbMaintenanceViewModel_DisplayName;
            PageId = "SystemDatabase/Maintenance";
            SortKey = Resources.SystemDbMaintenanceViewModel_SortKey;
            IsRoot = false;
            HelpPath = GetHelpPath();
            InitializationInProgress = false;
        }

        /// <summary>
        /// Only local maintenance disables the command. RunNow separately checks
        /// IsMaintenanceRunning and warns the user if any maintenance is under way.
        /// </summary>
        public bool CanRunNow
        {
            get { return !_statusModel.IsLocalMaintenanceRunning; }
        }

        /// <summary>
        /// Indicates if maintenance is enabled or not.
        /// </summary>
        public bool IsMaintenanceEnabled
        {
            get { return _isMaintenanceEnabled.Value; }
            set { _isMaintenanceEnabled.Value = value; }
        }

        /// <summary>
        /// Indicates the number of units to use to determine how old records need to 
        /// be before being deleted.
        /// </summary>
        public int DeleteAfterAge
        {
            get { return _deleteAfterAge.Value; }
            set { _deleteAfterAge.Value = value; }
        }

        /// <summary>
        /// Indicates the unit type to use to determine how old records need to 
        /// be before being deleted.
        /// </summary>
        public PeriodUnitType DeleteAfterAgeUnit
        {
            get { return _deleteAfterAgeUnit.Value; }
            set { _deleteAfterAgeUnit.Value = value; }
        }

        /// <summary>
        /// Indicates the time and date that the last maintenance occurred at.
        /// </summary>
        public DateTime? LastRunTime
        {
            get { return _lastRunTime.Value; }
            private set { _lastRunTime.Value = value; }
        }

        /// <summary>
        /// Indicates the time and date that the next maintenance will occur at.
        /// </summary>
        public DateTime? NextRunTime
        {
            get { return _nextRunTime.Value; }
            private set { _nextRunTime.Value = value; }
        }

        /// <summary>
        /// Indicates the last run status of the maintenance process.
        /// </summary>
        public RunStatus? LastRunStatus
        {
            get { return _lastRunStatus.Value; }
            set { _lastRunStatus.Value = value; }
        }

        /// <summary>
        /// Indicates the frequency that maintenance will be run at.
        /// </summary>
        public DataServiceMaintenanceTasksTaskFrequencyType MaintenanceRecurrence
        {
            get { return _maintenanceRecurrence.Value; }
            set { _maintenanceRecurrence.Value = value; }
        }

        /// <summary>
        /// Indicates the start time of daily, weekly or monthly maintenance.
        /// </summary>
        public DateTime MaintenanceStartTime
        {
            get { return _maintenanceStartTime.Value; }
            set { _maintenanceStartTime.Value = value; }
        }

        /// <summary>
        /// Indicates if archiving is enabled indicating that records will be
        /// archived before being deleted.
        /// </summary>
        public bool ArchiveDeletedRecords
        {
            get { return _archiveDeletedRecords.Value; }
            set { _archiveDeletedRecords.Value = value; }
        }

        /// <summary>
        /// Indicates the name of the archive file to use when archiving.
        /// </summary>
        public string ArchiveFile
        {
            get { return _archiveFile.Value; }
            set { _archiveFile.Value = value; }
        }

        /// <summary>
        /// Indicates if the maintenance date and time should be appended
        /// to the end of the maintenance file.
        /// </summary>
        public bool AppendDateAndTimeToArchive
        {
            get { return _appendDateAndTimeToArchive.Value; }
            set { _appendDateAndTimeToArchive.Value = value; }
        }

        /// <summary>
        /// Identifies the day of week maintenance will run on.
        /// </summary>
        public DayOfWeek MaintenanceDayOfWeek
        {
            get { return _maintenanceDayOfWeek.Value; }
            set { _maintenanceDayOfWeek.Value = value; }
        }

        /// <summary>
        /// Indicates the last error that occurred.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage.Value; }
            set { _errorMessage.Value = value; }
        }

        public bool SystemDatabaseIsSetup
        {
            get
            {
                return _connectionStatusModel.DatabaseIsSetUp;
            }
        }

        public SystemDatabaseStatus SystemDatabaseStatus
        {
            // Read live from the status model. OnSystemDbStatusModelPropertyChanged only re-raises
            // the notification, unlike SystemServiceStatus, which keeps its own copy.
            get { return _systemDbStatusModel.Status; }
        }

        public string ConnectionErrorMessage
        {
            get { return _systemDbStatusModel.ConnectionErrorMessage; }
        }

        public SystemServiceStatus SystemServiceStatus
        {
            get { return _systemServiceStatus.Value; }
            private set { _systemServiceStatus.Value = value; }
        }

        private IEnumerable<Security.SecurityPermission> CurrentUserPermissions
        {
            get { return _currentUserPermissions; }
            // The first assignment always notifies, because the field starts null. After that, a
            // new list notifies only when its items or their order differ from the stored list.
            set
            {
                if (_currentUserPermissions == null || !_currentUserPermissions.SequenceEqual(value))
                {
                    _currentUserPermissions = value;
                    // CurrentUserHasRights does not read this list; it asks the security manager.
                    // The list only decides when bindings are told to re-query it.
                    NotifyOfPropertyChange(() => CurrentUserHasRights);
                }
            }
        }

        public bool CurrentUserHasRights
        {
            get { return Security.SecurityManager.Instance.HasPermission(Security.SecurityPermission.SysDbMaint); }
        }

        public string PermissionDeniedMessage { get; private set; }

        /// <summary>
        /// Starts refreshing only the status, setup and connection models. The service and database
        /// status models are only subscribed to, so their values change only when those models
        /// raise events themselves.
        /// </summary>
        protected override void OnInitModule()
        {
            if (_statusModel != null)
            {
                _statusModel.PropertyChanged += OnStatusModelPropertyChanged;
                _statusModel.StartRefreshing();
            }

            if (_setupModel != null)
            {
                _setupModel.PropertyChanged += OnSetupModelPropertyChanged;
                _setupModel.StartRefreshing();
            }

            if (_connectionStatusModel != null)
            {
                _connectionStatusModel.PropertyChanged += OnConnectionStatusModelPropertyChanged;
                _connectionStatusModel.StartRefreshing();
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
                _wizardHelper.BeginWizard += OnBeginWizard;
                _wizardHelper.EndWizard += OnEndWizard;
            }
            
            base.OnInitModule();
        }

        /// <summary>
        /// Resumes refreshing of the same three models that OnBeginWizard pauses, so they do not
        /// poll while the wizard may be changing the database.
        /// </summary>
        private void OnEndWizard(object sender, EventArgs e)
        {
            if (_statusModel != null)
            {
                _statusModel.StartRefreshing();
            }

            if (_setupModel != null)
            {
                _setupModel.StartRefreshing();
            }

            if (_connectionStatusModel != null)
            {
                _connectionStatusModel.StartRefreshing();
            }
        }

        private void OnBeginWizard(object sender, EventArgs e)
        {
            if (_statusModel != null)
            {
                _statusModel.StopRefreshing();
            }

            if (_setupModel != null)
            {
                _setupModel.StopRefreshing();
            }

            if (_connectionStatusModel != null)
            {
                _connectionStatusModel.StopRefreshing();
            }
        }

        private void OnSystemDbStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var iModel = sender as ISystemDbStatusModel;
            if (iModel != null)
            {
                // The two checks are independent ifs, so one event can raise both notifications
                // only if its name matches both. In practice, each event raises at most one.
                if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.Status))
                {
                    NotifyOfPropertyChange<SystemDatabaseStatus>(() => SystemDatabaseStatus);
                }
                if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.ConnectionErrorMessage))
                {
                    NotifyOfPropertyChange<string>(() => ConnectionErrorMessage);
                }
            }
        }

        private void OnSystemServiceStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var iModel = sender as ISystemServiceStatusModel;
            if (iModel != null)
            {
                if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.Status))
                {
                    // Copies the value into the local property, whose setter raises the page's own
                    // change notification.
                    SystemServiceStatus = iModel.Status;
                }
            }
        }

        protected override void OnSave()
        {
            // CanSave comes from the base screen. When it is false, nothing is written and the
            // pending edits stay marked as changed.
            if (CanSave)
            {
                // All nine settings are copied before the single Save call, so the setup model
                // persists them together.
                _setupModel.IsMaintenanceEnabled = IsMaintenanceEnabled;
                _setupModel.DeleteAfterAge = DeleteAfterAge;
                _setupModel.DeleteAfterAgeUnit = DeleteAfterAgeUnit;
                _setupModel.ArchiveDeletedRecords = ArchiveDeletedRecords;
                _setupModel.ArchiveFile = ArchiveFile;
                _setupModel.AppendDateAndTimeToArchive = AppendDateAndTimeToArchive;
                _setupModel.MaintenanceRecurrence = MaintenanceRecurrence;
                _setupModel.MaintenanceStartTime = MaintenanceStartTime;
                _setupModel.MaintenanceDayOfWeek = MaintenanceDayOfWeek;

                _setupModel.Save();

                base.OnSave();

                // Accepting changes only after Save means that if Save throws, every setting still
                // counts as edited. Afterwards, UpdateHasDataChanged finds no changes and clears
                // both HasDataChanged and the shared flag.
                Array.ForEach(_properties, p => p.AcceptChanges());
                UpdateHasDataChanged();
            }
        }

        protected override void OnDeactivate(bool close)
        {
            // Handlers are detached only on a real close, so a page that is merely deactivated
            // keeps receiving model updates.
            if (close)
            {
                if (_statusModel != null)
                {
                    _statusModel.PropertyChanged -= OnStatusModelPropertyChanged;
                }

                if (_setupModel != null)
                {
                    _setupModel.PropertyChanged -= OnSetupModelPropertyChanged;
                }

                if (_connectionStatusModel != null)
                {
                    _connectionStatusModel.PropertyChanged -= OnConnectionStatusModelPropertyChanged;
                }

                if (_systemServiceStatusModel != null)
                {
                    _systemServiceStatusModel.PropertyChanged -= OnSystemServiceStatusModelPropertyChanged;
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

        public void GotoServicesPage()
        {
            // Asks the shell, through the event aggregator, to switch to the page whose id is
            // "Services".
            _eventAggregator.Publish(new NavigationRequestMessage("Services"));
        }

        public void BrowseForArchiveFile()
        {
            string directory;
            string fileName;
            // Only the directory is passed on, as the starting folder of the save dialog. For a
            // blank setting, this is the folder returned by Utils.GetArchivePath.
            GetArchiveFilePath(ArchiveFile, out fileName, out directory);

            string result = _fileNameService.GetSingleFileNameForSave(Resources.SystemDbMaintenanceViewModel_SelectArchiveFile, 
                ArchiveFile, false, BtStrings.IDS_BACKUP_FILE_EXTENSION, BtStrings.IDS_BACKUP_FILE_MASK, 
                directory, true, false, true);
            // A null result leaves ArchiveFile as it was; a chosen path goes through the tracked
            // setter and so marks the setting as edited.
            if (result != null)
            {
                ArchiveFile = result;
            }
        }

        public void RunNow()
        {
            // Short-circuit order matters: the save prompt comes first, and the running check
            // happens only if the user chose Yes or nothing was pending. Choosing No or Cancel
            // skips the run without any warning.
            if (CheckDataSaved() && !CheckMaintenanceRunning())
            {
                _statusModel.RunScheduledMaintenance();
            }
        }

        /// <summary>
        /// Lets other parts of the console trigger this page's save through the event aggregator,
        /// with the same CanSave gate as a direct save.
        /// </summary>
        public void Handle(Messages.SaveMaintenanceDataMessage message)
        {
            OnSave();
        }

        public void DisplayError()
        {
            // Shows the last error message copied from the status model.
            _notificationService.Notify(ErrorMessage);
        }

        public void Handle(CurrentUserPermissionsChangedMessage message)
        {
            CurrentUserPermissions = message.CurrentUserPermissions;
        }

        private string GetHelpPath()
        {
            return HelpUtility.GetLocalizedHelpFilePath("Help\\AdminConsole.chm");
        }

        private ValidationResult ValidateArchiveFile()
        {
            // Before the setup model has reported a value, an empty archive path does not show as
            // a required-field error.
            if (!_archiveFileIsInitialized)
            {
                return ValidationResult.Success;
            }

            string fileName = ArchiveFile;
            var requiredAttribute = new RequiredAttribute { ErrorMessage = Resources.FileNameIsRequired};
            // RequiredAttribute with its default settings rejects null, empty and whitespace-only
            // strings, so "   " fails here before the path check runs.
            if (!requiredAttribute.IsValid(fileName))
            {
                return new ValidationResult(requiredAttribute.ErrorMessage);
            }

            if (!_fileAndPathValidator.ValidateFilePathAndName(fileName))
            {
                return new ValidationResult(Resources.InvalidPathOrFileName);
            }

            return ValidationResult.Success;
        }

        private void OnStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var info = sender as IMaintenanceStatusModel;
            if (info != null)
            {
                // The else-if chain handles exactly one property per event. The names are taken
                // from lambdas, so a property rename on the interface updates these comparisons
                // too.
                if (e.PropertyName == PropertyUtility.GetPropertyName(() => info.NextRunTime))
                {
                    NextRunTime = info.NextRunTime;
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => info.LastRunTime))
                {
                    LastRunTime = info.LastRunTime;
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => info.LastRunStatus))
                {
                    LastRunStatus = info.LastRunStatus;
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => info.IsLocalMaintenanceRunning))
                {
                    NotifyOfPropertyChange(() => CanRunNow);
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => info.ErrorMessage))
                {
                    // An error change also refreshes CanRunNow, so the button's enabled state is
                    // re-read when a run ends with an error.
                    ErrorMessage = info.ErrorMessage;
                    NotifyOfPropertyChange(() => CanRunNow);
                }
            }
        }

        private void OnSetupModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each branch overwrites the matching view setting, so a value pushed by the setup
            // model replaces any unsaved edit the user made to that setting. Because each tracked
            // setting's baseline is read from this model, the copied value leaves that setting
            // unedited.
            var setup = sender as IMaintenanceSetupModel;
            if (setup != null)
            {
                if (e.PropertyName == PropertyUtility.GetPropertyName(() => setup.IsMaintenanceEnabled))
                {
                    IsMaintenanceEnabled = setup.IsMaintenanceEnabled;
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => setup.DeleteAfterAge))
                {
                    DeleteAfterAge = setup.DeleteAfterAge;
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => setup.DeleteAfterAgeUnit))
                {
                    DeleteAfterAgeUnit = setup.DeleteAfterAgeUnit;
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => setup.ArchiveDeletedRecords))
                {
                    ArchiveDeletedRecords = setup.ArchiveDeletedRecords;
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => setup.ArchiveFile))
                {
                    ArchiveFile = setup.ArchiveFile;
                    // Set after the first assignment, so validation applies only to values shown
                    // from then on.
                    _archiveFileIsInitialized = true;
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => setup.AppendDateAndTimeToArchive))
                {
                    AppendDateAndTimeToArchive = setup.AppendDateAndTimeToArchive;
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => setup.MaintenanceRecurrence))
                {
                    MaintenanceRecurrence = setup.MaintenanceRecurrence;
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => setup.MaintenanceStartTime))
                {
                    MaintenanceStartTime = setup.MaintenanceStartTime;
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => setup.MaintenanceDayOfWeek))
                {
                    MaintenanceDayOfWeek = setup.MaintenanceDayOfWeek;
                }
            }
        }

        /// <summary>
        /// Called by each tracked setting with a property name, and by OnSave with none. For
        /// example, if only DeleteAfterAge differs from the setup model, Any returns true, so both
        /// HasDataChanged and the shared MaintenanceDataChanged become true.
        /// </summary>
        private void UpdateHasDataChanged(string propertyName = null)
        {
            HasDataChanged = _properties.Any(p => p.IsChanged);
            _sharedDataModel.MaintenanceDataChanged = HasDataChanged;
            // A null name skips the property notification, so OnSave only recomputes the edited
            // state.
            if (propertyName != null)
            {
                NotifyOfPropertyChange(propertyName);
            }
        }

        private void GetArchiveFilePath(string archiveFile, out string fileName, out string path)
        {
            if (string.IsNullOrWhiteSpace(archiveFile))
            {
                fileName = DefaultArchiveFileName;
                Utils.GetArchivePath(out path);
            }
            else
            {
                try
                {
                    // GetDirectoryName returns null for a root such as "C:\", so the root itself
                    // becomes the folder. For "D:\Backups\db.bak", this gives "D:\Backups". For a
                    // bare "db.bak", it gives an empty string rather than null, so no fallback
                    // applies.
                    path = Path.GetDirectoryName(archiveFile) ?? Path.GetPathRoot(archiveFile);
                }
                catch (Exception)
                {
                    // Any parsing failure, such as invalid path characters, falls back to the
                    // default archive folder instead of breaking the browse dialog.
                    Utils.GetArchivePath(out path);
                }

                try
                {
                    fileName = Path.GetFileName(archiveFile);
                }
                catch (Exception)
                {
                    fileName = DefaultArchiveFileName;
                }
            }
        }

        private bool CheckDataSaved()
        {
            string saveMaintenanceChangesMessage = Resources.SystemDbMaintenanceViewModel_CheckDataSaved;
            bool result = true;
            // Reads DataHasChanged on the shared model rather than this page's HasDataChanged, so
            // pending edits reported there also trigger the prompt. Only Yes returns true; No and
            // Cancel both return false.
            if (_sharedDataModel.DataHasChanged)
            {
                result = _notificationService.Notify(saveMaintenanceChangesMessage,
                    Resources.SaveChanges,
                    NotificationResultOption.YesNoCancel,
                    NotificationImage.Question) == NotificationResult.Yes;

                if (result)
                {
                    // Saves this page first, then asks the shared model to save its data, before
                    // maintenance is allowed to run.
                    OnSave();
                    _sharedDataModel.SaveData();
                }
            }

            return result;
        }

        private bool CheckMaintenanceRunning()
        {
            // Uses IsMaintenanceRunning, which, unlike CanRunNow, is not limited to local
            // maintenance. A true result means the warning was shown and the caller must not start
            // a run.
            var dataServiceMaintenanceIsRunning = _statusModel.IsMaintenanceRunning;
            if (dataServiceMaintenanceIsRunning)
            {
                _notificationService.Notify(Resources.MaintenanceTaskRunning, DisplayName,
                    NotificationResultOption.Ok, NotificationImage.Warning);
            }

            return dataServiceMaintenanceIsRunning;
        }

        private void OnConnectionStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender is not checked. The event name is compared against the injected
            // connection model's property.
            if (e.PropertyName == PropertyUtility.GetPropertyName(() => _connectionStatusModel.DatabaseIsSetUp))
            {
                NotifyOfPropertyChange(() => SystemDatabaseIsSetup);
            }
        }

        public void LaunchDatabaseWizard()
        {
            // The two launch methods differ only in the flag passed to ShowWizard. While the
            // wizard runs, the helper's begin and end events pause and resume model refreshing.
            _wizardHelper.ShowWizard(false);
        }

        public void LaunchDatabaseWizardUpgrade()
        {
            _wizardHelper.ShowWizard(true);
        }

    }
}
