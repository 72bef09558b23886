/*
 * Backs the system database setup page. It shows the logging, trace level and cache settings for
 * editing, along with read-only server, database, version, service and connection status. The
 * constructor wraps each editable setting in a change-tracking property whose callback,
 * UpdateHasDataChanged, recomputes HasDataChanged and copies it to the shared data model.
 * OnInitModule subscribes to the models' PropertyChanged events and starts refreshing;
 * OnDeactivate(true) unsubscribes. Saving copies the settings to the setup model, saves it, and
 * marks them unchanged. The database wizard's begin and end events pause and resume connection
 * refreshing.
 */
using Caliburn.Micro;
using DevExpress.Xpf.LayoutControl;
using Seagull.Administration.Common;
using Seagull.Administration.Common.Messages;
using Seagull.Administration.Common.Models;
using Seagull.Administration.Interfaces;
using Seagull.Administration.Messages;
using Seagull.Administration.Module.SystemDb.Messages;
using Seagull.Administration.Module.SystemDb.Models;
using Seagull.Administration.Module.SystemDb.Properties;
using Seagull.Administration.Module.SystemDb.ViewModels;
using Seagull.Framework;
using Seagull.Framework.Utility;
using Seagull.Security;
using Seagull.Wpf.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
namespace Seagull.Administration.Module.SystemDb.ViewModels
{
    /// <summary>
    /// The two IHandle interfaces receive messages from the event aggregator because the
    /// constructor subscribes this instance.
    /// </summary>
    public class SystemDbSetupViewModel : AdministrationModuleScreen<SystemDbSetupViewModel>, 
        IHandle<SaveSetupDataMessage>,
        IHandle<CurrentUserPermissionsChangedMessage>, 
        ISystemDatabaseWizardClient
    {
        private readonly IConnectionStatusModel _connectionModel;
        private readonly ISystemDbSetupModel _systemDbSetupModel;
        private readonly ISystemServiceStatusModel _systemServiceStatusModel;
        private readonly ISystemDbStatusModel _systemDbStatusModel;
        private readonly IEventAggregator _eventAggregator;
        private readonly SharedDataModel _sharedDataModel;
        /// <summary>
        /// Holds the six editable tracked settings. UpdateHasDataChanged scans it for edits and
        /// OnSave accepts changes on it, so a setting left out of this array never marks the page
        /// as changed.
        /// </summary>
        private readonly IRevertibleChangeTracking[] _properties;
        private SystemDatabaseWizardHelper _wizardHelper;

        private AutoNotifyPropertyWithChangeTracking<bool> _logToEventLog;
        private AutoNotifyPropertyWithChangeTracking<bool> _logToSystemDb;
        private AutoNotifyPropertyWithChangeTracking<TraceLevel> _systemDbTraceLevel;
        private AutoNotifyPropertyWithChangeTracking<TraceLevel> _eventLogTraceLevel;
        private AutoNotifyProperty<string> _databaseServerName;
        private AutoNotifyProperty<string> _databaseName;
        private AutoNotifyProperty<string> _databaseVersion;
        private AutoNotifyPropertyWithChangeTracking<bool> _isCacheEnabled;
        private AutoNotifyPropertyWithChangeTracking<int> _cacheSize;
        /// <summary>
        /// Zero means not yet computed; the CacheMaximumSize getter fills it lazily.
        /// </summary>
        private long _cacheMaximumSize;

        /// <summary>
        /// The top page of the system database pages, which the other pages send the user to. Its
        /// settings count as edited while they differ from those the setup model reports.
        /// </summary>
        public SystemDbSetupViewModel(IConnectionStatusModel connectionModel,
                                      ISystemDbSetupModel systemDbSetupModel,
                                      ISystemServiceStatusModel systemServiceStatusModel,
                                      ISystemDbStatusModel systemDbStatusModel,
                                      SystemDatabaseWizardHelper wizardHelper,
                                      SharedDataModel sharedDataModel,
                                      IEventAggregator eventAggregator)
        {
            InitializationInProgress = true;
            _connectionModel = connectionModel;
            _systemDbSetupModel = systemDbSetupModel;
            _systemServiceStatusModel = systemServiceStatusModel;
            _systemDbStatusModel = systemDbStatusModel;
            _wizardHelper = wizardHelper;
            _sharedDataModel = sharedDataModel;
            _eventAggregator = eventAggregator;
            // Subscribing here lets Handle(SaveSetupDataMessage) and
            // Handle(CurrentUserPermissionsChangedMessage) run even before the module is
            // initialized.
            _eventAggregator.Subscribe(this);

            // Each tracked setting is created with its view property, a getter for the setup
            // model's value, and UpdateHasDataChanged as the callback that runs when it changes.
            _logToEventLog = TrackedSetting.Create(() => LogToEventLog, () => _systemDbSetupModel.LogToEventLog, UpdateHasDataChanged);
            _logToSystemDb = TrackedSetting.Create(() => LogToSystemDb, () => _systemDbSetupModel.LogToSystemDb, UpdateHasDataChanged);
            _systemDbTraceLevel = TrackedSetting.Create(() => SystemDbTraceLevel, () => _systemDbSetupModel.SystemDbTraceLevel, UpdateHasDataChanged);
            _eventLogTraceLevel = TrackedSetting.Create(() => EventLogTraceLevel, () => _systemDbSetupModel.EventLogTraceLevel, UpdateHasDataChanged);
            _isCacheEnabled = TrackedSetting.Create(() => IsCacheEnabled, () => _systemDbSetupModel.IsCacheEnabled, UpdateHasDataChanged);
            _cacheSize = TrackedSetting.Create(() => CacheSize, () => _systemDbSetupModel.CacheSize, UpdateHasDataChanged);
            // Order in the array does not matter; it is only scanned with Any and ForEach.
            _properties = new IRevertibleChangeTracking[] { _logToEventLog, _logToSystemDb, _systemDbTraceLevel, _eventLogTraceLevel, _isCacheEnabled, _cacheSize };
            // These display-only properties are not change-tracked, so server, name and version
            // updates never affect HasDataChanged.
            _databaseServerName = new AutoNotifyProperty<string>(() => DatabaseServerName, NotifyOfPropertyChange, true);
            _databaseName = new AutoNotifyProperty<string>(() => DatabaseName, NotifyOfPropertyChange, true);
            _databaseVersion = new AutoNotifyProperty<string>(() => DatabaseVersion, NotifyOfPropertyChange, true);
            // Must be created before the next line, because the SystemServiceStatus setter writes
            // through this field.
            _systemServiceStatus = new AutoNotifyProperty<SystemServiceStatus>(() => SystemServiceStatus, NotifyOfPropertyChange, true);
            // Seeds the initial status; later changes arrive through
            // OnSystemServiceStatusModelPropertyChanged.
            SystemServiceStatus = _systemServiceStatusModel.Status;

            DisplayName = Resources.SystemDbSizeViewModel_DisplayName;
            PageId = "SystemDatabase";
            SortKey = Resources.SystemDbSetupViewModel_SortKey;
            IsRoot = true;
            HelpPath = GetHelpPath();
            InitializationInProgress = false;
        }

        /// <summary>
        /// Read through to the status model on every access; OnSystemDbStatusModelPropertyChanged
        /// raises the notification for it.
        /// </summary>
        public SystemDatabaseStatus SystemDatabaseStatus
        {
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

        private readonly AutoNotifyProperty<SystemServiceStatus> _systemServiceStatus; 
        
        // Track user permissions held for the security object... changes will receive an event message to update this member
        private IEnumerable<SecurityPermission> _currentUserPermissions;
        /// <summary>
        /// The setter raises CurrentUserHasRights only when the permission sequence differs from
        /// the stored one. The first assignment always raises it, because the field starts null.
        /// </summary>
        private IEnumerable<SecurityPermission> CurrentUserPermissions
        {
            get
            {
                return _currentUserPermissions;
            }
            set
            {
                if (_currentUserPermissions == null || !value.SequenceEqual(_currentUserPermissions))
                {
                    _currentUserPermissions = value;
                    NotifyOfPropertyChange(() => CurrentUserHasRights);
                }
            }
        }

        /// <summary>
        /// Queries SecurityManager on every read rather than using the stored permissions; the
        /// stored set only triggers the change notification.
        /// </summary>
        public bool CurrentUserHasRights
        {
            get { return SecurityManager.Instance.HasPermission(SecurityPermission.AdminConsoleSystemDatabaseRights); }
        }

        public string PermissionDeniedMessage
        {
            get
            {
                // Builds the denial text from the current Windows account name and the text for
                // the system database permission.
                return SecurityMessage.GetDescription(SecurityMessage.MsgNum.SecurityPermissionDenied, 
                                                      WindowsIdentity.GetCurrent().Name,
                                                      SecurityManager.SecurityPermissionText(
                                                          SecurityPermission.AdminConsoleSystemDatabaseRights),
                                                      SecurityManager.SecurityApplicationText(
                                                          SecurityPermission.AdminConsoleSystemDatabaseRights));
            }
        }

        public bool LogToEventLog
        {
            get { return _logToEventLog.Value; }
            set { _logToEventLog.Value = value; }
        }

        public bool LogToSystemDb
        {
            get { return _logToSystemDb.Value; }
            set { _logToSystemDb.Value = value; }
        }

        public TraceLevel SystemDbTraceLevel
        {
            get { return _systemDbTraceLevel.Value; }
            set { _systemDbTraceLevel.Value = value; }
        }

        public TraceLevel EventLogTraceLevel
        {
            get { return _eventLogTraceLevel.Value; }
            set { _eventLogTraceLevel.Value = value; }
        }

        public string DatabaseServerName
        {
            get { return _databaseServerName.Value; }
            private set { _databaseServerName.Value = value; }
        }

        public string DatabaseName
        {
            get { return _databaseName.Value; }
            private set { _databaseName.Value = value; }
        }

        public string DatabaseVersion
        {
            get { return _databaseVersion.Value; }
            // Stores the formatted string rather than the raw one, e.g. a raw "1050" is kept as
            // "10.50".
            private set { _databaseVersion.Value = FormatDbVersion(value); }
        }

        public ConnectionStatus DatabaseConnectionStatus
        {
            get
            {
                // Every status other than Connected is shown as NotConnected.
                return SystemDatabaseStatus == SystemDatabaseStatus.Connected
                    ? ConnectionStatus.Connected
                    : ConnectionStatus.NotConnected;
            }
        }

        public bool IsCacheEnabled
        {
            get { return _isCacheEnabled.Value; }
            set { _isCacheEnabled.Value = value; }
        }

        public int CacheSize
        {
            get { return _cacheSize.Value; }
            set
            {
                // Clamps into [CacheMinimumSize, CacheMaximumSize]. With a maximum of 512000, 0
                // becomes 1 and 900000 becomes 512000. When the maximum is 0 the minimum is also
                // 0, so any value is stored as 0.
                if (value < CacheMinimumSize)
                {
                    value = (int) CacheMinimumSize;
                }
                if (value > CacheMaximumSize)
                {
                    value = (int) CacheMaximumSize;
                }
                _cacheSize.Value = value;
            }
        }

        public long CacheMinimumSize
        {
            // Min keeps the minimum from exceeding the maximum: normally 1, but 0 when the maximum
            // could not be determined.
            get { return Math.Min(1, CacheMaximumSize); }
        }

        public long CacheMaximumSize
        {
            get
            {
                // A stored value of zero or less triggers the computation again on each read. The
                // catch returns 0 without storing it, so a later read retries.
                if (_cacheMaximumSize <= 0)
                {
                    try
                    {
                        // The largest-possible cache size is based on the amount of disk space available on OS drive
                        string systemPath = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));
                        var drive = new DriveInfo(systemPath);
                        // Uses the drive's total size in bytes. For example, 536870912000 bytes
                        // divided by 1048576 gives 512000, with integer division dropping any
                        // remainder.
                        _cacheMaximumSize = drive.TotalSize / 1048576; // Divide by 1048576 to get the size in MB
                    }
                    catch
                    {
                        return 0; // if no drives available, no caching
                    }
                }

                return _cacheMaximumSize;
            }
        }

        protected override void OnInitModule()
        {
            // Each model is optional. Handlers are attached before StartRefreshing, so values
            // produced by the first refresh are not missed.
            if (_connectionModel != null)
            {
                _connectionModel.PropertyChanged += OnConnectionModelPropertyChanged;
                _connectionModel.StartRefreshing();
            }
            if (_systemDbSetupModel != null)
            {
                _systemDbSetupModel.PropertyChanged += OnSystemDbSetupModelPropertyChanged;
                _systemDbSetupModel.StartRefreshing();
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
                // The wizard handlers pause connection refreshing while the wizard runs.
                _wizardHelper.BeginWizard += OnBeginWizard;
                _wizardHelper.EndWizard += OnEndWizard;
            }
            base.OnInitModule();
        }

        private void OnSystemDbStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var iModel = sender as ISystemDbStatusModel;
            if (iModel != null)
            {
                // A Status change also raises DatabaseConnectionStatus, because that property is
                // derived from it. Property names not listed here are ignored.
                if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.Status))
                {
                    NotifyOfPropertyChange(() => SystemDatabaseStatus);
                    NotifyOfPropertyChange(() => DatabaseConnectionStatus);
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.ConnectionErrorMessage))
                {
                    NotifyOfPropertyChange(() => ConnectionErrorMessage);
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
                    // Goes through the private setter so the AutoNotifyProperty raises the change
                    // notification.
                    SystemServiceStatus = iModel.Status;
                }
            }
        }

        protected override void OnActivate()
        {
            // Notify of permissions changed in case privileges have changed while away
            NotifyOfPropertyChange(() => CurrentUserHasRights);

            // Re-raised on every activation so bindings read the bounds again. The maximum is
            // computed lazily on its first read.
            NotifyOfPropertyChange(() => CacheMinimumSize);
            NotifyOfPropertyChange(() => CacheMaximumSize);
            base.OnActivate();
        }

        protected override void OnDeactivate(bool close)
        {
            // Handlers are removed only when the page closes. A plain deactivation keeps them
            // attached, so values keep updating while the page is hidden.
            if (close)
            {
                if (_connectionModel != null)
                {
                    _connectionModel.PropertyChanged -= OnConnectionModelPropertyChanged;
                }
                if (_systemDbSetupModel != null)
                {
                    _systemDbSetupModel.PropertyChanged -= OnSystemDbSetupModelPropertyChanged;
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

        private void OnEndWizard(object sender, EventArgs e)
        {
            // when wizard closes, resume refreshing connection status
            if (_connectionModel != null)
            {
                _connectionModel.StartRefreshing();
            }
        }

        private void OnBeginWizard(object sender, EventArgs e)
        {
            // when wizard opens, stop refreshing connection status to avoid database connection conflicts
            if (_connectionModel != null)
            {
                _connectionModel.StopRefreshing();
            }
        }

        protected override void OnSave()
        {
            if (CanSave)
            {
                // Order matters: the values are copied into the setup model, the model is saved,
                // the base save runs, and only then are the settings marked unchanged. Finally
                // HasDataChanged and the shared flag are recomputed to false.
                _systemDbSetupModel.LogToEventLog = LogToEventLog;
                _systemDbSetupModel.EventLogTraceLevel = EventLogTraceLevel;
                _systemDbSetupModel.LogToSystemDb = LogToSystemDb;
                _systemDbSetupModel.SystemDbTraceLevel = SystemDbTraceLevel;
                _systemDbSetupModel.IsCacheEnabled = IsCacheEnabled;
                _systemDbSetupModel.CacheSize = CacheSize;

                _systemDbSetupModel.Save();
                base.OnSave();
                // Without this step the tracked settings would still report IsChanged after
                // saving, leaving HasDataChanged true.
                Array.ForEach(_properties, p => p.AcceptChanges());
                UpdateHasDataChanged();
            }
        }

        /// <summary>
        /// A save requested from elsewhere goes through the same path, including the CanSave check.
        /// </summary>
        public void Handle(SaveSetupDataMessage message)
        {
            OnSave();
        }

        public void LaunchDatabaseWizard()
        {
            _wizardHelper.ShowWizard(isUpgrade: false);
        }

        public void LaunchDatabaseWizardUpgrade()
        {
            _wizardHelper.ShowWizard(isUpgrade: true);
        }

        public void LaunchDatabaseWizardOrUpgrade(string action)
        {
            // The match ignores case, so "Upgrade" or "UPGRADE" starts the upgrade wizard. A null,
            // blank or any other action starts the normal wizard.
            if (!string.IsNullOrWhiteSpace(action) &&
                action.Equals("upgrade", StringComparison.InvariantCultureIgnoreCase))
            {
                LaunchDatabaseWizardUpgrade();
            }
            else
            {
                LaunchDatabaseWizard();
            }
        }

        public void GotoServicesPage()
        {
            // Publishes a navigation request for the page identified as "Services".
            _eventAggregator.Publish(new NavigationRequestMessage("Services"));
        }

        public void Handle(CurrentUserPermissionsChangedMessage message)
        {
            CurrentUserPermissions = message.CurrentUserPermissions;
        }

        /// <summary>
        /// Called without a name from OnSave, and with a name as the change callback of the tracked
        /// settings. Only a named call raises PropertyChanged for that property.
        /// </summary>
        private void UpdateHasDataChanged(string propertyName = null)
        {
            HasDataChanged = _properties.Any(p => p.IsChanged);
            // Mirrors the flag into the shared model so other consumers of SharedDataModel see
            // unsaved edits on this page.
            _sharedDataModel.SetupDataChanged = HasDataChanged;
            if (propertyName != null)
            {
                NotifyOfPropertyChange(propertyName);
            }
        }

        private string GetHelpPath()
        {
            // Passes a relative help file path to HelpUtility, which resolves the localized copy.
            return HelpUtility.GetLocalizedHelpFilePath(@"Help\AdminConsole.chm");
        }

        private void OnConnectionModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var iModel = sender as IConnectionStatusModel;
            if (iModel != null)
            {
                // Each event copies only the property it names into the matching display property;
                // other names are ignored.
                if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.DatabaseServerName))
                {
                    DatabaseServerName = iModel.DatabaseServerName;
                } 
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.DatabaseName))
                {
                    DatabaseName = iModel.DatabaseName;
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.DatabaseVersion))
                {
                    DatabaseVersion = iModel.DatabaseVersion;
                }
            }
        }

        private void OnSystemDbSetupModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var iModel = sender as ISystemDbSetupModel;
            if (iModel != null)
            {
                if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.LogToEventLog))
                {
                    // Model values are assigned through the public setters, so they flow into the
                    // tracked settings and trigger UpdateHasDataChanged. A refreshed model value
                    // replaces whatever the user had entered for that setting.
                    LogToEventLog = iModel.LogToEventLog;
                } 
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.LogToSystemDb))
                {
                    LogToSystemDb = iModel.LogToSystemDb;
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.SystemDbTraceLevel))
                {
                    SystemDbTraceLevel = iModel.SystemDbTraceLevel;
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.EventLogTraceLevel))
                {
                    EventLogTraceLevel = iModel.EventLogTraceLevel;
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.IsCacheEnabled))
                {
                    IsCacheEnabled = iModel.IsCacheEnabled;
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.CacheSize))
                {
                    // Goes through the CacheSize setter, so the model's value is clamped to the
                    // current cache bounds.
                    CacheSize = iModel.CacheSize;
                }
            }
        }

        [Localizable(false)]
        private string FormatDbVersion(string rawVersion)
        {
            // Stays null for null, blank or unparseable input, so the version display is empty in
            // those cases.
            string displayVersion = null;
            if (! string.IsNullOrWhiteSpace(rawVersion))
            {
                try
                {
                    // Parses with the current culture, divides by 100, and formats with at least
                    // one integer digit and two decimals. For example, "1050" gives 10.5, shown as
                    // "10.50", and "5" gives 0.05, shown as "0.05".
                    displayVersion = string.Format("{0:##0.00}", float.Parse(rawVersion) / 100.0f);
                }
                catch (FormatException)
                {
                    // something is wrong with the database version (most likely value is not an integer)
                    displayVersion = null;
                }
            }
            return displayVersion;
        }
    }
}
