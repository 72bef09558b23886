/*
 * Backs the administration page where security is switched on and where the storage of security
 * settings (local file, shared file or system database) and the error-handling choice are picked.
 * Most settable properties pass straight through to the injected SecurityModel. They raise change
 * notifications for themselves and their dependent flags and mark the page dirty unless the
 * constructor is still running; OnSave then persists the settings through SecurityModel.Save.
 * Status changes from the system service and database models, and permission-change messages from
 * the event aggregator, all lead to RefreshModalNotifications, which decides whether a modal panel
 * covers the page and what it says. Handlers on the two status models are attached in OnInitModule
 * and detached when the page closes.
 */
using Seagull.Administration.Common;
using Seagull.Administration.Common.Messages;
using Seagull.Administration.Common.Models;
using Seagull.Administration.Interfaces;
using Seagull.Administration.Module.Security.Properties;
using Seagull.Administration.Messages;
using Seagull.Administration.ViewModels;
using Seagull.Framework.Utility;
using Seagull.Security;
using Seagull.Security.Licensing;
using Seagull.Security.SecurityCenter;
using Seagull.Wpf.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using Ninject;
using Seagull.BtSystem.BtStringResources;
using Seagull.IO;
using Seagull.Wpf.Mvvm.Services;
using System.Linq;
using _Environment = System.Environment;

namespace Seagull.Administration.Module.Security.ViewModels
{
	/// <summary>
	/// Implements IPageModalNotification so the host can show a notification panel in place of the
	/// view, and IHandle so the aggregator delivers permission changes to Handle.
	/// </summary>
	public class SecurityStorageViewModel : AdministrationModuleScreen<SecurityStorageViewModel>, IPageModalNotification, Caliburn.Micro.IHandle<CurrentUserPermissionsChangedMessage>
	{
        /// <summary>
        /// Only shared files with this extension pass ValidateSharedStorageFileName; the comparison
        /// ignores case, so 'Perms.XML' passes.
        /// </summary>
        private const string _xmlExtension = ".xml";

		private readonly SecurityModel _securityModel;
        private readonly IFileNameService _fileNameService;
	    private readonly FileAndPathValidator _fileAndPathValidator;
        private readonly ISystemServiceStatusModel _systemServiceStatusModel;
        private readonly ISystemDbStatusModel _systemDbStatusModel;
        private readonly SystemDatabaseWizardHelper _wizardHelper;
        private readonly INotification _notification;
        private readonly Caliburn.Micro.IEventAggregator _eventAggregator;

        /// <summary>
        /// A fixed path under the common application data folder, built once in the constructor and
        /// exposed read-only as LocalStorageFileName.
        /// </summary>
        [Localizable(false)]
        private readonly string _localFile;
        /// <summary>
        /// Holds the last permission set received; it is null until the first message, so the first
        /// message always triggers a refresh.
        /// </summary>
        private IEnumerable<SecurityPermission> _currentUserPermissions;

        #region ctor and ctor like methods

        [Inject]
        public SecurityStorageViewModel(SecurityModel securityModel, IFileNameService fileNameService, ISystemServiceStatusModel systemServiceStatusModel, ISystemDbStatusModel systemDbStatusModel, FileAndPathValidator fileValidator, SystemDatabaseWizardHelper systemDatabaseWizardHelper, INotification notification, Caliburn.Micro.IEventAggregator eventAggregator)
		{
			// While this is true, the HasDataChanged |= !InitializationInProgress pattern used by
			// the setters and by securityModel_PropertyChanged leaves the dirty flag untouched.
			InitializationInProgress = true;
			_eventAggregator = eventAggregator;
            // Subscribing registers this instance with the aggregator so Handle receives
            // CurrentUserPermissionsChangedMessage.
            _eventAggregator.Subscribe(this);
		    _wizardHelper = systemDatabaseWizardHelper;
		    _systemServiceStatusModel = systemServiceStatusModel;
		    _systemDbStatusModel = systemDbStatusModel;
			_securityModel = securityModel;
			// Forwarding the model's change events keeps the view in step when the model changes
			// IsSecurityEnabled itself, not only when this class's setter does.
			_securityModel.PropertyChanged += securityModel_PropertyChanged;
            _fileNameService = fileNameService;
            _fileAndPathValidator = fileValidator;
		    _notification = notification;
			_localFile = _Environment.GetFolderPath(_Environment.SpecialFolder.CommonApplicationData) + "\\Seagull Security\\SecuritySettings.xml";

			DisplayName = Resources.SecurityStorageViewModel_DisplayName;
			Category = AdministrationModuleCategories.SecurityCategory;
			// Limits the page to editions from the security edition upward, as computed by
			// OrAbove.
			Editions = BarTenderEditions.SecurityCenter.OrAbove();
			PageId = "Security";
			SortKey = Resources.SecurityStorageViewModel_SortKey;
			IsRoot = true;
			HelpPath = GetHelpPath();
			HelpKeyword = "Sec_MainPage.html";

			InitializationInProgress = false;
		}

		#endregion

        private string GetHelpPath()
        {
            return HelpUtility.GetLocalizedHelpFilePath("Help\\AdminConsole.chm");
        }

		/// <summary>
		/// Watch for property changing of the security model.  Propagate the new value up to any listeners of the view model.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void securityModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The model's property name is compared with the name of this class's
			// IsSecurityEnabled, which matches because both properties have the same name.
			if (e.PropertyName == PropertyUtility.GetPropertyName(() => IsSecurityEnabled))
			{
				NotifyOfPropertyChange(() => IsSecurityEnabled);
				// The OR-assignment can only set the dirty flag, never clear it; OnSave clears it
				// after a successful save.
				HasDataChanged |= !InitializationInProgress;
			}
		}

		/// <summary>
		/// Handles the PropertyChanged event of the ISystemServiceStatusModel.  Propagates the new value up to any listeners of the view model.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void OnSystemServiceStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast filters out senders of any other type, and their events are ignored.
            var iModel = sender as ISystemServiceStatusModel;
            if (iModel != null && e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.Status))
            {
                // RefreshModalNotifications reads SystemServiceStatus straight from the model, so
                // it sees the new value without waiting for the notification below.
                RefreshModalNotifications();
                NotifyOfPropertyChange(() => SystemServiceStatus);
            }
        }

		/// <summary>
		/// Handles the PropertyChanged event of the ISystemDbStatusModel.  Propagates the new value up to any listeners of the view model.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void OnSystemDbStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var iModel = sender as ISystemDbStatusModel;
            if (iModel != null)
            {
                if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.Status))
                {
                    RefreshModalNotifications();
                    NotifyOfPropertyChange(() => SystemDatabaseStatus);
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.IsUpgradeRequired))
                {
                    RefreshModalNotifications();
                    NotifyOfPropertyChange(() => SystemDatabaseStatus);
                }
                else if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.ConnectionErrorMessage))
                {
                    NotifyOfPropertyChange(() => ConnectionErrorMessage);
                }
                else
                {
                    // Any other property of the database model triggers a refresh without raising
                    // any view property.
                    RefreshModalNotifications();
                }
            }

        }

        /// <summary>
        /// Gets the default directory for the shared security file from the registry, or the system drive root.
        /// </summary>
        /// <returns></returns>
        [Localizable(false)]
        private string GetDefaultSharedFileDirectory()
        {
            // CreateSubKey opens the key under the current user hive and creates it when absent,
            // so a missing key is not treated as an error.
            var key = global::Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegistrySupport.KeySecurityCenter);
            // A missing value, or a value that is not a string, becomes null through the as cast
            // and falls through to the system drive root.
            string directory = key.GetValue(RegistrySupport.SharedFileDir) as string;

            if (string.IsNullOrEmpty(directory))
            {
                // GetPathRoot of the system directory gives its drive root, for example C:\ for
                // C:\Windows\system32.
                directory = Path.GetPathRoot(_Environment.SystemDirectory);
            }
            return directory;
            
        }

        /// <summary>
        /// Validates that the shared file name, if it is populated, is valid.
        /// </summary>
        /// <returns></returns>
        private ValidationResult ValidateSharedStorageFileName()
        {
            var sharedFile = SharedStorageFileName;

            // Only the shared-file method uses this name, so any value is accepted while another
            // storage method is selected.
            if (!this.UseSharedFileStorage)
            {
                return ValidationResult.Success;
            }

            // By default RequiredAttribute rejects null, empty and whitespace-only strings, which
            // produces the file-name-required message.
            var requiredValidator = new RequiredAttribute
            {
                ErrorMessage = Resources.SecurityStorageViewModel_ValidateSharedStorageFileName_FileNameRequired
            };

            if (!requiredValidator.IsValid(sharedFile))
            {
                return new ValidationResult(requiredValidator.ErrorMessage);
            }

            // The checks run in order and the first failure is returned: a name is required, the
            // path and name must be valid, the extension must be .xml, the file must not be the
            // local security file, and during save it must be creatable.
            if (_fileAndPathValidator.ValidateFilePathAndName(sharedFile))
            {
                // GetExtension can throw on characters it rejects; the catch turns any exception
                // into the generic invalid-path message.
                try
                {
                    var extension = Path.GetExtension(sharedFile);
                    // A name without an extension, such as 'perms', gives an empty extension and
                    // fails here rather than at the comparison below.
                    if (string.IsNullOrWhiteSpace(extension))
                    {
                        return new ValidationResult(BtStrings.IDS_INVALID_PATH_OR_FILENAME);
                    }

                    if (!extension.Equals(_xmlExtension, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return new ValidationResult(BtStrings.IDS_INVALID_PATH_OR_FILENAME);
                    }
                }
                catch
                {
                    return new ValidationResult(BtStrings.IDS_INVALID_PATH_OR_FILENAME);
                }
            }
            else
            {
                return new ValidationResult(BtStrings.IDS_INVALID_PATH_OR_FILENAME);
            }

            // Rejects a shared path that SecurityManager identifies as the local security file, so
            // the shared method cannot be pointed at that file.
            if (SecurityManager.IsLocalSecurityFile(sharedFile))
            {
                return new ValidationResult(string.Format(Resources.SecurityStorageViewModel_ValidateSharedStorageFileName_FileLoadError, Context.ApplicationName));
            }
            
            // The creatability check and the notice run only while IsDuringSave is set, so
            // validation during editing does not touch the file system or show a notice.
            if (IsDuringSave)
            {
                if (!_fileAndPathValidator.ValidateFileIsCreatable(sharedFile))
                {
                    // A file that cannot be created is reported only during save, after all the
                    // earlier checks have passed.
                    return new ValidationResult(string.Format(Resources.SecurityStorageViewModel_ValidateSharedStorageFileName_FileCreateError, Context.ApplicationName));
                }

                string notificationMessage = string.Format(Resources.SecurityStorageViewModel_CreateFile, sharedFile);
                // When the save-time check passes, an informational notice naming the file is
                // shown before Success is returned.
                _notification.Notify(notificationMessage, Resources.SecurityStorageViewModel_DisplayName, NotificationResultOption.Ok, NotificationImage.Notification);
            }
            return ValidationResult.Success;
        }

		/// <summary>
		/// Refreshes the modal notifications based upon the state of the Windows Service and Database.
		/// </summary>
        private void RefreshModalNotifications()
		{
		    // The permission check comes first, so a user without the admin security permission
		    // sees the no-permission warning whatever the service or database state.
		    if (!CurrentUserHasRights)
		    {
                ModalNotificationType = NotificationPanelType.Warning;
                // The name falls back to an empty string, so message formatting gets a non-null
                // user.
                var user = System.Security.Principal.WindowsIdentity.GetCurrent().Name ?? string.Empty;
                ModalNotificationText = SecurityMessage.GetDescription(SecurityMessage.MsgNum.NoPermission, user, SecurityManager.SecurityPermissionText(SecurityPermission.admin_security), SecurityManager.SecurityApplicationText(SecurityPermission.admin_security));
                ShowModalNotification = true;
		    }
		    else
		    {
		        // A status not matched by any case leaves the previous modal values in place.
		        switch (SystemServiceStatus)
                {
                    case SystemServiceStatus.Uninstalled:
                        // Severity follows the state: an uninstalled service is critical, stopped
                        // and stopping are warnings, and starting is informational.
                        ModalNotificationType = NotificationPanelType.Critical;
                        ModalNotificationText = string.Format(Common.Properties.Resources.ComponentNotInstalled, Common.Properties.Resources.SystemServiceName);
                        ShowModalNotification = true;
                        break;
                    case SystemServiceStatus.Stopped:
                        ModalNotificationType = NotificationPanelType.Warning;
                        // The stopped-service text carries the services-page tag, which
                        // OnHyperlinkClick matches to navigate to that page.
                        ModalNotificationText = string.Format(Common.Properties.Resources.ServiceNotRunning, Common.Properties.Resources.SystemServiceName, Common.Properties.Resources.TagGotoServicesPage);
                        ShowModalNotification = true;
                        break;
                    case SystemServiceStatus.Starting:
                        ModalNotificationType = NotificationPanelType.Information;
                        ModalNotificationText = string.Format(Common.Properties.Resources.ServiceStarting, Common.Properties.Resources.SystemServiceName);
                        ShowModalNotification = true;
                        break;
                    case SystemServiceStatus.Stopping:
                        ModalNotificationType = NotificationPanelType.Warning;
                        ModalNotificationText = string.Format(Common.Properties.Resources.ServiceStopping, Common.Properties.Resources.SystemServiceName);
                        ShowModalNotification = true;
                        break;
                    // The database is checked only while the service is started, and this is the
                    // only branch that hides the panel, when the database is neither unreachable
                    // nor in need of an upgrade.
                    case SystemServiceStatus.Started:
                        switch (SystemDatabaseStatus)
                        {
				            case SystemDatabaseStatus.UnableToConnect:
						        ModalNotificationType = NotificationPanelType.Critical;
				                // Both database error texts include ConnectionErrorMessage.
				                ModalNotificationText = string.Format(Common.Properties.Resources.SystemDbConnectionError, ConnectionErrorMessage);
				                ShowModalNotification = true;
				                break;
				            case SystemDatabaseStatus.UpgradeRequired:
						        ModalNotificationType = NotificationPanelType.Critical;
				                ModalNotificationText = string.Format(Common.Properties.Resources.SystemDbUpgradeNeededError, ConnectionErrorMessage);
				                ShowModalNotification = true;
				                break;
				            default:
				                ShowModalNotification = false;
                                break;
                        }
                        break;
                }
		    }
            // The three auto-properties have private setters that do not notify, so all three are
            // raised here once, after the switch.
            NotifyOfPropertyChange(() => ModalNotificationType);
            NotifyOfPropertyChange(() => ModalNotificationText);
            NotifyOfPropertyChange(() => ShowModalNotification);
		}

		/// <summary>
		/// Requests navigation to the services page.
		/// </summary>
        private void GotoServicesPage()
        {
            _eventAggregator.Publish(new NavigationRequestMessage("Services"));
        }

        #region IAdminModuleMenuItem members

        /// <summary>
        /// Saves the security script and the settings in files and the database if modifications have been made.
        /// </summary>
        protected override void OnSave()
        {
            // CanSave comes from the base class; when it is false nothing is saved and the dirty
            // flag stays as it is.
            if (CanSave)
            {
                try
                {
                    _securityModel.Save();
                    // The dirty flag is cleared only after Save returns, so a failed save leaves
                    // the page marked as changed.
                    HasDataChanged = false;
                }
                catch (UnauthorizedAccessException uae)
                {
                    // Access-denied failures get their own message, any other exception goes
                    // through the general message, and no exception propagates out of OnSave.
                    string message = string.Format(Properties.Resources.Security_UnauthorizedAccessException_Save, uae.Message);
                    _notification.Notify(message, Properties.Resources.SecurityStorageView_SecurityStorageHeader, NotificationResultOption.Ok, NotificationImage.Error);
                }
                catch (Exception ex)
                {
                    string message = string.Format(Properties.Resources.Security_GeneralException_Save, ex.Message);
                    _notification.Notify(message, Properties.Resources.SecurityStorageView_SecurityStorageHeader, NotificationResultOption.Ok, NotificationImage.Error);
                }
            }
        }
        #endregion

        #region start/stop

        /// <summary>
        /// Initializes the module.
        /// </summary>
        protected override void OnInitModule()
        {
            // Handlers are attached here rather than in the constructor and are removed in
            // OnDeactivate only when close is true, so a page that is deactivated but not closed
            // keeps receiving status updates.
            if (_systemServiceStatusModel != null)
            {
                _systemServiceStatusModel.PropertyChanged += OnSystemServiceStatusModelPropertyChanged;
            }
            if (_systemDbStatusModel != null)
            {
                _systemDbStatusModel.PropertyChanged += OnSystemDbStatusModelPropertyChanged;
            }
            base.OnInitModule();
        }

        /// <summary>
        /// Deactivates the view model.
        /// </summary>
        /// <param name="close"></param>
        protected override void OnDeactivate(bool close)
		{
            if (close)
            {
                // Unsubscribe since we're shutting down.
                if (_systemServiceStatusModel != null)
                {
                    _systemServiceStatusModel.PropertyChanged -= OnSystemServiceStatusModelPropertyChanged;
                }
                if (_systemDbStatusModel != null)
                {
                    _systemDbStatusModel.PropertyChanged -= OnSystemDbStatusModelPropertyChanged;
                }
            }
			// The base call runs whether or not the page is closing.
			base.OnDeactivate(close);
		}



		protected override void OnRegister()
		{
			// Do nothing.  No notifications to register.
			base.OnRegister();
		}

		protected override void OnUnregister()
		{
			// Do nothing.  No notifications to un-register.
			base.OnUnregister();
		}

		#endregion

        #region Security Enabled

        /// <summary>
        /// Gets or sets the IsSecurityEnabled value.
        /// </summary>
        public bool IsSecurityEnabled
		{
			get { return _securityModel.IsSecurityEnabled; }
			set
			{
				// Assigning the same value does nothing: no notification is raised and the dirty
				// flag is not set.
				if (value != _securityModel.IsSecurityEnabled)
				{
					_securityModel.IsSecurityEnabled = value;
					NotifyOfPropertyChange(() => IsSecurityEnabled);
					HasDataChanged |= !InitializationInProgress;
				}
			}
		}

		#endregion

		#region Storage Method

		/// <summary>
		/// Gets whether error handling is allowed.
		/// </summary>
		public bool IsErrorHandlingAllowed
		{
			get 
			{ 
				return (StorageMethod == SecurityStorageElement.MethodOption.SharedFile 
					|| StorageMethod == SecurityStorageElement.MethodOption.SecuritySystemDatabase);
			}
		}

		/// <summary>
		/// Gets or sets the StorageMethod value.
		/// </summary>
		public SecurityStorageElement.MethodOption StorageMethod
		{
			get { return _securityModel.StorageMethod; }
			set
			{
				if (value != _securityModel.StorageMethod)
				{
					// A single change of method re-raises every dependent view property: the three
					// storage flags, IsErrorHandlingAllowed and SharedStorageFileName, whose
					// validation depends on UseSharedFileStorage.
					_securityModel.StorageMethod = value;
					NotifyOfPropertyChange(() => StorageMethod);
					NotifyOfPropertyChange(() => UseLocalFileStorage);
					NotifyOfPropertyChange(() => UseSharedFileStorage);
					NotifyOfPropertyChange(() => UseDatabaseStorage);
					NotifyOfPropertyChange(() => IsErrorHandlingAllowed);
                    NotifyOfPropertyChange(() => SharedStorageFileName);
					HasDataChanged |= !InitializationInProgress;
				}
			}
		}

        /// <summary>
        /// Gets or sets the UseLocalFileStorage value.
        /// </summary>
		public bool UseLocalFileStorage
		{
            get { return StorageMethod == SecurityStorageElement.MethodOption.LocalFile; }
            // Assigning false is ignored, so only a true assignment moves StorageMethod; the other
            // two flags then read false from the new method.
            set { if (value && StorageMethod != SecurityStorageElement.MethodOption.LocalFile) { StorageMethod = SecurityStorageElement.MethodOption.LocalFile; } }
		}

        /// <summary>
        /// Gets or sets the UseSharedFileStorage value.
        /// </summary>
        public bool UseSharedFileStorage
        {
            get { return StorageMethod == SecurityStorageElement.MethodOption.SharedFile; }
            set { if (value && StorageMethod != SecurityStorageElement.MethodOption.SharedFile) { StorageMethod = SecurityStorageElement.MethodOption.SharedFile; } }
        }

        /// <summary>
        /// Gets or sets the UseDatabaseStorage value.
        /// </summary>
        public bool UseDatabaseStorage
        {
            get { return StorageMethod == SecurityStorageElement.MethodOption.SecuritySystemDatabase; }
            set { if (value && StorageMethod != SecurityStorageElement.MethodOption.SecuritySystemDatabase) { StorageMethod = SecurityStorageElement.MethodOption.SecuritySystemDatabase; } }
        }
		#endregion

		#region Error Handling Method

		/// <summary>
		/// Gets or sets the ErrorHandlingMethod value.
		/// </summary>
		public SecurityStorageElement.ErrorHandlingOption ErrorHandlingMethod
		{
            get { return _securityModel.ErrorHandlingMethod; }
			set
			{
				if (value != _securityModel.ErrorHandlingMethod)
				{
					_securityModel.ErrorHandlingMethod = value;
					// Both boolean views are derived from this value, so they are re-raised with
					// it.
					NotifyOfPropertyChange(() => ErrorHandlingMethod);
					NotifyOfPropertyChange(() => ErrorHandlingDenyAll);
					NotifyOfPropertyChange(() => ErrorHandlingUseCached);
					HasDataChanged |= !InitializationInProgress;
				}
			}
		}

		/// <summary>
		/// Gets or sets the ErrorHandlingDenyAll value.
		/// </summary>
		public bool ErrorHandlingDenyAll
		{
			get { return ErrorHandlingMethod == SecurityStorageElement.ErrorHandlingOption.DenyAllAction; }
			// As with the storage flags, assigning false is ignored.
			set { if (value && ErrorHandlingMethod != SecurityStorageElement.ErrorHandlingOption.DenyAllAction) { ErrorHandlingMethod = SecurityStorageElement.ErrorHandlingOption.DenyAllAction; } }
		}

		/// <summary>
		/// Gets or sets the ErrorHandlingUseCached value.
		/// </summary>
		public bool ErrorHandlingUseCached
		{
			get { return ErrorHandlingMethod == SecurityStorageElement.ErrorHandlingOption.UseCachedPermissions; }
			set {if (value && ErrorHandlingMethod != SecurityStorageElement.ErrorHandlingOption.UseCachedPermissions) { ErrorHandlingMethod = SecurityStorageElement.ErrorHandlingOption.UseCachedPermissions; } }
		}

		#endregion

		#region Security file location

		/// <summary>
		/// Gets or sets the SharedStorageFileName value.
		/// </summary>
		public string SharedStorageFileName
		{
			get { return _securityModel.FileName; }
			set
			{
				// SharedFileBrowse assigns through this setter, so a browsed file marks the page
				// dirty just as typed input does.
				if (value != _securityModel.FileName)
				{
					_securityModel.FileName = value;
					NotifyOfPropertyChange(() => SharedStorageFileName);
					HasDataChanged |= !InitializationInProgress;
				}
			}
		}

		/// <summary>
		/// Gets the LocalStorageFileName value.
		/// </summary>
		public string LocalStorageFileName
		{
            get { return _localFile; }
		}

		#endregion

        #region Service

        /// <summary>
        /// Gets the status of the system service.
        /// </summary>
        public SystemServiceStatus SystemServiceStatus
        {
            // The status is read from the model on each access and is not cached, so
            // RefreshModalNotifications sees the current status.
            get { return _systemServiceStatusModel.Status; }
        }
        #endregion

        #region Database

        /// <summary>
        /// Gets the status of the system database.
        /// </summary>
        public SystemDatabaseStatus SystemDatabaseStatus
        {
            // Like SystemServiceStatus, this and ConnectionErrorMessage read the database model on
            // each access.
            get { return _systemDbStatusModel.Status; }
        }

        /// <summary>
        /// Error message from the database service.
        /// </summary>
	    public string ConnectionErrorMessage
        {
            get { return _systemDbStatusModel.ConnectionErrorMessage; }
        }

        #endregion

        #region Security permissions

        public bool CurrentUserHasRights
		{
			// Asks SecurityManager on every read rather than using CurrentUserPermissions; the
			// message-driven setter only causes re-reads.
			get { return SecurityManager.Instance.HasPermission(SecurityPermission.admin_security); }
		}

        /// <summary>
        /// Notify the UI of any changes in security permissions. These changes are not iniated in this view's life cycle so they are not indicators that data has changed.
        /// </summary>
	    private IEnumerable<SecurityPermission> CurrentUserPermissions
	    {
	        get { return _currentUserPermissions; }
            set
            {
                // Refreshes on the first message or when the new set differs in content or order;
                // SequenceEqual is order-sensitive, so [a, b] after [b, a] also refreshes.
                if (_currentUserPermissions == null || !value.SequenceEqual(_currentUserPermissions))
                {
                    _currentUserPermissions = value;
		            RefreshModalNotifications();
                    NotifyOfPropertyChange(() => CurrentUserHasRights);
                }
            }
	    }

        #endregion

        #region Commands

        /// <summary>
        /// Display the common file dialog so the user can select a file for the shared file storage, if shared file storage is selected.
        /// </summary>
        public void SharedFileBrowse()
        {
            // The registry directory, or the system drive root, only sets the dialog's starting
            // folder; the current name is passed as well.
            string defaultDirectory = GetDefaultSharedFileDirectory();
            var result = _fileNameService.GetSingleFileNameForOpen(Resources.SecurityStorageViewModel_SharedFileBrowse_Description, SharedStorageFileName, false, BtStrings.IDS_XML_FILE_EXTENSION, BtStrings.IDS_XML_FILE_MASK, defaultDirectory, true);
            // A null result leaves the current name and the dirty flag unchanged.
            if (result != null)
            {
				SharedStorageFileName = result;
			}
		}

        /// <summary>
        /// Launch Database configuration setup on the database page.
        /// </summary>
        public void SetupSystemDatabase()
        {
            // Does nothing when the parent is not an AdministrationViewModel.
            var adminVm = Parent as AdministrationViewModel;
            if (adminVm != null)
            {
                adminVm.SelectItem("SystemDatabase");
            }
            
        }

        /// <summary>
        /// Launch SAA Database Wizard to setup database.
        /// </summary>
        public void LaunchDatabaseWizard()
        {
            _wizardHelper.ShowWizard(false);
        }

        /// <summary>
        /// Launch SAA Database Wizard to Upgrade database.
        /// </summary>
        public void LaunchDatabaseWizardUpgrade()
        {
            _wizardHelper.ShowWizard(true);
        }

        #endregion

        #region Message Subscriptions

        public void Handle(CurrentUserPermissionsChangedMessage message)
        {
            // Goes through the property setter so that its change check decides whether to
            // refresh.
            CurrentUserPermissions = message.CurrentUserPermissions;
        }

        #endregion

        #region IPageModalNotification members

        /// <summary>
        /// Show the modal notification panel instead of the view.
        /// </summary>
        public bool ShowModalNotification { get; private set; }

	    /// <summary>
	    /// The Notification Type to show in the modal notification for this page.
	    /// </summary>
	    public NotificationPanelType ModalNotificationType { get; private set; }

	    /// <summary>
	    /// The Text to show in the modal notification for this page.
	    /// </summary>
	    public string ModalNotificationText { get; private set; }

        /// <summary>
        /// Handler for the NotificationPanel Hyperlinks Hyperlink Click event bubbled up.
        /// </summary>
        /// <param name="hyperlinkId"></param>
        public void OnHyperlinkClick(string hyperlinkId)
	    {
            // The services tag is compared case-sensitively, while 'Upgrade' and 'RunWizard' are
            // compared ignoring case; any other id is ignored.
            if (!string.IsNullOrWhiteSpace(hyperlinkId))
            {
                // NOTE: Only expecting one hyperlink click.
                if (hyperlinkId == Common.Properties.Resources.TagGotoServicesPage)
                {
                    GotoServicesPage();
                }
                if (hyperlinkId.Equals("Upgrade", StringComparison.InvariantCultureIgnoreCase))
                {
                    LaunchDatabaseWizardUpgrade();
                }
                if (hyperlinkId.Equals("RunWizard", StringComparison.InvariantCultureIgnoreCase))
                {
                    LaunchDatabaseWizard();
                }
            }
        }

        #endregion
    }
}
