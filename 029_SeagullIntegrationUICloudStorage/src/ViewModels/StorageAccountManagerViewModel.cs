/*
 * Keeps the list of storage account editors shown to the user, with one of them active at a time.
 * Stored accounts become editor view models chosen by their concrete type, and new accounts get a
 * unique default name before they are added and activated. Deleting removes the vault entry and
 * moves the selection to a neighbour, and SaveAccounts asks each editor to write itself.
 * BorderThickness, ShowListView and ShowAddButton are computed from the item count, so the methods
 * that change Items raise their change notifications again. It also supplies the duplicate URL
 * name check that editors call during validation.
 */
using Caliburn.Micro;
using System;
using Seagull.Services.StorageSite.Accounts;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using Ninject;
using Seagull.IntegrationUI.CloudStorage.Messages;
using Seagull.IntegrationUI.CloudStorage.Properties;
using Seagull.IntegrationUI.CloudStorage.ViewModels.Controls;
using Seagull.Framework.Logging;
using System.Collections.ObjectModel;
using System.Windows;
using System.Runtime.CompilerServices;

namespace Seagull.IntegrationUI.CloudStorage.ViewModels
{
    public class StorageAccountManagerViewModel : Conductor<IScreen>.Collection.OneActive
    {
        #region Members
        private IWindowManager _windowMgr;
        private AddLocationComboBoxViewModel _addLocationDropdown;
        private AddLocationComboBoxViewModel _addLocationDropdownTopLevel;
        private String _selectedAccountName = String.Empty;

        #endregion Members
       
        [Inject]
        public StorageAccountManagerViewModel(IWindowManager windowMgr)
        {
            _windowMgr = windowMgr;
            _addLocationDropdown = new AddLocationComboBoxViewModel(this);
            _addLocationDropdownTopLevel = new AddLocationComboBoxViewModel(this);
        }

        #region Properties

        public AddLocationComboBoxViewModel AddLocationDropDown
        {
            get
            {
                return _addLocationDropdown;
            }
        }

        public AddLocationComboBoxViewModel AddLocationDropDownTopLevel
        {
            get
            {
                return _addLocationDropdownTopLevel;
            }
        }

        #endregion Properties

        #region Actions
        /// <summary>
        /// Wraps each stored account in its editor without activating any of them. An unsupported
        /// account type throws from GetAccountViewForAccount and stops the loop, and the accounts
        /// handled before it stay added.
        /// </summary>
        public void AddAccounts(List<StorageAccount> accountList)
        {
            foreach (StorageAccount account in accountList)
            {
                Items.Add(GetAccountViewForAccount(account));
            }
            NotifyOfPropertyChange(() => BorderThickness);
            NotifyOfPropertyChange(() => ShowAddButton);
            NotifyOfPropertyChange(() => ShowListView);
        }

        public void ClearAccounts()
        {
            Items.Clear();
            NotifyOfPropertyChange(() => BorderThickness);
            NotifyOfPropertyChange(() => ShowAddButton);
            NotifyOfPropertyChange(() => ShowListView);
        }

        #endregion Actions

        #region Overrides

        /// <summary>
        /// Adds a right border of 2 only while the list has items; with no items there is no
        /// border.
        /// </summary>
        public Thickness BorderThickness
        {
            get
            {
                if (Items.Count > 0)
                {
                    return new Thickness(0, 0, 2, 0);
                }
                else
                {
                    return new Thickness(0);
                }
            }
        }
        public bool ShowListView
        {
            get
            {
                return Items.Count > 0;
            }
        }
        public bool ShowAddButton
        {
            get
            {
                // The exact opposite of ShowListView: with no accounts, the add button shows in
                // place of the list.
                return Items.Count <= 0;
            }
        }

        /// <summary>
        /// Raises the count-based properties again so bindings catch up with items added before
        /// activation.
        /// </summary>
        protected override void OnActivate()
        {
            NotifyOfPropertyChange(() => this.BorderThickness);
            NotifyOfPropertyChange(() => this.ShowAddButton);
            NotifyOfPropertyChange(() => this.ShowListView);
            base.OnActivate();
        }

        public void AddAccount()
        {
            var popupVm = new AddAccountPopupViewModel(this);
            // With StaysOpen false, the WPF popup closes when the user clicks outside it.
            _windowMgr.ShowPopup(popupVm, null, new Dictionary<string, object>()
                                                    {
                                                        {"IsOpen", false},
                                                        {"StaysOpen", false}
                                                    });
        }

        /// <summary>
        /// Maps a stored account to its editor. FTP and SFTP share HostedAccountViewModel, and any
        /// type not listed throws NotImplementedException.
        /// </summary>
        private IAccountViewModel GetAccountViewForAccount(StorageAccount account)
        {
            if (account is FtpStorageAccount)
            {
                var ftpAccount = account as FtpStorageAccount;
                if (ftpAccount != null) return new HostedAccountViewModel(ftpAccount, this);
            }

            if (account is SFtpStorageAccount)
            {
                var sFtpAccount = account as SFtpStorageAccount;
                if (sFtpAccount != null) return new HostedAccountViewModel(sFtpAccount, this);
            }

            if (account is CloudStorageAccount)
            {
                var csAccount = account as CloudStorageAccount;
                if (csAccount != null) return new CloudAccountViewModel(csAccount, this);
            }

            if (account is WebDavStorageAccount)
            {
                var wdsAccount = account as WebDavStorageAccount;
                if (wdsAccount != null) return new WebDavOptionViewModel(wdsAccount, this);
            }

            if (account is AmazonS3StorageAccount)
            {
                var amazonS3Account = account as AmazonS3StorageAccount;
                if (amazonS3Account != null) return new AmazonS3OptionsViewModel(amazonS3Account, this);
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds a fresh account of the template's type instead of reusing the template; only the
        /// FTP secured flag and the cloud provider type are copied from it. Each branch names the
        /// account with the first free default name. The editor is then activated, which in
        /// Caliburn.Micro's one-active conductor also adds it to Items, and a HasChangedMessage
        /// marks the change.
        /// </summary>
        internal IAccountViewModel AddNewStorageAccount(StorageAccount accountTemplate)
        {
            IAccountViewModel accountVm = null;
            if (accountTemplate is FtpStorageAccount)
            {
                var account = CreateNewHostedStorageAccount<FtpStorageAccount>(Resources.CloudAccountName_FTP);
                account.UseSecuredFTP = ((FtpStorageAccount)accountTemplate).UseSecuredFTP;
                accountVm = new HostedAccountViewModel(account, this);
            }

            if (accountTemplate is SFtpStorageAccount)
            {
                accountVm = new HostedAccountViewModel(this.CreateNewHostedStorageAccount<SFtpStorageAccount>(Resources.CloudAccountName_SFTP), this);
            }

            if (accountTemplate is CloudStorageAccount)
            {
                var srcAccount = accountTemplate as CloudStorageAccount;
                // Cloud accounts take their default name from the provider, using the Dropbox or
                // OneDrive text from resources and "Unknown" for any other type.
                accountVm = new CloudAccountViewModel(GetNewAccountName(GetCloudAccountTemplateName(srcAccount.Type)), srcAccount.Type, this);
            }

            if (accountTemplate is WebDavStorageAccount)
            {
                accountVm = new WebDavOptionViewModel(this.CreateNewHostedStorageAccount<WebDavStorageAccount>(Resources.CloudAccountName_WebDav), this);
            }

            if (accountTemplate is AmazonS3StorageAccount)
            {
                accountVm = new AmazonS3OptionsViewModel(GetNewAccountName(Resources.CloudAccountName_AmazonS3), this);
            }

            // No branch matched, so the template's type is not supported.
            if (accountVm == null)
            {
                throw new NotImplementedException();
            }

            this.ActivateItem(accountVm);
            IoC.Get<IEventAggregator>().Publish(new HasChangedMessage());

            NotifyOfPropertyChange(() => this.BorderThickness);
            NotifyOfPropertyChange(() => this.ShowAddButton);
            NotifyOfPropertyChange(() => this.ShowListView);

            return accountVm;
        }

        public void DeleteItem(Object element)
        {
            // Ignores null and anything that is not an account editor, so such a parameter does
            // nothing.
            if (element != null && element is IAccountViewModel)
            {
                var account = element as IAccountViewModel;

                this.RemoveItem(account);
            }
        }
        public void DeleteSelectedItem()
        {
            this.RemoveItem(this.ActiveItem as IAccountViewModel);
        }

        /// <summary>
        /// Moves the selection away before the active item is removed. At index 0 the next item
        /// becomes active, otherwise the previous one, so removing B from [A, B, C] activates A.
        /// Removing the last remaining item leaves nothing active. The vault entry is then removed
        /// before the editor leaves Items.
        /// </summary>
        private void RemoveItem(IAccountViewModel item)
        {
            if (ActiveItem == item)
            {
                if (Items.Count > 1)
                {
                    var idx = Items.IndexOf(item);

                    if (idx == 0)
                    {
                        ActivateItem(Items[idx + 1]);
                    }
                    else
                    {
                        ActivateItem(Items[idx - 1]);
                    }
                }
                else
                {
                    ActiveItem = null;
                }
            }

            item.DeleteAccount();

            Items.Remove(item);

            IoC.Get<IEventAggregator>().Publish(new HasChangedMessage());

            NotifyOfPropertyChange(() => this.BorderThickness);
            NotifyOfPropertyChange(() => this.ShowAddButton);
            NotifyOfPropertyChange(() => this.ShowListView);
        }

        /// <summary>
        /// Tries the template itself, then the template followed by 2, 3 and so on, until no item
        /// has that display name. With "FTP" and "FTP 2" present it returns "FTP 3". The comparison
        /// is exact and case-sensitive, and allowSpaces false strips spaces from each candidate.
        /// The loop ends because Items is finite.
        /// </summary>
        private String GetNewAccountName(String accountNameTemplate, bool allowSpaces = true)
        {
            String newName = String.Empty;
            for (int idx = 1; ; idx++)
            {
                if (idx == 1)
                {
                    newName = accountNameTemplate;
                }
                else
                {
                    newName = String.Format(accountNameTemplate + " {0}", idx);
                }
                if (!allowSpaces)
                {
                    newName = newName.Replace(" ", "");
                }
                bool inUse = false;

                foreach (IAccountViewModel account in Items)
                {
                    if (newName == account.AccountName)
                    {
                        inUse = true;
                    }
                }
                if (!inUse)
                {
                    return newName;
                }
            }
        }

        private String GetCloudAccountTemplateName(CloudStorageAccountType type)
        {
            switch (type)
            {
                case CloudStorageAccountType.Dropbox:
                    return Resources.CloudAccountName_Dropbox;
                case CloudStorageAccountType.OneDrive:
                    return Resources.CloudAccountName_OneDrive;
                default:
                    return "Unknown";
            }
        }

        internal T CreateNewHostedStorageAccount<T>(String nameTemplate) where T : HostedStorageAccount, new()
        {
            var newName = GetNewAccountName(nameTemplate);

            // The URL name is derived the same way as in the editor's AccountName setter, by
            // removing spaces.
            var account = new T()
            {
                AccountName = newName,
                UrlAccountName = newName.Replace(" ", ""),
                UserName = Resources.CloudAccount_DefaultUserName,
                Host = Resources.CloudAccount_DefaultHostName
            };

            return account;
        }

        /// <summary>
        /// Each editor catches and reports its own save failure, so one failure does not stop the
        /// others. Returns the active editor's display name, or empty when nothing is active, and
        /// SelectAccount can later take that name to restore the selection.
        /// </summary>
        public String SaveAccounts()
        {
            String selectedAccountName = String.Empty;

            foreach (IAccountViewModel account in Items)
            {
                account.SaveAccount();
            }

            if (ActiveItem != null)
            {
                selectedAccountName = (ActiveItem as IAccountViewModel).AccountName;
            }

            return selectedAccountName;
        }
        #endregion Overrides
        internal void SelectAccount(string selectedAccountName)
        {
            if (!String.IsNullOrWhiteSpace(selectedAccountName))
            {
                foreach (IAccountViewModel account in Items)
                {
                    // Display names are compared with case-sensitive, culture-aware rules, and the
                    // first match is activated.
                    if (account.AccountName.Equals(selectedAccountName, StringComparison.CurrentCulture))
                    {
                        ActivateItem(account);

                        return;
                    }
                }
            }

            // When no name is given or none matches, the first account is activated; with an empty
            // list nothing is.
            if (Items.Count > 0)
            {
                ActivateItem(Items[0]);
            }
        }

        internal ValidationResult ValidateAccountName(IAccountViewModel account)
        {
            foreach (IAccountViewModel existingAccount in Items)
            {
                // Skips the editor being checked, by reference, so an account is not counted as a
                // duplicate of itself.
                if (!Object.ReferenceEquals(account, existingAccount))
                {
                    // Compares URL names, so "My FTP" clashes with an existing "MyFTP". Only the
                    // candidate is trimmed, and case matters.
                    if (existingAccount.UrlAccountName.Equals(account.UrlAccountName.Trim()))
                    {
                        return new ValidationResult(Resources.ValidationError_AccountName_AlreadyExists);
                    }
                }
            }

            return ValidationResult.Success;
        }

        private static Log _log = new Log();
    }
}
