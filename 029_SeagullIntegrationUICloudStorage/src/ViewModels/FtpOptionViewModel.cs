/*
 * Binds an FTP account's credentials to the options view, writing straight into the account. The
 * account's AnonymousEnabled flag decides the mode, and UseAuthentication is its inverse. Password
 * and AnonymousPassword are two views of the same stored password: each is readable and writable
 * only in its own mode and is empty otherwise. Toggling the mode raises notifications for both
 * password properties, so the view swaps which one shows the stored value. User names and
 * passwords are trimmed on write, and a blank user name fails validation.
 */
using System.ComponentModel.DataAnnotations;

using Seagull.IntegrationUI.CloudStorage.Model;
using Seagull.Services.StorageSite.Accounts;
using Seagull.Wpf.Mvvm;

namespace Seagull.IntegrationUI.CloudStorage.ViewModels
{

    public class FtpOptionViewModel : ScreenWithValidation<FtpOptionViewModel>
    {
        private FtpStorageAccount _account;

        public FtpOptionViewModel(FtpStorageAccount ftpAccount)
        {
            _account = ftpAccount;
        }

        public string UserName
        {
            get
            {
                 return _account.UserName;
            }
            set
            {
                 // Trimmed, so " alice " is stored as "alice". A null value throws.
                 _account.UserName = value.Trim();
                 NotifyOfPropertyChange(() => UserName);
            }
        }

        public string Password
        {
            get
            {
                if (UseAuthentication)
                    return _account.Password.Value;

                return string.Empty;
            }
            set
            {
                // Writes are dropped while anonymous mode is on, so text typed into the hidden box
                // is not stored.
                if (UseAuthentication)
                {
                    _account.Password.Value = value.Trim();
                    NotifyOfPropertyChange(() => Password);
                }
            }
        }

        public string AnonymousPassword
        {
            get
            {
                if (!UseAuthentication)
                    return _account.Password.Value;
                
                return string.Empty;
            }
            set
            {
                // Writes the same stored password as Password, but only in anonymous mode.
                if (!UseAuthentication)
                {
                    _account.Password.Value = value.Trim();
                    NotifyOfPropertyChange(() => Password);
                }
            }
        }

        public bool UseAuthentication
        {
            get { return !_account.AnonymousEnabled; }
            set
            {
                _account.AnonymousEnabled = !value;

                NotifyOfPropertyChange(() => UseAuthentication);
                NotifyOfPropertyChange(() => Password);
                NotifyOfPropertyChange(() => AnonymousPassword);
            }
        }

        protected override void OnActivate()
        {
            // Writes the current flag back unchanged, just to raise the three notifications so the
            // view refreshes on activation.
            this.UseAuthentication = !_account.AnonymousEnabled;
            base.OnActivate();
        }

        public FtpStorageAccount Account
        {
            get { return _account; }
        }

        #region Validation Methods
        private ValidationResult ValidateUserName()
        {
            var username = UserName;

            // A user name of only whitespace counts as empty.
            if (string.IsNullOrWhiteSpace(username))
                return new ValidationResult(Properties.Resources.ValidationError_EmptyUserName);
            
            return ValidationResult.Success;
        }
        #endregion Validation Methods

    }

}
