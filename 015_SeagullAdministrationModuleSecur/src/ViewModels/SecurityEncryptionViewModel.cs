/*
 * Backs the security encryption page by mirroring the SecurityModel's encryption keys into a
 * change-tracked collection of EncryptionKeyViewModel and letting the user add, delete or modify
 * keys, choose the active key and turn document encryption on or off, all written through to the
 * model and persisted by OnSave. A single modal notification (type, text, visibility) is
 * recomputed by RefreshModalNotifications from the current user's rights, whether security is
 * enabled, the system service status and, for database storage, the system database status. Status
 * changes arrive through PropertyChanged handlers hooked in OnInitModule and unhooked when the
 * page closes, while permission changes arrive as event aggregator messages. The constructor must
 * build the key collection before resolving the active key, and it keeps InitializationInProgress
 * set so that loading does not mark the page as changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Principal;
using System.Windows;
using System.Windows.Interop;

using Caliburn.Micro;
using Seagull.Administration.Common;
using Seagull.Administration.Common.Messages;
using Seagull.Administration.Common.Models;
using Seagull.Administration.Interfaces;
using Seagull.Administration.Messages;
using Seagull.Administration.Module.Security.Properties;
using Seagull.Framework.Utility;
using Seagull.Security;
using Seagull.Security.Encryptor;
using Seagull.Wpf.Controls;
using Seagull.Wpf.Mvvm;
using Seagull.Wpf.Mvvm.Services;

namespace Seagull.Administration.Module.Security.ViewModels
{
    public class SecurityEncryptionViewModel : AdministrationModuleScreen<SecurityEncryptionViewModel>, IPageModalNotification, 
    ISystemDatabaseWizardClient, IHandle<CurrentUserPermissionsChangedMessage>
    {
        #region Fields
        private readonly SecurityModel _securityModel;
        private readonly INotification _notification;
        private readonly NewEncryptionKeyViewModel _newKeyViewModel;
        private readonly ISystemServiceStatusModel _systemServiceStatusModel;
        private readonly ISystemDbStatusModel _systemDbStatusModel;
        private readonly IEventAggregator _eventAggregator;
        private readonly SystemDatabaseWizardHelper _systemDatabaseWizardHelper;
        /// <summary>
        /// Key currently highlighted in the list; it drives CanDeleteKey and is the target of
        /// DeleteKey.
        /// </summary>
        private EncryptionKeyViewModel _selectedEncryptionKey;
        /// <summary>
        /// Key used for encryption; its setter writes the chosen KeyElement back into the
        /// SecurityModel.
        /// </summary>
        private EncryptionKeyViewModel _activeEncryptionKey;
        private ObservableCollectionWithItemAndChangeTracking<EncryptionKeyViewModel> _encryptionKeys;
        /// <summary>
        /// Backing store for IsSecurityEnabled, built with that property's expression and
        /// NotifyOfPropertyChange; it has to exist before the constructor first assigns
        /// IsSecurityEnabled.
        /// </summary>
        private AutoNotifyProperty<bool> _isEnabled;
        /// <summary>
        /// Stays null until the first CurrentUserPermissionsChangedMessage arrives; the setter
        /// treats null as "always different".
        /// </summary>
        private IEnumerable<SecurityPermission> _currentUserPermissions;
        #endregion Fields

        public SecurityEncryptionViewModel(SecurityModel securityModel,
                                           NewEncryptionKeyViewModel newKeyViewModel,
                                           ISystemServiceStatusModel systemServiceStatusModel,
                                           ISystemDbStatusModel systemDbStatusModel,
                                           SystemDatabaseWizardHelper systemDatabaseWizardHelper,
                                           INotification notification,
                                           IEventAggregator eventAggregator)
        {
            // The handlers below use "HasDataChanged |= !InitializationInProgress", so with this
            // flag set, loading keys and resolving the active key leave the page unchanged.
            InitializationInProgress = true;
            _securityModel = securityModel;
            _newKeyViewModel = newKeyViewModel;
            _systemServiceStatusModel = systemServiceStatusModel;
            _systemDbStatusModel = systemDbStatusModel;
            _systemDatabaseWizardHelper = systemDatabaseWizardHelper;
            _notification = notification;
            _eventAggregator = eventAggregator;
            // Registers this instance so Handle(CurrentUserPermissionsChangedMessage) receives
            // published permission changes.
            _eventAggregator.Subscribe(this);

            _isEnabled = new AutoNotifyProperty<bool>(() => IsSecurityEnabled, NotifyOfPropertyChange, false);
            // Must run before SetActiveKey, which searches EncryptionKeys for the model's active
            // key.
            InitKeyCollection();
            SetActiveKey();
            // Hooked after the initial load so that only later changes to IsSecurityEnabled
            // trigger a refresh.
            _securityModel.PropertyChanged += SecurityModel_PropertyChanged;
            IsSecurityEnabled = _securityModel.IsSecurityEnabled;
            // Status handlers are not attached until OnInitModule, so this call computes the
            // initial notification state directly.
            RefreshModalNotifications();

            DisplayName = Resources.SecurityEncryptionViewModel_DisplayName;
            Category = AdministrationModuleCategories.SecurityCategory;
            PageId = "Security/Encryption";
            SortKey = Resources.SecurityEncryptionViewModel_SortKey;
            IsRoot = false;
            HelpPath = GetHelpPath();
            InitializationInProgress = false;
        }

        #region Private Methods
        private void InitKeyCollection()
        {
            // Every model key gets a wrapping view model; AcceptChanges then makes this loaded
            // state the unchanged baseline.
            EncryptionKeys = new ObservableCollectionWithItemAndChangeTracking<EncryptionKeyViewModel>();
            foreach (var element in _securityModel.EncryptionKeys)
            {
                EncryptionKeys.Add(new EncryptionKeyViewModel(element));
            }
            EncryptionKeys.AcceptChanges();

            // Attached only after the initial adds, so loading the collection does not run
            // EncryptionKeysOnCollectionChanged; later adds and removes do.
            EncryptionKeys.CollectionChanged += EncryptionKeysOnCollectionChanged;
            // Null when the model has no keys, which keeps CanDeleteKey false.
            SelectedEncryptionKey = EncryptionKeys.FirstOrDefault();
        }

        private void EncryptionKeysOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Once set to true, HasDataChanged stays true; during construction it is left as it
            // was.
            HasDataChanged |= !InitializationInProgress;
            // Removing the last key makes encryption impossible, so EncryptDocuments is switched
            // off, and its setter also clears the active key.
            if (!CanEncryptDocuments)
            {
                EncryptDocuments = false;
            }
            NotifyOfPropertyChange(() => CanEncryptDocuments);
            NotifyOfPropertyChange(() => CanSelectKey);
        }

        /// <summary>
        /// Comparison-style delegate that orders two key elements by name through string CompareTo,
        /// returning a negative, zero or positive value.
        /// </summary>
        private int SortEncryptionKeysByName(EncryptionKeyElement x, EncryptionKeyElement y)
        {
            return x.EncryptionKeyName.CompareTo(y.EncryptionKeyName);
        }

        private void SetActiveKey()
        {
            // With no active key in the model, ActiveEncryptionKey stays null and the model is
            // left alone.
            var activeElement = _securityModel.ActiveKey;
            if (activeElement == null) return;

            // Matches on both name and creation date, so two keys with the same name but different
            // creation dates stay distinct; only the first match is used.
            foreach (var vm in EncryptionKeys.Where(vm => vm.KeyElement.EncryptionKeyName == activeElement.EncryptionKeyName && vm.KeyElement.CreationDate == activeElement.CreationDate))
            {
                ActiveEncryptionKey = vm;
                break;
            }
        }
        private string GetHelpPath()
        {
            return HelpUtility.GetLocalizedHelpFilePath("Help\\AdminConsole.chm");
        }
        private void OnSystemServiceStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {            
            // Only Status changes matter here; other property names from the service model are
            // ignored.
            var iModel = sender as ISystemServiceStatusModel;
            if (iModel != null)
            {
                if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.Status))
                {
                    NotifyOfPropertyChange(() => SystemServiceStatus);
                    RefreshModalNotifications();
                }
            }
        }

        private void OnSystemDbStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var iModel = sender as ISystemDbStatusModel;
            if (iModel != null)
            {
                // Status and ConnectionErrorMessage are handled separately because the
                // Inaccessible notification text embeds the connection error message.
                if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.Status))
                {
                    NotifyOfPropertyChange(() => SystemDatabaseStatus);
                    RefreshModalNotifications();
                }

                if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.ConnectionErrorMessage))
                {
                    NotifyOfPropertyChange(() => ConnectionErrorMessage);
                    RefreshModalNotifications();
                }
            }
        }

        private void SecurityModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Mirrors the model's flag into IsSecurityEnabled and recomputes, since the
            // notification branches on it.
            if (e.PropertyName == PropertyUtility.GetPropertyName(() => _securityModel.IsSecurityEnabled))
            {
                IsSecurityEnabled = _securityModel.IsSecurityEnabled;
                RefreshModalNotifications();
            }
        }

        /// <summary>
        /// Decision order: a missing SecurityAdministration right always wins with a warning;
        /// otherwise disabled security reports the service state, and enabled security with
        /// database storage reports the database state. Example: rights present, security enabled,
        /// database storage, status Inaccessible gives an Error panel carrying
        /// ConnectionErrorMessage.
        /// </summary>
        private void RefreshModalNotifications()
        {
            if (!CurrentUserHasRights)
            {
                ModalNotificationType = NotificationPanelType.Warning;
                // A null identity name becomes an empty string so message formatting still gets a
                // value.
                var user = WindowsIdentity.GetCurrent().Name ?? string.Empty;
                var permission = SecurityManager.SecurityPermissionText(SecurityPermission.SecurityAdministration);
                var app = SecurityManager.SecurityApplicationText(SecurityPermission.SecurityAdministration);
                ModalNotificationText = SecurityMessage.GetDescription(SecurityMessage.MsgNum.Security1015, user, permission, app);
                ShowModalNotification = true;
            }
            else
            {
                // Reset before branching, so enabled security with non-database storage, or a
                // status value no case handles, ends up with no panel while type and text keep
                // their previous values.
                ShowModalNotification = false;
                if (!IsSecurityEnabled)
                {
                    switch (SystemServiceStatus)
                    {
                        case SystemServiceStatus.Undefined:
                            ModalNotificationType = NotificationPanelType.Error;
                            ModalNotificationText = string.Format(Common.Properties.Resources.ComponentNotInstalled, Common.Properties.Resources.SystemServiceName);
                            ShowModalNotification = true;
                            break;
                        case SystemServiceStatus.Stopped:
                            ModalNotificationType = NotificationPanelType.Warning;
                            // The services-page tag is embedded in the text, so the user can click
                            // it; OnHyperlinkClick maps it to GotoServicesPage.
                            ModalNotificationText = string.Format(Common.Properties.Resources.ServiceNotRunning, Common.Properties.Resources.SystemServiceName, Common.Properties.Resources.TagGotoServicesPage);
                            ShowModalNotification = true;
                            break;
                        case SystemServiceStatus.Starting:
                            ModalNotificationType = NotificationPanelType.Info;
                            ModalNotificationText = string.Format(Common.Properties.Resources.ServiceStarting, Common.Properties.Resources.SystemServiceName);
                            ShowModalNotification = true;
                            break;
                        case SystemServiceStatus.Stopping:
                            ModalNotificationType = NotificationPanelType.Warning;
                            ModalNotificationText = string.Format(Common.Properties.Resources.ServiceStopping, Common.Properties.Resources.SystemServiceName);
                            ShowModalNotification = true;
                            break;
                        case SystemServiceStatus.Running:
                            ModalNotificationType = NotificationPanelType.Info;
                            ModalNotificationText = string.Format(Properties.Resources.FunctionalityNotAvailableNoSecurity,
                                Properties.Resources.SecurityEncryptionViewModel_DisplayName,
                                Properties.Resources.SecurityStorageViewModel_DisplayName,
                                Properties.Resources.SecurityStorageView_IsSecurityEnabled);                                
                            ShowModalNotification = true;
                            break;
                    }
                }
                else
                {
                    if (_securityModel.StorageMethod == SecurityStorageElement.MethodOption.Database)
                    {
                        switch (SystemDatabaseStatus)
                        {
                            case SystemDatabaseStatus.Undefined:
                                ModalNotificationType = NotificationPanelType.Warning;
                                // The embedded wizard tag becomes a link that OnHyperlinkClick
                                // routes to LaunchDatabaseWizard.
                                ModalNotificationText = string.Format(Properties.Resources.SystemDbDoesNotExist2, Common.Properties.Resources.TagRunSystemDbWizard, Properties.Resources.SystemDatabaseWizard);
                                ShowModalNotification = true;
                                break;
                            case SystemDatabaseStatus.Inaccessible:
                                ModalNotificationType = NotificationPanelType.Error;
                                ModalNotificationText = string.Format(Common.Properties.Resources.SystemDbConnectionError, ConnectionErrorMessage);
                                ShowModalNotification = true;
                                break;
                            case SystemDatabaseStatus.Ready:
                                ShowModalNotification = false;
                                break;                            
                        }
                    }
                }
                
            }
            // The three notification properties are auto-properties, so their change notifications
            // are raised here once the new state is complete.
            NotifyOfPropertyChange(() => ModalNotificationType);
            NotifyOfPropertyChange(() => ModalNotificationText);
            NotifyOfPropertyChange(() => ShowModalNotification);
        }

        public void LaunchDatabaseWizard()
        {
            _systemDatabaseWizardHelper.ShowWizard(false);
        }
        #endregion Private Methods

        #region Public Properties
        public EncryptionKeyViewModel SelectedEncryptionKey
        {
            get { return _selectedEncryptionKey; }
            set 
            { 
                // Assigning the same instance again raises nothing; a real change also refreshes
                // CanDeleteKey.
                if (value != _selectedEncryptionKey)
                {
                    _selectedEncryptionKey = value;
                    NotifyOfPropertyChange(() => SelectedEncryptionKey);
                    NotifyOfPropertyChange(() => CanDeleteKey);
                }
            }
        }

        public bool CanDeleteKey
        {
            // False when the list is empty or nothing is selected.
            get { return EncryptionKeys.Any() && SelectedEncryptionKey != null; }
        }

        public EncryptionKeyViewModel ActiveEncryptionKey
        {
            get { return _activeEncryptionKey; }
            // No equality check: each assignment raises a notification and updates the model, and
            // each assignment outside initialization marks the page changed.
            set 
            { 
                _activeEncryptionKey = value;
                NotifyOfPropertyChange(() => ActiveEncryptionKey);
                if (_activeEncryptionKey != null)
                {
                    // The model is written only when its ActiveKey differs from the chosen
                    // element.
                    if (_securityModel.ActiveKey != _activeEncryptionKey.KeyElement)
                    {
                        _securityModel.ActiveKey = _activeEncryptionKey.KeyElement;
                    }
                }
                else
                {
                    // Clearing the view model's active key also clears the model's ActiveKey.
                    _securityModel.ActiveKey = null;
                }

                HasDataChanged |= !InitializationInProgress;
            }
        }

        public SystemServiceStatus SystemServiceStatus
        {
            get { return _systemServiceStatusModel.Status; }
        }

        public SystemDatabaseStatus SystemDatabaseStatus
        {
            get { return _systemDbStatusModel.Status; }
        }

        public string ConnectionErrorMessage
        {
            get { return _systemDbStatusModel.ConnectionErrorMessage; }
        }

        /// <summary>
        /// Reads and writes go straight to SecurityModel.EncryptDocuments, so the page and the
        /// model never disagree on this flag.
        /// </summary>
        public bool EncryptDocuments
        {
            get { return _securityModel.EncryptDocuments; }
            set 
            { 
                // Returning early on an unchanged value also skips the active-key handling below.
                if (value == _securityModel.EncryptDocuments) return;

                _securityModel.EncryptDocuments = value;
                if (value)
                // Activate a key if not yet done
                {
                    // Example: keys [A, B] with no active key; setting true activates A, and
                    // setting false later leaves no active key in the page or in the model.
                    if (ActiveEncryptionKey == null && EncryptionKeys.Any())
                    {
                        ActiveEncryptionKey = EncryptionKeys.First();
                    }
                }
                else
                // De-activate the key
                {
                    ActiveEncryptionKey = null;
                }

                NotifyOfPropertyChange(() => EncryptDocuments);
                NotifyOfPropertyChange(() => CanSelectKey);
                HasDataChanged |= !InitializationInProgress;
            }
        }

        public bool CanEncryptDocuments
        {
            // Encryption can only be offered while at least one key exists.
            get { return EncryptionKeys.Any(); }
        }

        public ObservableCollectionWithItemAndChangeTracking<EncryptionKeyViewModel> EncryptionKeys
        {
            get { return _encryptionKeys; }
            private set 
            { 
                if (value != _encryptionKeys)
                {
                    _encryptionKeys = value;
                    NotifyOfPropertyChange(() => EncryptionKeys);
                }
            }
        }

        public bool CanSelectKey
        {
            // Key selection is enabled only when keys exist and encryption is switched on.
            get { return CanEncryptDocuments && EncryptDocuments; }
        }

        public bool IsSecurityEnabled
        {
            get { return _isEnabled.Value; }
            // Protected setter: the page only copies the model's value and never edits it
            // directly.
            protected set { _isEnabled.Value = value; }
        }

        public bool CurrentUserHasRights
        {
            get
            {
                // Asks the SecurityManager on each read rather than using the permissions cached
                // from messages.
                return SecurityManager.Instance.HasPermission(SecurityPermission.SecurityAdministration);
            }
        }
        private IEnumerable<SecurityPermission> CurrentUserPermissions
        {
            get { return _currentUserPermissions; }
            set
            {
                // SequenceEqual compares order as well, so the same permissions in a different
                // order still count as a change and trigger a refresh.
                if (_currentUserPermissions == null || !value.SequenceEqual(_currentUserPermissions))
                {
                    _currentUserPermissions = value;
                    NotifyOfPropertyChange(() => CurrentUserHasRights);
                    RefreshModalNotifications();
                }
            }
        }
        #endregion Public Properties

        #region Public Method
        /// <summary>
        /// Failures of Save are shown to the user instead of being thrown, and base.OnSave runs
        /// whether or not the save succeeded.
        /// </summary>
        protected override void OnSave()
        {
#pragma warning disable 168
            if (CanSave)
            {
                try
                {
                    _securityModel.Save();
                    if (EncryptionKeys.IsChanged)
                    {
                        // After a successful save the current keys become the new baseline, so the
                        // collection stops reporting changes.
                        EncryptionKeys.AcceptChanges();
                    }
                }
                catch (UnauthorizedAccessException ua)
                {
                    var description = string.Format(Properties.Resources.Security_UnauthorizedAccessException_Save, ua.Message);
                    _notification.Notify(description,
                        Properties.Resources.SecurityStorageView_SecurityStorageHeader, NotificationResultOption.Ok, NotificationImage.Error);
                }
                catch (Exception e)
                {
                    var description = string.Format(Properties.Resources.Security_GeneralException_Save, e.Message);
                    _notification.Notify(description,
                        Properties.Resources.SecurityStorageView_SecurityStorageHeader, NotificationResultOption.Ok, NotificationImage.Error);
                }
            }
#pragma warning restore 168
            base.OnSave();
        }
        /// <summary>
        /// Status handlers are attached here rather than in the constructor; OnDeactivate removes
        /// them.
        /// </summary>
        protected override void OnInitModule()
        {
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
        protected override void OnDeactivate(bool close)
        {
            // Handlers are removed only when the page closes; a plain deactivation keeps them
            // attached.
            if (close)
            {
                if (_systemServiceStatusModel != null)
                {
                    _systemServiceStatusModel.PropertyChanged -= OnSystemServiceStatusModelPropertyChanged;
                }
                if (_systemDbStatusModel != null)
                {
                    _systemDbStatusModel.PropertyChanged -= OnSystemDbStatusModelPropertyChanged;
                }
            }
            base.OnDeactivate(close);
        }

        public void NewKey()
        {
            // The dialog receives the current keys; a null result means no key was created.
            var encryptionKeyElement = _newKeyViewModel.ShowDialog(EncryptionKeys);
            if (encryptionKeyElement != null)
            {
                // The view list and the model list are updated together; the Add raises
                // CollectionChanged, which marks the page changed and refreshes
                // CanEncryptDocuments.
                EncryptionKeys.Add(new EncryptionKeyViewModel(encryptionKeyElement));
                _securityModel.EncryptionKeys.Add(encryptionKeyElement);

                NotifyOfPropertyChange(() => CanDeleteKey);
            }            
        }

        /// <summary>
        /// Only deleting the active key asks for confirmation, with No as the default; any other
        /// key is removed without a prompt because result starts as Yes.
        /// </summary>
        public void DeleteKey()
        {
            var result = NotificationResult.Yes;
            var confirmed = false;
            if (SelectedEncryptionKey == ActiveEncryptionKey)
            {
                result = _notification.Notify(Properties.Resources.SecurityEncryptionViewModel_DeleteActiveKey,
                                                                        DisplayName, NotificationResultOption.Yes_No_Cancel, 
                                                                        NotificationImage.Warning, NotificationResult.No);
                confirmed = true;
            }

            if (result == NotificationResult.Yes)
            {
                // Removed from the model only if the model still holds the element, then removed
                // from the view list, which raises CollectionChanged.
                if (_securityModel.EncryptionKeys.Contains(SelectedEncryptionKey.KeyElement))
                {
                    _securityModel.EncryptionKeys.Remove(SelectedEncryptionKey.KeyElement);
                }
                EncryptionKeys.Remove(SelectedEncryptionKey);

                // After the active key is deleted, encryption is switched off, and that setter
                // clears ActiveEncryptionKey.
                if (confirmed)
                {
                    EncryptDocuments = false;
                }

                NotifyOfPropertyChange(() => CanDeleteKey);
            }
        }

        public void GotoServicesPage()
        {
            // Asks the host shell, through the event aggregator, to navigate to the "Services"
            // page.
            _eventAggregator.Publish(new NavigationRequestMessage("Services"));
        }

        public void ModifyKey()
        {
            try
            {
                // Opens the encryption tool modelessly with the console's main window as owner,
                // through its window handle.
                var dialog = new EncryptionForm();
                IntPtr hwnd = new WindowInteropHelper(Application.Current.MainWindow).Handle;
                dialog.Show(new WindowWrapper(hwnd));
            }
// ReSharper disable EmptyGeneralCatchClause
            catch
            {
                // An exception while the encryption tool is still open (e.g. while saving the modified key
                // to storage) must not bring down the admin console.
            }
// ReSharper restore EmptyGeneralCatchClause
        }
        #endregion
        /// <summary>
        /// These three are set only inside RefreshModalNotifications, which raises their change
        /// notifications itself.
        /// </summary>
        public bool ShowModalNotification { get; private set; }
        public NotificationPanelType ModalNotificationType { get; private set; }
        public string ModalNotificationText { get; private set; }

        public void OnHyperlinkClick(string hyperlinkId)
        {
            // Hyperlink ids are compared with the same resource tags that
            // RefreshModalNotifications places in the notification text.
            if (hyperlinkId == Common.Properties.Resources.TagGotoServicesPage)
            {
                GotoServicesPage();
                return;
            }
            if (hyperlinkId == Common.Properties.Resources.TagRunSystemDbWizard)
            {
                LaunchDatabaseWizard();
            }
        }

        public void Handle(CurrentUserPermissionsChangedMessage message)
        {
            // Goes through the property setter, so identical permission lists cause no refresh.
            CurrentUserPermissions = message.CurrentUserPermissions;
        }
    }
}
