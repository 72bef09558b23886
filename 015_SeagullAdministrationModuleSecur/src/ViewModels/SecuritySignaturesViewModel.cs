/*
 * Backs the electronic signatures administration page: it sets the page's metadata, mirrors the
 * security model's enabled flag into IsEnabled, saves through the security model, and chooses
 * which modal notification banner to show. RefreshModalNotifications combines inherited values
 * (the current user's rights, system service status and system database status) with this model's
 * enabled flag and storage method. It checks them in a fixed priority: missing rights first, then
 * service state while security is disabled, then database state when storage is a database. Links
 * inside those banners come back through OnHyperlinkClick, which opens the services page or
 * launches the database wizard.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Security.Principal;
using System.Windows.Controls;
using Caliburn.Micro;
using Seagull.Administration.Common;
using Seagull.Administration.Common.Messages;
using Seagull.Administration.Common.Models;
using Seagull.Administration.Interfaces;
using Seagull.Administration.Module.Security.Properties;
using Seagull.Framework.Utility;
using Seagull.Security;
using static Seagull.Security.SecurityFeatureLicensing;
using Seagull.Wpf.Controls;
using Seagull.Wpf.Mvvm.Services;
using CommonResources = Seagull.Administration.Common.Properties.Resources;

namespace Seagull.Administration.Module.Security.ViewModels
{
    public class SecuritySignaturesViewModel : ActionViewModel<SecuritySignaturesViewModel>, IPageModalNotification, ISystemDatabaseWizardClient, IHandle<CurrentUserPermissionsChangedMessage>
    {
        private readonly SecurityModel _securityModel;
        private readonly INotification _notification;

        /// <summary>
        /// The base class receives the electronic signatures feature and the model's
        /// DigitalSignatureRights, together with the status models, wizard helper and event
        /// aggregator; the rest of the constructor only fills in page metadata and help settings.
        /// </summary>
        public SecuritySignaturesViewModel(SecurityModel securityModel, ISystemServiceStatusModel systemServiceStatusModel, ISystemDbStatusModel systemDbStatusModel, INotification notification, IEventAggregator eventAggregator, SystemDatabaseWizardHelper systemDatabaseWizardHelper)
            : base(SecurityFeature.ElectronicSignatures, securityModel.DigitalSignatureRights, systemServiceStatusModel, systemDbStatusModel, systemDatabaseWizardHelper, eventAggregator)
        {
            _securityModel = securityModel;
            _notification = notification;
            this.DisplayName = Resources.SecuritySignaturesViewModel_DisplayName;
            Category = AdministrationModuleCategories.SecurityCategory;
            PageId = "Security/ElectronicSignatures";
            SortKey = Resources.SecuritySignaturesViewModel_SortKey;
            ListCaption = Resources.SecuritySignaturesViewModel_ListCaption;
            IsRoot = false;
            HelpPath = GetHelpPath();
            HelpKeyword = "Sec_ElectronicSig_Overview.html";

            // The handler is attached before the initial value is read, so IsEnabled starts from
            // the model's current flag and then follows each later change.
            _securityModel.PropertyChanged += SecurityModel_PropertyChanged;
            IsEnabled = _securityModel.IsSecurityEnabled;
        }

        /// <summary>
        /// The help file path is resolved through HelpUtility's localized lookup, while the topic
        /// inside it is chosen separately by HelpKeyword.
        /// </summary>
        private string GetHelpPath()
        {
            return HelpUtility.GetLocalizedHelpFilePath(@"Help\AdminConsole.chm");
        }

        /// <summary>
        /// Only IsSecurityEnabled changes are copied across; notifications for any other model
        /// property are ignored here.
        /// </summary>
        private void SecurityModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == PropertyUtility.GetPropertyName(() => _securityModel.IsSecurityEnabled))
            {
                IsEnabled = _securityModel.IsSecurityEnabled;
            }
        }

        /// <summary>
        /// The base display of connection errors is turned off; for database storage, a lost
        /// connection is reported instead by the NoConnection banner built in
        /// RefreshModalNotifications.
        /// </summary>
        public override bool ShowSystemDbConnectionError => false;

        protected override void OnSave()
        {
            // Nothing happens when CanSave is false. The base save step runs only after the
            // model's Save returns, so a failed save skips it and leaves the base state as it was.
            if (CanSave)
            {
                try
                {
                    _securityModel.Save();
                    base.OnSave();
                }
                catch (UnauthorizedAccessException ex)
                {
                    string msg = string.Format(Resources.Security_UnauthorizedAccessException_Save, ex.Message);
                    _notification.Notify(msg, Resources.SecurityStorageView_SecurityStorageHeader, NotificationResultOption.Ok, NotificationImage.Warning);
                }
                catch (Exception ex)
                {
                    string msg = string.Format(Resources.Security_GeneralException_Save, ex.Message);
                    _notification.Notify(msg, Resources.SecurityStorageView_SecurityStorageHeader, NotificationResultOption.Ok, NotificationImage.Warning);
                }
            }
        }

        protected override void RefreshModalNotifications()
        {
            // Missing rights take priority over every other state. The banner names the current
            // Windows user, falling back to an empty string if the name is null, plus the security
            // setup permission and application text.
            if (!CurrentUserHasRights)
            {
                this.ModalNotificationType = NotificationPanelType.Info;
                string userId = WindowsIdentity.GetCurrent().Name ?? string.Empty;
                this.ModalNotificationText = SecurityMessage.GetDescription(SecurityMessage.MsgNum.USERACCESS, userId,
                    SecurityManager.SecurityPermissionText(SecurityPermission.SecuritySetup),
                    SecurityManager.SecurityApplicationText(SecurityPermission.SecuritySetup));
                this.ShowModalNotification = true;
            }
            else
            {
                // Hiding the banner first means that any status not matched below leaves it
                // hidden. The type and text properties keep whatever values they held before.
                this.ShowModalNotification = false;

                if (!IsEnabled)
                {
                    // While security is disabled, only the service status decides the banner.
                    // NoAccess produces a message that refers to both this page and the security
                    // storage page's enable option.
                    switch (SystemServiceStatus)
                    {
                        case SystemServiceStatus.NotInstalled:
                            this.ModalNotificationType = NotificationPanelType.Warning;
                            this.ModalNotificationText = string.Format(CommonResources.ComponentNotInstalled, CommonResources.SystemServiceName);
                            this.ShowModalNotification = true;
                            break;
                        case SystemServiceStatus.Stopped:
                            this.ModalNotificationType = NotificationPanelType.Info;
                            this.ModalNotificationText = string.Format(CommonResources.ServiceNotRunning, CommonResources.SystemServiceName, CommonResources.TagGotoServicesPage);
                            this.ShowModalNotification = true;
                            break;
                        case SystemServiceStatus.Starting:
                            this.ModalNotificationType = NotificationPanelType.Busy;
                            this.ModalNotificationText = string.Format(CommonResources.ServiceStarting, CommonResources.SystemServiceName);
                            this.ShowModalNotification = true;
                            break;
                        case SystemServiceStatus.Stopping:
                            this.ModalNotificationType = NotificationPanelType.Info;
                            this.ModalNotificationText = string.Format(CommonResources.ServiceStopping, CommonResources.SystemServiceName);
                            this.ShowModalNotification = true;
                            break;
                        case SystemServiceStatus.NoAccess:
                            this.ModalNotificationType = NotificationPanelType.Busy;
                            this.ModalNotificationText = string.Format(Resources.FunctionalityNotAvailableNoSecurity, Resources.SecuritySignaturesViewModel_DisplayName, Resources.SecurityStorageViewModel_DisplayName, Resources.SecurityStorageView_IsSecurityEnabled);
                            this.ShowModalNotification = true;
                            break;
                    }
                    return; // if security is disabled, don't check anything else
                }

                // Database status matters only when signatures are stored in the database. The
                // Error case explicitly hides the banner, and other statuses leave it hidden from
                // the earlier reset.
                if (_securityModel.StorageMethod == SecurityStorageElement.MethodOption.Database)
                {
                    switch (SystemDatabaseStatus)
                    {
                        case SystemDatabaseStatus.NotCreated:
                            this.ModalNotificationType = NotificationPanelType.Info;
                            this.ModalNotificationText = string.Format(Resources.SystemDbDoesNotExist2, CommonResources.TagRunSystemDbWizard, Resources.SystemDatabaseWizard);
                            this.ShowModalNotification = true;
                            break;
                        case SystemDatabaseStatus.NoConnection:
                            this.ModalNotificationType = NotificationPanelType.Warning;
                            this.ModalNotificationText = string.Format(CommonResources.SystemDbConnectionError, ConnectionErrorMessage);
                            this.ShowModalNotification = true;
                            break;
                        case SystemDatabaseStatus.Error:
                            this.ShowModalNotification = false;
                            break;
                    }
                }
            }

            // Raising change notifications for all three banner properties lets the bound view
            // pick up the values set by the branches above.
            this.NotifyOfPropertyChange(() => ModalNotificationType);
            this.NotifyOfPropertyChange(() => ModalNotificationText);
            this.NotifyOfPropertyChange(() => ShowModalNotification);
        }

        /// <summary>
        /// The ids match the resource tags embedded in the banner texts: TagGotoServicesPage in the
        /// Stopped message and TagRunSystemDbWizard in the NotCreated message. Any other id is
        /// ignored.
        /// </summary>
        public override void OnHyperlinkClick(string hyperlinkId)
        {
            if (hyperlinkId == CommonResources.TagGotoServicesPage)
            {
                GotoServicesPage();
                return;
            }
            if (hyperlinkId == CommonResources.TagRunSystemDbWizard)
            {
                LaunchDatabaseWizard();
                return;
            }
        }
    }
}
