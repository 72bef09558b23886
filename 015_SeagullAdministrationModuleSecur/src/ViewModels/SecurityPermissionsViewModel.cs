/*
 * Drives the security permissions page. It loads the security model's user-rights entries into a
 * change-tracked list of principal view models, lets the user add principals through a search
 * dialog, removes them after a confirmation, and saves through the shared model. Adding and
 * removing edit both the visible list and the model's UserRights dictionary, which is keyed by
 * SID. Edits set HasDataChanged unless InitializationInProgress is true. A modal notification is
 * recomputed when security enablement, service status, system database status or the current
 * user's permissions change. Status-model subscriptions are attached in OnInitModule and detached
 * only when the page closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using Caliburn.Micro;
using Seagull.Administration.Common;
using Seagull.Administration.Common.Messages;
using Seagull.Administration.Common.Models;
using Seagull.Administration.Interfaces;
using Seagull.Administration.Messages;
using Seagull.Administration.Module.Security.Properties;
using Seagull.Framework.Extensions;
using Seagull.Framework.Utility;
using Seagull.Security;
using Seagull.Wpf.Controls;
using Seagull.Wpf.Mvvm;
using Seagull.Wpf.Mvvm.Services;
using IEventAggregator = Caliburn.Micro.IEventAggregator;

namespace Seagull.Administration.Module.Security.ViewModels
{
    /// <summary>
    /// This class is used for permissions handling.
    /// </summary>
    public class SecurityPermissionsViewModel : AdministrationModuleScreen<SecurityPermissionsViewModel>,
                                                IPageModalNotification, ISystemDatabaseWizardClient, IHandle<CurrentUserPermissionsChangedMessage>

    {
        /// <summary>
        /// Bound as a singleton in the module's Ninject bindings. It holds UserRights keyed by SID,
        /// AllowLoginOverride and StorageMethod, and it performs the actual Save.
        /// </summary>
        private readonly SecurityModel _securityModel;
        /// <summary>
        /// Dialog used by Add. Its SelectedResults are read only after ShowDialog returns true.
        /// </summary>
        private readonly UserSearchViewModel _searchViewModel;
        /// <summary>
        /// Dialog that receives the whole principal list, optionally with one principal to
        /// preselect.
        /// </summary>
        private readonly EffectivePermissionsViewModel _effectivePermissionsViewModel;

        /// <summary>
        /// Supplies SystemServiceStatus. Its PropertyChanged is handled only between OnInitModule
        /// and a closing deactivation.
        /// </summary>
        private readonly ISystemServiceStatusModel _systemServiceStatusModel;
        /// <summary>
        /// Used for the save error boxes and the yes/no confirmation before removing a principal.
        /// </summary>
        private readonly INotification _notification;

        /// <summary>
        /// Opens the system database wizard, either from LaunchDatabaseWizard or from the wizard
        /// hyperlink.
        /// </summary>
        private readonly Common.SystemDatabaseWizardHelper _systemDatabaseWizardHelper;
        /// <summary>
        /// Read live by SystemDatabaseStatus and ConnectionErrorMessage instead of being cached in
        /// this class.
        /// </summary>
        private readonly ISystemDbStatusModel _systemDbStatusModel;

        /// <summary>
        /// Global Event Aggregator
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Backing store for IsSecurityEnabled. It is set in the constructor and whenever the model
        /// reports that IsSecurityEnabled changed.
        /// </summary>
        private readonly AutoNotifyProperty<bool> _isSecurityEnabled = new AutoNotifyProperty<bool>();
        /// <summary>
        /// Backing store for BypassSecurity. When true, it skips the missing-rights notification in
        /// RefreshModalNotifications.
        /// </summary>
        private readonly AutoNotifyProperty<bool> _bypassSecurity = new AutoNotifyProperty<bool>();

        /// <summary>
        /// Cached copy of the service model's Status. It is refreshed by
        /// OnSystemServiceStatusModelPropertyChanged and read by RefreshModalNotifications.
        /// </summary>
        private readonly AutoNotifyProperty<SystemServiceStatus> _systemServiceStatus = new AutoNotifyProperty<SystemServiceStatus>();

        /// <summary>
        /// Change-tracked list bound to the page. Its IsChanged flag feeds HasDataChanged through
        /// SecurityPrincipals_PropertyChanged.
        /// </summary>
        private ObservableCollectionWithItemAndChangeTracking<SecurityPrincipalViewModel> _securityPrincipals;
        private SecurityPrincipalViewModel _selectedSecurityPrincipal;
        /// <summary>
        /// Last permission set received in a CurrentUserPermissionsChangedMessage. It stays null
        /// until the first message arrives.
        /// </summary>
        private IEnumerable<SecurityPermission> _currentUserPermissions;

        #region Constructors and dependency injection

        /// <summary>
        /// Stores the collaborators and computes the initial state. InitializationInProgress stays
        /// true for the whole body, so creating the list and setting IsSecurityEnabled do not mark
        /// the page as changed.
        /// </summary>
        public SecurityPermissionsViewModel(SecurityModel securityModel,
                                            UserSearchViewModel searchViewModel,
                                            EffectivePermissionsViewModel effectivePermissionsViewModel,
                                            ISystemServiceStatusModel systemServiceStatusModel,
                                            ISystemDbStatusModel systemDbStatusModel,
                                            Common.SystemDatabaseWizardHelper systemDatabaseWizardHelper,
                                            INotification notification,
                                            IEventAggregator eventAggregator)
        {
            // The principals are read from the model when the page is first shown (OnInitialize).
            InitializationInProgress = true;
            _securityModel = securityModel;
            _searchViewModel = searchViewModel;
            _effectivePermissionsViewModel = effectivePermissionsViewModel;
            _systemServiceStatusModel = systemServiceStatusModel;
            _systemDbStatusModel = systemDbStatusModel;
            _systemDatabaseWizardHelper = systemDatabaseWizardHelper;
            _notification = notification;
            _eventAggregator = eventAggregator;
            // Registers this instance for CurrentUserPermissionsChangedMessage, which is processed
            // by Handle.
            _eventAggregator.Subscribe(this);

            // Assigning through the property would mark the page dirty, but it does not here
            // because initialization is in progress.
            SecurityPrincipals = new ObservableCollectionWithItemAndChangeTracking<SecurityPrincipalViewModel>();
            ((INotifyPropertyChanged)SecurityPrincipals).PropertyChanged += SecurityPrincipals_PropertyChanged;
            // Keeps IsSecurityEnabled in step with the shared model after construction.
            _securityModel.PropertyChanged += SecurityModel_PropertyChanged;
            // Initial snapshot only. Later updates arrive after OnInitModule subscribes to the
            // status model.
            SystemServiceStatus = _systemServiceStatusModel.Status;
            // Setting this also runs RefreshModalNotifications, so the first modal state is
            // computed here from the service status just read. BypassSecurity is still false at
            // this point.
            IsSecurityEnabled = _securityModel.IsSecurityEnabled;

            DisplayName = Resources.SecurityPermissionsViewModel_DisplayName;
            Category = AdministrationModuleCategories.SecurityCategory;
            PageId = "Security/Permissions";
            SortKey = Resources.SecurityPermissionsViewModel_SortKey;
            IsRoot = false;
            HelpPath = GetHelpPath();
            InitializationInProgress = false;
        }

        #region void SecurityModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        /// <summary>
        /// Only IsSecurityEnabled is mirrored; other property changes on the model are ignored
        /// here.
        /// </summary>
        private void SecurityModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == PropertyUtility.GetPropertyName(() => _securityModel.IsSecurityEnabled))
            {
                IsSecurityEnabled = _securityModel.IsSecurityEnabled;
            }
        }
        #endregion

        #region bool IsSecurityEnabled
        /// <summary>
        /// When security is disabled, this UI should not be active.
        /// </summary>
        public bool IsSecurityEnabled
        {
            get { return _isSecurityEnabled.Value; }
            // Every assignment, even one that repeats the current value, recomputes the modal
            // notification.
            private set
            {
                _isSecurityEnabled.Value = value;
                RefreshModalNotifications();
            }
        }
        #endregion

        #region bool BypassSecurity
        /// <summary>
        /// Set only in OnContextChanged. Views are told of a change through the notification raised
        /// in the CurrentUserPermissions setter.
        /// </summary>
        public bool BypassSecurity
        {
            get { return _bypassSecurity.Value; }
            private set
            {
                _bypassSecurity.Value = value;
            }
        }
        #endregion

        #region string GetHelpPath()
        /// <summary>
        /// Returns the help path associated with this view
        /// </summary>
        /// <returns>Path to help file.</returns>
        private string GetHelpPath()
        {
            // Resolves a localized path to the console's compiled help file.
            return HelpUtility.GetLocalizedHelpFilePath("Help\\AdminConsole.chm");
        }
        #endregion

        #region void SecurityPrincipals_PropertyChanged(object sender, PropertyChangedEventArgs e)
        /// <summary>
        /// Fires when the collection's IsChanged flag changes and marks the page dirty unless the
        /// list is being built. Because of the |=, this handler can raise HasDataChanged but never
        /// clears it.
        /// </summary>
        private void SecurityPrincipals_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == PropertyUtility.GetPropertyName(() => SecurityPrincipals.IsChanged))
            {
                HasDataChanged |= !InitializationInProgress;
            }
        }
        #endregion

        /// <summary>
        /// Called when the context is changed. Called just before this instance is attached to the ui.
        /// </summary>
        protected override void OnContextChanged()
        {
            // Only the presence of the option key is checked, not its value.
            var args = Context.Args;
            // --unlocksecurity option
            BypassSecurity = args.Keys.Contains(GlobalCommandLineOptions.UnlockSecurity);

            base.OnContextChanged();
        }

        /// <summary>
        /// Builds the principal list from the model's UserRights sorted by a display key, then
        /// selects the first entry.
        /// </summary>
        protected override void OnInitialize()
        {
            // Suppresses dirty marking while the list is filled from stored data.
            InitializationInProgress = true;
            // The sort key falls back from Name to Caption to SID, skipping blank values. For
            // example, an entry with an empty Name and Caption "Admins" sorts as "Admins", and an
            // entry with both blank sorts by its SID string.
            Func<UserRightElement, string> order = i => !string.IsNullOrWhiteSpace(i.Name) ? i.Name : (!string.IsNullOrWhiteSpace(i.Caption) ? i.Caption : i.SID);

            // The Cast throws InvalidCastException if any value in UserRights is not a
            // UserRightElement.
            IEnumerable<UserRightElement> users = _securityModel.UserRights.Values.Cast<UserRightElement>().OrderBy(element => order(element));

            foreach (var user in users)
            {
                var newUserVm = new SecurityPrincipalViewModel(user);
                // AddUsers also adds through SafeAdd and uses the bool it returns to decide
                // whether the page became dirty.
                SecurityPrincipals.SafeAdd(newUserVm);
            }
            // The loaded list is the baseline, so later edits raise IsChanged.
            SecurityPrincipals.AcceptChanges();
            // An empty rights set leaves SelectedSecurityPrincipal null, which keeps CanRemove
            // false.
            if (SecurityPrincipals.Any())
            {
                SelectedSecurityPrincipal = SecurityPrincipals.First();
            }

            base.OnInitialize();
            InitializationInProgress = false;
        }

        #region void OnInitModule()
        /// <summary>
        /// Called when an activation has been requested.
        /// </summary>
        protected override void OnInitModule()
        {
            // These subscriptions are made here rather than in the constructor. They are paired
            // with the unsubscriptions in OnDeactivate when close is true.
            if (_systemServiceStatusModel != null)
                _systemServiceStatusModel.PropertyChanged += OnSystemServiceStatusModelPropertyChanged;
            if (_systemDbStatusModel != null)
                _systemDbStatusModel.PropertyChanged += OnSystemDbStatusModelPropertyChanged;
            base.OnInitModule();
        }
        #endregion

        #region void OnDeactivate(bool close)
        protected override void OnDeactivate(bool close)
        {
            // A deactivation without close keeps the handlers attached, so status changes still
            // update the modal notification.
            if (close == true)
            {
                if (_systemServiceStatusModel != null)
                    _systemServiceStatusModel.PropertyChanged -= OnSystemServiceStatusModelPropertyChanged;
                if (_systemDbStatusModel != null)
                    _systemDbStatusModel.PropertyChanged -= OnSystemDbStatusModelPropertyChanged;
            }

            base.OnDeactivate(close);
        }
        #endregion

        #region void OnSystemServiceStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        private void OnSystemServiceStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The status is read from the sender, not from the injected field.
            var iModel = sender as ISystemServiceStatusModel;
            if (iModel != null)
            {
                if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.Status))
                {
                    // The cached status is updated before recomputing, because
                    // RefreshModalNotifications reads SystemServiceStatus.
                    SystemServiceStatus = iModel.Status;
                    RefreshModalNotifications();
                }
            }
        }
        #endregion

        #region void OnSystemDbStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        private void OnSystemDbStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var iModel = sender as ISystemDbStatusModel;
            if (iModel != null)
            {
                // SystemDatabaseStatus reads the model directly, so a change notification is all
                // that is needed before recomputing.
                if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.Status))
                {
                    NotifyOfPropertyChange(() => SystemDatabaseStatus);
                    RefreshModalNotifications();
                }
                // This check runs independently of the status check. A ConnectionErrorMessage
                // change updates the text shown in the ConnectionError case.
                if (e.PropertyName == PropertyUtility.GetPropertyName(() => iModel.ConnectionErrorMessage))
                {
                    NotifyOfPropertyChange(() => ConnectionErrorMessage);
                    RefreshModalNotifications();
                }
            }
        }
        #endregion

        /// <summary>
        /// There is no backing field; each read goes to the database status model.
        /// </summary>
        public SystemDatabaseStatus SystemDatabaseStatus { get { return _systemDbStatusModel.Status; } }

        public string ConnectionErrorMessage { get { return _systemDbStatusModel.ConnectionErrorMessage; } }

        #region SystemDbStatus SystemServiceStatus
        /// <summary>
        /// Returns the cached value rather than querying the service model, unlike
        /// SystemDatabaseStatus.
        /// </summary>
        public SystemServiceStatus SystemServiceStatus
        {
            get { return _systemServiceStatus.Value; }
            private set
            {
                _systemServiceStatus.Value = value;
            }
        }
        #endregion

        #endregion

        #region void Save()
        /// <summary>
        /// Saves the data modifications.
        /// </summary>
        protected override void OnSave()
        {
            // CanSave comes from the base class. When it is false, the call does nothing and shows
            // no message.
            if (CanSave)
            {
                try
                {
                    // If Save throws, neither AcceptChanges nor the HasDataChanged reset runs, so
                    // the page stays dirty with its edits pending.
                    _securityModel.Save();
                    // Edits such as AllowLoginOverride do not touch the list, so the list's
                    // baseline is reset only when the list itself changed.
                    if (SecurityPrincipals.IsChanged)
                    {
                        SecurityPrincipals.AcceptChanges();
                    }
                    HasDataChanged = false;
                }
                catch (UnauthorizedAccessException ex)
                {
                    // UnauthorizedAccessException is caught first so it gets its own message; the
                    // general handler below would otherwise take it.
                    string msg = String.Format(Resources.Security_UnauthorizedAccessException_Save, ex.Message);
                    _notification.Notify(msg, Resources.SecurityStorageView_SecurityStorageHeader, NotificationResultOption.Ok, NotificationImage.Error);
                }
                catch (Exception ex)
                {
                    // Any other failure is reported the same way using the general message.
                    // Neither handler rethrows.
                    string msg = String.Format(Resources.Security_GeneralException_Save, ex.Message);
                    _notification.Notify(msg, Resources.SecurityStorageView_SecurityStorageHeader, NotificationResultOption.Ok, NotificationImage.Error);
                }
            }
        }
        #endregion

        #region ObservableCollectionWithItemAndChangeTracking<SecurityPrincipalViewModel> SecurityPrincipals
        /// <summary>
        /// Gets or sets the SecurityPrincipals
        /// </summary>
        public ObservableCollectionWithItemAndChangeTracking<SecurityPrincipalViewModel> SecurityPrincipals
        {
            get { return _securityPrincipals; }
            // Set once in the constructor. Setting it raises change notification and marks the
            // page dirty outside initialization.
            private set
            {
                _securityPrincipals = value;
                NotifyOfPropertyChange(() => SecurityPrincipals);
                HasDataChanged |= !InitializationInProgress;
            }
        }
        #endregion

        #region SecurityPrincipalViewModel SelectedSecurityPrincipal
        /// <summary>
        /// Gets or sets the SelectedSecurityPrincipal
        /// </summary>
        public SecurityPrincipalViewModel SelectedSecurityPrincipal
        {
            get { return _selectedSecurityPrincipal; }
            // There is no equality check, so every assignment raises change notification.
            set
            {
                _selectedSecurityPrincipal = value;
                NotifyOfPropertyChange(() => SelectedSecurityPrincipal);
            }
        }
        #endregion

        #region bool AllowLoginOverride
        /// <summary>
        /// Gets or sets a value indicating whether users are permitted to login as another user when using this software. Default is 'true'.
        /// </summary>
        /// <value>
        /// If true, allow login override.
        /// </value>
        public bool AllowLoginOverride
        {
            // The value is held on the shared model rather than in this view model, so it is
            // written out by the model's Save.
            get { return _securityModel.AllowLoginOverride; }
            set
            {
                // Equal values are ignored, so a repeated binding update does not mark the page
                // dirty.
                if (value != _securityModel.AllowLoginOverride)
                {
                    _securityModel.AllowLoginOverride = value;
                    // CanSave is re-notified so the save command can re-evaluate after the edit.
                    NotifyOfPropertyChange(() => CanSave);
                    NotifyOfPropertyChange(() => AllowLoginOverride);
                    HasDataChanged |= !InitializationInProgress;
                }
            }
        }
        #endregion

        #region void Add()
        /// <summary>
        /// Shows the user search dialog. Only a result of true, not false or null, adds the
        /// selected accounts.
        /// </summary>
        public void Add()
        {
            var ret = _searchViewModel.ShowDialog();
            if (ret == true)
            {
                AddUsers(_searchViewModel.SelectedResults);                
                // Adding can raise the count above one, which is what CanRemove requires.
                NotifyOfPropertyChange(() => CanRemove);
            }
        }
        #endregion

        #region void AddUsers(IEnumerable<UserAccountViewModel> users)
        /// <summary>
        /// Adds each account whose SID is not yet listed, both to the visible list and to the
        /// model's UserRights.
        /// </summary>
        private void AddUsers(IEnumerable<UserAccountViewModel> users)
        {
            // The filter is evaluated lazily against the live list. If the selection contains the
            // same SID twice, the first is added and the second is skipped because
            // SecurityPrincipals already contains it.
            foreach (var user in UsersNotInSecurityPrincipals(users))
            {
                var userElement = new UserRightElement(user.Name, user.Domain, user.Caption, user.SID, user.AccountType);
                bool newElement = SecurityPrincipals.SafeAdd(new SecurityPrincipalViewModel(userElement));
                // Guards the dictionary Add, which would throw on an existing SID key.
                if (_securityModel.UserRights.ContainsKey(userElement.SID) == false)
                {
                    _securityModel.UserRights.Add(userElement.SID, userElement);
                }
                // Marks the page dirty only when SafeAdd reported a new entry and initialization
                // is not in progress.
                HasDataChanged |= InitializationInProgress ? false : newElement;
            }
        }
        #endregion

        #region void Remove()
        public void Remove()
        {
            // Acts on the current selection. RemovePrincipal is the variant that takes an explicit
            // principal.
            NotifyAndRemoveSecurityPrincipal(SelectedSecurityPrincipal);
        }
        #endregion

        #region void RemoveSecurityPrincipal(SecurityPrincipalViewModel principalToRemove)
        /// <summary>
        /// Removes the principal from both the list and the model's UserRights so the two stay
        /// consistent. The change is pending until Save.
        /// </summary>
        private void RemoveSecurityPrincipal(SecurityPrincipalViewModel principalToRemove)
        {
            SecurityPrincipals.Remove(principalToRemove);
            _securityModel.UserRights.Remove(principalToRemove.SID);
            HasDataChanged |= !InitializationInProgress;
        }
        #endregion

        #region void NotifyAndRemoveSecurityPrincipal(SecurityPrincipalViewModel principalToRemove)
        private void NotifyAndRemoveSecurityPrincipal(SecurityPrincipalViewModel principalToRemove)
        {
            // Nothing changes unless the user answers Yes.
            NotificationResult result = _notification.Notify(Resources.SecurityPermissionsViewModel_NotifyAndRemoveSecurityPrincipal, DisplayName,
                                                             NotificationResultOption.YesNo, NotificationImage.Question);
            if (result == NotificationResult.Yes)
            {
                // Picks the index to select after removal: the same position, or one back when the
                // removed item was last. For example, with 3 entries, removing index 2 selects
                // index 1, while removing index 0 selects the new index 0.
                int indexToRemove = SecurityPrincipals.IndexOf(principalToRemove);
                if (indexToRemove >= SecurityPrincipals.Count - 1)
                    indexToRemove--;

                RemoveSecurityPrincipal(principalToRemove);
                // ElementAtOrDefault returns null for an out-of-range index, leaving nothing
                // selected.
                SelectedSecurityPrincipal = SecurityPrincipals.ElementAtOrDefault(indexToRemove);

                NotifyOfPropertyChange(() => CanRemove);
            }
        }
        #endregion

        #region bool CanRemove()
        /// <summary>
        /// Remove is enabled only when a principal is selected and at least two are listed.
        /// </summary>
        public bool CanRemove
        {
            get
            {
                if (SelectedSecurityPrincipal == null) return false;
                if (SecurityPrincipals.Count <= 1) return false;
                return true;
            }
        }
        #endregion

        #region IEnumerable<UserAccountViewModel> UsersNotInSecurityPrincipals(IEnumerable<UserAccountViewModel> users)
        /// <summary>
        /// Determines whether or not the security principal list contains any of the selected users.
        /// </summary>
        /// <param name="users">The list of users to compare for duplicates.</param>
        /// <returns>Collection of UserAccounts that should be added to the security principal list.</returns>
        private IEnumerable<UserAccountViewModel> UsersNotInSecurityPrincipals(IEnumerable<UserAccountViewModel> users)
        {
            // Check for duplicates in the current list using the principal's SID.
            return users.Where(u => SecurityPrincipals.All(sp => sp.SID != u.SID));
        }
        #endregion

        #region void EffectivePermissions()
        /// <summary>
        /// Passes the full principal list, including additions and removals that have not been
        /// saved.
        /// </summary>
        public void ShowEffectivePermissions()
        {
            _effectivePermissionsViewModel.ShowDialog(SecurityPrincipals);
        }
        #endregion


        #region void AllowAllForPrincipal(SecurityPrincipalViewModel principal)
        /// <summary>
        /// Sets all of this principal's controls to 'allow'
        /// </summary>
        /// <param name="principal"></param>
        public void AllowAllForPrincipal(SecurityPrincipalViewModel principal)
        {
            // Null is ignored; the permission changes themselves are made by the principal view
            // model.
            if (principal != null)
                principal.AllowAll();
        }
        #endregion

        #region void DenyAllForPrincipal(SecurityPrincipalViewModel principal)
        /// <summary>
        /// Sets all of this principal's controls to 'deny'
        /// </summary>
        /// <param name="principal"></param>
        public void DenyAllForPrincipal(SecurityPrincipalViewModel principal)
        {
            // Same null guard as AllowAllForPrincipal, delegating to the principal's DenyAll.
            if (principal != null)
                principal.DenyAll();
        }
        #endregion

        #region void DeselectAllForPrincipal(SecurityPrincipalViewModel principal)
        /// <summary>
        /// Sets all of this principal's controls to 'unselected'
        /// </summary>
        /// <param name="principal"></param>
        public void DeselectAllForPrincipal(SecurityPrincipalViewModel principal)
        {
            // Same null guard, delegating to the principal's DeselectAll.
            if (principal != null)
                principal.DeselectAll();
        }
        #endregion

        #region void ResetToDefaultsForPrincipal(SecurityPrincipalViewModel principal)
        /// <summary>
        /// Resets all of this principal's controls to their defaults
        /// </summary>
        /// <param name="principal"></param>
        public void ResetToDefaultsForPrincipal(SecurityPrincipalViewModel principal)
        {
            // Same null guard, delegating to the principal's ResetToDefaults.
            if (principal != null)
                principal.ResetToDefaults();
        }
        #endregion

        #region void RemovePrincipal(SecurityPrincipalViewModel principal)
        /// <summary>
        /// Unlike Remove, this neither reads SelectedSecurityPrincipal nor checks CanRemove. It
        /// ignores null and still asks for confirmation.
        /// </summary>
        public void RemovePrincipal(SecurityPrincipalViewModel principal)
        {
            if (principal != null)
                NotifyAndRemoveSecurityPrincipal(principal);
        }
        #endregion

        #region void EffectivePermissionsForPrincipal(SecurityPrincipalViewModel principal)
        /// <summary>
        /// Shows the effective permissions with this principal selected
        /// </summary>
        /// <param name="principal"></param>
        public void EffectivePermissionsForPrincipal(SecurityPrincipalViewModel principal)
        {
            // Same as ShowEffectivePermissions, but also passes the principal to preselect.
            _effectivePermissionsViewModel.ShowDialog(SecurityPrincipals, principal);
        }
        #endregion

        #region void LaunchDatabaseWizard()
        public void LaunchDatabaseWizard()
        {
            _systemDatabaseWizardHelper.ShowWizard();
        }
        #endregion

        #region void RefreshModalNotifications()
        /// <summary>
        /// Recomputes ShowModalNotification and its type and text in priority order. Missing rights
        /// come first, then disabled security judged by service status, then database storage
        /// problems.
        /// </summary>
        private void RefreshModalNotifications()
        {
            // Reset first, so a case that no branch below matches, such as WrongVersion, leaves no
            // notification.
            ShowModalNotification = false;
            
            // BypassSecurity, from --unlocksecurity, skips the rights check so the page stays
            // usable without the SystemSecurityManage permission.
            if (CurrentUserHasRights == false && BypassSecurity == false)
            {
                ModalNotificationType = NotificationPanelType.YesNo;
                // A null account name becomes an empty string before formatting.
                string windowsUser = WindowsIdentity.GetCurrent().Name ?? string.Empty;
                ModalNotificationText = SecurityMessage.GetDescription(SecurityMessage.MsgNum.Security1015, windowsUser, SecurityManager.SecurityPermissionText(SecurityPermission.SystemSecurityManage), SecurityManager.SecurityApplicationText(SecurityPermission.SystemSecurityManage));
                ShowModalNotification = true;
            }
            else
            {
                // With security disabled, the message depends on the service status.
                if (IsSecurityEnabled == false)
                {
                    // Status values not listed here leave no notification.
                    switch (SystemServiceStatus)
                    {
                        case SystemServiceStatus.NotInstalled:
                            ModalNotificationType = NotificationPanelType.Error;
                            ModalNotificationText = String.Format(Common.Properties.Resources.ComponentNotInstalled, Common.Properties.Resources.SystemServiceName);
                            ShowModalNotification = true;
                            break;
                        case SystemServiceStatus.Stopped:
                            ModalNotificationType = NotificationPanelType.YesNo;
                            ModalNotificationText = String.Format(Common.Properties.Resources.ServiceNotRunning, Common.Properties.Resources.SystemServiceName,
                                                                  Common.Properties.Resources.TagGotoServicesPage);
                            ShowModalNotification = true;
                            break;
                        case SystemServiceStatus.StartPending:
                            ModalNotificationType = NotificationPanelType.Information;
                            ModalNotificationText = String.Format(Common.Properties.Resources.ServiceStarting, Common.Properties.Resources.SystemServiceName);
                            ShowModalNotification = true;
                            break;
                        case SystemServiceStatus.StopPending:
                            ModalNotificationType = NotificationPanelType.YesNo;
                            ModalNotificationText = String.Format(Common.Properties.Resources.ServiceStopping, Common.Properties.Resources.SystemServiceName);
                            ShowModalNotification = true;
                            break;
                        case SystemServiceStatus.Disabled:
                            ModalNotificationType = NotificationPanelType.Information;
                            ModalNotificationText = String.Format(Resources.FunctionalityNotAvailableNoSecurity,
                                                                  Resources.SecurityPermissionsViewModel_DisplayName,
                                                                  Resources.SecurityStorageViewModel_DisplayName,
                                                                  Resources.SecurityStorageView_IsSecurityEnabled);
                            ShowModalNotification = true;
                            break;
                    }
                }
                else if (_securityModel.StorageMethod == SecurityStorageElement.MethodOption.Database)
                {
                    // Reached only when security is enabled and the rights are stored in a
                    // database.
                    switch (SystemDatabaseStatus)
                    {
                        case Common.Models.SystemDatabaseStatus.NotInstalled:
                            ModalNotificationType = NotificationPanelType.YesNo;
                            ModalNotificationText = String.Format(Resources.SystemDbDoesNotExist2,
                                                                  Common.Properties.Resources.TagRunSystemDbWizard,
                                                                  Resources.SystemDatabaseWizard);
                            ShowModalNotification = true;

                            break;
                        case Common.Models.SystemDatabaseStatus.ConnectionError:
                            ModalNotificationType = NotificationPanelType.Error;
                            ModalNotificationText = String.Format(Common.Properties.Resources.SystemDbConnectionError, ConnectionErrorMessage);
                            ShowModalNotification = true;
                            break;
                        case Common.Models.SystemDatabaseStatus.WrongVersion:
                            // A wrong database version is explicitly given no notification.
                            ShowModalNotification = false;
                            break;
                    }
                }
            }
            // The modal properties are auto-properties with no notification of their own, so all
            // three are published here together.
            NotifyOfPropertyChange(() => ModalNotificationType);
            NotifyOfPropertyChange(() => ModalNotificationText);
            NotifyOfPropertyChange(() => ShowModalNotification);
        }
        #endregion

        #region void GotoServicesPage()
        public void GotoServicesPage()
        {
            // Publishes a navigation request for the page named Services on the global event
            // aggregator.
            _eventAggregator.Publish(new NavigationRequestMessage("Services"));
        }
        #endregion

        #region Properties from IPageModalNotification


        public bool CurrentUserHasRights
        {
            // Evaluated against the security manager on each read, not from
            // CurrentUserPermissions.
            get { return SecurityManager.Instance.HasPermission(SecurityPermission.SystemSecurityManage); }
        }

        /// <summary>
        /// Set only from Handle. The stored list is used just to detect whether the permissions
        /// changed.
        /// </summary>
        private IEnumerable<SecurityPermission> CurrentUserPermissions
        {
            get { return _currentUserPermissions; }
            set
            {
                // The first message always counts as a change. After that, the order-sensitive
                // SequenceEqual decides, so the same permissions in a different order still
                // trigger a refresh.
                if (_currentUserPermissions == null || !value.SequenceEqual(_currentUserPermissions))
                {
                    _currentUserPermissions = value;
                    RefreshModalNotifications();
                    // CurrentUserHasRights has no backing field, so it is re-notified whenever the
                    // permissions change.
                    NotifyOfPropertyChange(() => CurrentUserHasRights);
                    NotifyOfPropertyChange(() => BypassSecurity);
                }
            }
        }

        public bool ShowModalNotification { get; private set; }

        public NotificationPanelType ModalNotificationType { get; private set; }

        public string ModalNotificationText { get; private set; }

        /// <summary>
        /// Default hyperlink handler.
        /// </summary>
        /// <param name="hyperlinkId">A unique id for the hyperlink to be handled.</param>
        /// <remarks>
        /// Note: Do NOT set the BusyState to Busy by default. Let the invoked method do this instead.
        /// </remarks>
        #region void OnHyperlinkClick(string hyperlinkId) : Default Implementation
        public void OnHyperlinkClick(string hyperlinkId)
        {
            // Matches the tag strings that the notification texts are formatted with. Any other id
            // is ignored.
            if (hyperlinkId == Common.Properties.Resources.TagGotoServicesPage)
                GotoServicesPage();
            else if (hyperlinkId == Common.Properties.Resources.TagRunSystemDbWizard)
                LaunchDatabaseWizard();
        }
        #endregion

        #endregion

        /// <summary>
        /// The CurrentUserPermissions setter filters out messages whose permissions equal the last
        /// set received.
        /// </summary>
        public void Handle(CurrentUserPermissionsChangedMessage message)
        {
            CurrentUserPermissions = message.CurrentUserPermissions;
        }
    }
}
