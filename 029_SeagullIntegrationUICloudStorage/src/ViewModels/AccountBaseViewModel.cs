using Caliburn.Micro;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using Seagull.Wpf.Mvvm;
using Seagull.Wpf.Mvvm.Services;
using System.Linq.Expressions;
using Seagull.Services.StorageSite.Accounts;
using Seagull.Services.StorageSite.Client;
using Seagull.IntegrationUI.CloudStorage.Messages;
using Seagull.IntegrationUI.CloudStorage.Properties;
using Seagull.Framework.Logging;
using System.Runtime.CompilerServices;

namespace Seagull.IntegrationUI.CloudStorage.ViewModels
{
    public abstract class AccountBaseViewModel<TViewModel> : ScreenWithValidation<TViewModel>, IAccountViewModel
        where TViewModel : AccountBaseViewModel<TViewModel>
    {
        #region Members
        private StorageAccount _account;
        protected StorageAccountManagerViewModel _mgr;
        /// <summary>
        /// Vault key the account was loaded or last saved under. It is set by the constructor that takes an
        /// existing account and after each save, so for new accounts it stays empty until the first save.
        /// </summary>
        private String _oldAccountName = String.Empty;
        private IEventAggregator _eventAggregator = IoC.Get<IEventAggregator>();
        /// <summary>
        /// Matches any character other than an ASCII letter, digit or whitespace, so "My FTP"
        /// passes name validation and "My-FTP" fails it.
        /// </summary>
        private Regex specialCharsReg = new Regex("[^a-zA-Z0-9\\s]");
        #endregion Members

        /// <summary>
        /// Leaves the account unset, so a subclass must assign Account before any name or URL
        /// property is read.
        /// </summary>
        public AccountBaseViewModel(StorageAccountManagerViewModel mgr)
        { 
            _mgr = mgr;
        }

        public AccountBaseViewModel(StorageAccount account, StorageAccountManagerViewModel mgr)
        {
            _oldAccountName = account.UrlAccountName;
            _account = account;
            _mgr = mgr;
        }

        #region Properties

        protected StorageAccount Account
        {
            get { return _account; }
            set { _account = value; }
        }

        protected void DataChanged()
        {
            _eventAggregator.Publish(new HasChangedMessage());
        }

        public virtual String AccountName
        {
            get
            {
                return _account.AccountName;
            }
            set
            {
                _account.AccountName = value;
                _account.UrlAccountName = value.Replace(" ", "");
                DataChanged();
                NotifyOfPropertyChange(() => AccountName);
                // BaseUrl is computed from the URL name, so it has to be announced again whenever
                // the name changes.
                NotifyOfPropertyChange(() => BaseUrl);
            }
        }

        public virtual String UrlAccountName
        {
            get
            {
                return _account.UrlAccountName;
            }
        }

        public virtual String BaseUrl
        {
            get
            {
                return String.Format("cloud://{0}/", _account.UrlAccountName);
            }

        }

        public abstract Uri Image
        {
            get;
        }

        public abstract String AccountType
        {
            get;
        }

        private bool IsValid
        {
            get
            {
                return !HasErrors;
            }
        }
        #endregion Properties
        #region Overrides

        protected virtual bool CanDeleteAccount()
        {
            return true;
        }

        protected virtual bool CanSaveAccount()
        {
            return IsValid;
        }

        protected virtual void OnAccountDeleted()
        {

        }

        protected virtual void OnAccountSaved()
        {

        }

        #endregion Overrides



        #region Actions

        public virtual void DeleteAccount()
        {
            try
            {
                if (CanDeleteAccount())
                {
                    CloudAccountVault vault = new CloudAccountVault();
                    // Removes by the last saved key when one is known, so an account renamed but
                    // not yet saved is still removed under the key it is stored under. An unsaved
                    // new account falls back to its current URL name.
                    vault.RemoveAccount(String.IsNullOrWhiteSpace(_oldAccountName) ? _account.UrlAccountName : _oldAccountName);
                    OnAccountDeleted();
                }
            }
            catch (Exception ex)
            {
                // The account was not removed from the vault; the user is told why.
                var notificationService = IoC.Get<INotification>();
                if (notificationService != null)
                {
                    notificationService.Notify(ex.Message);
                }
            }

        }
        public virtual void SaveAccount()
        {
            try
            {
                // IsValid is checked as well, so an override of CanSaveAccount cannot let a record
                // with errors through.
                if (CanSaveAccount() && IsValid)
                {
                    CloudAccountVault vault = new CloudAccountVault();

                    // Only a saved account whose URL name has changed has a stale entry. Removing
                    // that entry first keeps a rename from leaving two entries in the vault.
                    if (!(String.IsNullOrWhiteSpace(_oldAccountName) || _oldAccountName.Equals(this.UrlAccountName)))
                    {
                        try
                        {
                            // A failed removal is ignored so that the account is still added under
                            // its new key.
                            vault.RemoveAccount(_oldAccountName);
                        }
                        catch
                        {

                        }
                    }

                    vault.AddAccount(this._account);
                    // Records the new key so a later rename or delete targets the entry just
                    // written.
                    _oldAccountName = this._account.UrlAccountName;
                    OnAccountSaved();
                }
            }
            catch (Exception ex)
            {
                // The account was not stored; the user is told why.
                var notificationService = IoC.Get<INotification>();
                if (notificationService != null)
                {
                    notificationService.Notify(ex.Message);
                }
            }

        }

        #endregion Actions

        #region Validations

        /// <summary>
        /// The checks run in order and the first failure wins: an empty or whitespace name, more
        /// than 512 characters, a disallowed character, then the manager's test that no other
        /// account has the same URL name.
        /// </summary>
        protected virtual ValidationResult ValidateAccountName()
        {
            String accountName = this.AccountName;
            if (String.IsNullOrWhiteSpace(accountName))
            {
                return new ValidationResult(Resources.ValidationError_AccountName_Empty);
            }
            if (accountName.Length > 512)
            {
                return new ValidationResult(Resources.ValidationError_AccountName_TooLong);
            }
            if (specialCharsReg.IsMatch(accountName))
            {
                return new ValidationResult(Resources.ValidationError_AccountName_InvalidCharacters);
            }
            return _mgr.ValidateAccountName(this);
        }
        #endregion Validations
    }
}
