/*
 * Backs the Security/Logging administration page: it registers the page's metadata, keeps
 * IsEnabled in step with the security model's IsSecurityEnabled flag, saves the model on request
 * and chooses the modal notification shown over the page. The constructor hands the feature, the
 * model's logging rights and the service, database and wizard helpers to the ActionViewModel base,
 * then subscribes to SecurityModel.PropertyChanged. When security is switched on or off, IsEnabled
 * is copied and RefreshModalNotifications re-evaluates, in order, the user's rights, the enabled
 * state, the system service status, the storage method and the system database status. Hyperlink
 * tags embedded in the notification texts come back through OnHyperlinkClick, which opens the
 * services page or the database wizard.
 */
using System;
using System.Security.Principal;
using Caliburn.Micro;
using Seagull.Administration.Common;
using Seagull.Administration.Common.Messages;
using Seagull.Administration.Common.Models;
using Seagull.Administration.Interfaces;
using Seagull.Administration.Module.Security.Properties;
using Seagull.Framework;
using Seagull.Framework.Utility;
using Seagull.Security;
using static Seagull.Security.SecurityFeatureLicensing;
using static Seagull.Security.SecurityStorageElement;
using Seagull.Wpf.Controls;
using Seagull.Wpf.Mvvm.Services;

namespace Seagull.Administration.Module.Security.ViewModels
{
    /// <summary>
    /// Page view model whose usability depends on three things: the security model, and the system
    /// service and database status that the base class exposes.
    /// </summary>
    public class SecurityLoggingViewModel : ActionViewModel<SecurityLoggingViewModel>, IPageModalNotification, ISystemDatabaseWizardClient,
                                            IHandle<CurrentUserPermissionsChangedMessage>
    {
        /// <summary>
        /// Shared security model; its IsSecurityEnabled and StorageMethod values steer the
        /// notification logic, and its Save persists the page's edits.
        /// </summary>
        private readonly SecurityModel _securityModel;
        private readonly INotification _notification;

        /// <summary>
        /// securityModel.LoggingRights is handed to the base together with the feature;
        /// CurrentUserHasRights, CanSave, SystemServiceStatus, SystemDatabaseStatus and
        /// ConnectionErrorMessage used below are inherited from that base.
        /// </summary>
        public SecurityLoggingViewModel(SecurityModel securityModel,
                                        ISystemServiceStatusModel systemServiceStatusModel,
                                        ISystemDbStatusModel systemDbStatusModel,
                                        SystemDatabaseWizardHelper systemDatabaseWizardHelper,
                                        INotification notification,
                                        IEventAggregator eventAggregator)
            : base(SecurityFeature.SecurityAdmin,
                   securityModel.LoggingRights,
                   systemServiceStatusModel,
                   systemDbStatusModel,
                   systemDatabaseWizardHelper,
                   eventAggregator)
        {
            _securityModel = securityModel;
            _notification = notification;
            DisplayName = Resources.SecurityLoggingViewModel_DisplayName;
            Category = AdministrationModuleCategories.SecurityCategory;
            PageId = "Security/Logging";
            SortKey = Resources.SecurityLoggingViewModel_SortKey;
            ListCaption = Resources.SecurityLoggingViewModel_ListCaption;
            IsRoot = false;
            // The help file path is resolved once, at construction; HelpKeyword names the topic
            // opened inside that file.
            HelpPath = GetHelpPath();
            HelpKeyword = "Sec_Logging.html";

            // IsEnabled starts from the model's current value, and later changes arrive through
            // SecurityModel_PropertyChanged.
            _securityModel.PropertyChanged += SecurityModel_PropertyChanged;
            IsEnabled = _securityModel.IsSecurityEnabled;
        }

        /// <summary>
        /// Resolves the localized path of the admin console help file through HelpUtility.
        /// </summary>
        private string GetHelpPath()
        {
            return HelpUtility.GetLocalizedHelpFilePath(@"Help\AdminConsole.chm");
        }

        private void SecurityModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only IsSecurityEnabled is of interest; the name comes from a lambda so it tracks the
            // property, and every other property change is ignored.
            if (e.PropertyName == PropertyUtility.GetPropertyName(() => _securityModel.IsSecurityEnabled))
            {
                IsEnabled = _securityModel.IsSecurityEnabled;
                // The notification must be recomputed after IsEnabled changes, because
                // RefreshModalNotifications branches on IsEnabled.
                RefreshModalNotifications();
            }
        }

        /// <summary>
        /// Called when attempting to save the model.
        /// </summary>
        protected override void OnSave()
        {
            // When the base reports CanSave as false, nothing is saved and no message appears.
            if (CanSave)
            {
                try
                {
                    _securityModel.Save();
                    // base.OnSave is reached only when the model's Save returned without throwing.
                    base.OnSave();
                }
                catch (UnauthorizedAccessException ex)
                {
                    // The access-denied case gets its own resource text; this clause has to come
                    // before the general Exception clause.
                    string message = string.Format(Resources.Security_UnauthorizedAccessException_Save, ex.Message);
                    _notification.Notify(message, Resources.SecurityStorageView_SecurityStorageHeader, NotificationResultOption.Ok, NotificationImage.Error);
                }
                catch (Exception ex)
                {
                    // Any other failure is reported with a general message; both cases show an
                    // OK-only error box and swallow the exception, so the page stays open.
                    string message = string.Format(Resources.Security_GeneralException_Save, ex.Message);
                    _notification.Notify(message, Resources.SecurityStorageView_SecurityStorageHeader, NotificationResultOption.Ok, NotificationImage.Error);
                }

            }
        }

        /// <summary>
        /// Set the content of the modal notification content.
        /// </summary>
        protected override void RefreshModalNotifications()
        {
            // The checks run in priority order: missing rights first, then disabled security, then
            // database state for the chosen storage method. For example, a user without rights
            // sees only the privilege warning, even while the service is stopped.
            if (!CurrentUserHasRights)
            {
                ModalNotificationType = NotificationPanelType.Warning;
                // This is the account the process runs under; a null name becomes empty before it
                // is formatted into the message.
                string currentUserName = WindowsIdentity.GetCurrent().Name ?? string.Empty;
                // The message names the ManageAnyLogging permission and the application that
                // permission belongs to.
                ModalNotificationText = SecurityMessage.GetDescription(SecurityMessage.MsgNum.UserNotHavePrivilege, currentUserName,
                    SecurityManager.SecurityPermissionText(SecurityPermission.ManageAnyLogging), SecurityManager.SecurityApplicationText(SecurityPermission.ManageAnyLogging));
                this.ShowModalNotification = true;
            }
            else
            {
                // The panel is hidden first, and each case that needs it sets it back to true. A
                // status with no matching case leaves the panel hidden, with the earlier type and
                // text still in place.
                ShowModalNotification = false;
                if (!IsEnabled)
                {
                    // Security is off here, so the reason shown depends first on the system
                    // service: it must be installed and running before database state is even
                    // considered.
                    switch (SystemServiceStatus)
                    {
                        case SystemServiceStatus.NotInstalled:
                            ModalNotificationType = NotificationPanelType.Error;
                            ModalNotificationText = string.Format(Administration.Common.Properties.Resources.ComponentNotInstalled,
                                          Administration.Common.Properties.Resources.SystemServiceName);
                            this.ShowModalNotification = true;
                            break;
                        case SystemServiceStatus.Stopped:
                            ModalNotificationType = NotificationPanelType.Warning;
                            ModalNotificationText = string.Format(Administration.Common.Properties.Resources.ServiceNotRunning,
                                          Administration.Common.Properties.Resources.SystemServiceName,
                                          Administration.Common.Properties.Resources.TagGotoServicesPage);
                            this.ShowModalNotification = true;
                            break;
                        case SystemServiceStatus.Starting:
                            ModalNotificationType = NotificationPanelType.Information;
                            ModalNotificationText = string.Format(Administration.Common.Properties.Resources.ServiceStarting,
                                          Administration.Common.Properties.Resources.SystemServiceName);
                            this.ShowModalNotification = true;
                            break;
                        case SystemServiceStatus.Stopping:
                            ModalNotificationType = NotificationPanelType.Warning;
                            ModalNotificationText = string.Format(Administration.Common.Properties.Resources.ServiceStopping,
                                          Administration.Common.Properties.Resources.SystemServiceName);
                            this.ShowModalNotification = true;
                            break;
                        case SystemServiceStatus.Running:
                            // With the service running, the database status picks the text. Every
                            // case formats FunctionalityNotAvailableNoSecurity; only the panel
                            // type and the resource arguments differ, and a connection error shows
                            // as an Error.
                            switch (SystemDatabaseStatus)
                            {
                                case SystemDatabaseStatus.NotConfigured:
                                    ModalNotificationType = NotificationPanelType.Information;
                                    ModalNotificationText =
                                        string.Format(
                                            Resources.
                                                FunctionalityNotAvailableNoSecurity, Resources.Logging, Resources.SecurityStorageViewModel_DisplayName, Resources.SecurityStorageView_IsSecurityEnabled);
                                    this.ShowModalNotification = true;
                                    break;
                                case SystemDatabaseStatus.ConnectionError:
                                    ModalNotificationType = NotificationPanelType.Error;
                                    ModalNotificationText =
                                        string.Format(
                                            Resources.
                                                FunctionalityNotAvailableNoSecurity, Resources.Logging, Resources.SecurityEncryptionViewModel_DisplayName, Resources.SecurityStorageView_IsSecurityEnabled);
                                    this.ShowModalNotification = true;
                                    break;
                                default:
                                    ModalNotificationType = NotificationPanelType.Information;
                                    ModalNotificationText =
                                        string.Format(
                                            Resources.
                                                FunctionalityNotAvailableNoSecurity, Resources.SecurityLoggingViewModel_DisplayName, Resources.SecurityStorageViewModel_DisplayName, Resources.SecurityStorageView_IsSecurityEnabled);
                                    this.ShowModalNotification = true;
                                    break;
                            }
                            break;
                    }
                }

                else if (_securityModel.StorageMethod == MethodOption.SystemDatabase)
                {
                    switch(SystemDatabaseStatus)
                    {
                        case SystemDatabaseStatus.NotConfigured:
                            ModalNotificationType = NotificationPanelType.Warning;
                            ModalNotificationText =
                                string.Format(Resources.SystemDbDoesNotExist2, Administration.Common.Properties.Resources.TagRunSystemDbWizard);
                            this.ShowModalNotification = true;
                            break;
                        case SystemDatabaseStatus.ConnectionError:
                            ModalNotificationType = NotificationPanelType.Error;
                            ModalNotificationText =
                                string.Format(
                                    Administration.Common.Properties.Resources.SystemDbConnectionError, ConnectionErrorMessage);
                            this.ShowModalNotification = true;
                            break;
                        case SystemDatabaseStatus.Available:
                            ShowModalNotification = false;
                            break;

                    }
                }
                   
                else
                {
                    // For any other storage method, the same three database states are checked,
                    // using texts that name logging; a status not listed keeps the panel hidden.
                    switch (SystemDatabaseStatus)
                    {
                        case SystemDatabaseStatus.NotConfigured:
                            ModalNotificationType = NotificationPanelType.Warning;
                            ModalNotificationText = string.Format(Resources.FeatureUnavailableNoSystemDb, Resources.Logging, Administration.Common.Properties.Resources.TagRunSystemDbWizard, Resources.SystemDatabaseWizard);
                            ShowModalNotification = true;
                            break;
                        case SystemDatabaseStatus.ConnectionError:
                            ModalNotificationType = NotificationPanelType.Error;
                            ModalNotificationText =
                                    string.Format(
                                        Resources.SystemDbConnectionErrorForLogging, ConnectionErrorMessage);
                            ShowModalNotification = true;
                            break;
                        case SystemDatabaseStatus.Available:
                            ShowModalNotification = false;
                            break;
                    }
                }
            }
           
            // All three values are raised together at the end, whichever branch ran, so bound
            // views re-read the final type, text and visibility.
            NotifyOfPropertyChange(() => ModalNotificationType);
            NotifyOfPropertyChange(() => ModalNotificationText);
            NotifyOfPropertyChange(() => ShowModalNotification);
        }

        /// <summary>
        /// hyperlinkId is compared against the same resource tags that were embedded in the
        /// notification texts; an id matching neither tag is ignored. GotoServicesPage and
        /// LaunchDatabaseWizard are inherited.
        /// </summary>
        public override void OnHyperlinkClick(string hyperlinkId)
        {
            if (hyperlinkId == Administration.Common.Properties.Resources.TagGotoServicesPage)
            {
                GotoServicesPage();
            }

            else if (hyperlinkId == Administration.Common.Properties.Resources.TagRunSystemDbWizard)
            {
                LaunchDatabaseWizard();
            }
        }
    }
}
