/*
 * Edits the SSH login of an SFTP account in one of two modes: password login when
 * UseAuthentication is true, private key login when it is false. Both modes read and write the
 * same stored password value, so Password and PrivateKeyPassword each expose it only in their own
 * mode and return empty otherwise. OnActivate picks the mode from whether a key file is already
 * set, and Browse fills in the key file from a file dialog.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Windows.Forms;
using Seagull.Librarian;
using Seagull.IntegrationUI.CloudStorage.Properties;
using Seagull.Services.StorageSite.Accounts;
using Seagull.Wpf.Mvvm;

namespace Seagull.IntegrationUI.CloudStorage.ViewModels
{
    public class SftpOptionViewModel : ScreenWithValidation<SftpOptionViewModel>
    {
        private SFtpStorageAccount _sftpAccount;
        /// <summary>
        /// True selects password login; OnActivate resets it from the stored key file.
        /// </summary>
        private bool _useAuthentication = true;

        public SftpOptionViewModel(SFtpStorageAccount account)
        {
            _sftpAccount = account;
        }

        public String PrivateKeyFile
        {
            get { return _sftpAccount.PrivateKeyFile; }
            set
            {
                _sftpAccount.PrivateKeyFile = value;
                NotifyOfPropertyChange(() => PrivateKeyFile);
            }
        }

        public String UserName
        {
            get { return _sftpAccount.UserName; }
            set
            {
                _sftpAccount.UserName = value.Trim();
                NotifyOfPropertyChange(() => UserName);
            }
        }

        public String Password
        { 
            // Returns empty in key mode so the password box does not show the key passphrase held
            // in the same field. The setter likewise ignores input outside password mode.
            get { return UseAuthentication ? _sftpAccount.Password.Value : String.Empty; }
            set
            {       
                if (UseAuthentication)                    
                {
                    _sftpAccount.Password.Value = value.Trim();
                    NotifyOfPropertyChange(() => Password);
                }
            }
        }

        public String PrivateKeyPassword
        {
            // Holds the same stored value as Password but exposes it only in key mode.
            get { return !UseAuthentication ? _sftpAccount.Password.Value : String.Empty; }
            set
            {
                if (!UseAuthentication)
                {
                    _sftpAccount.Password.Value = value.Trim();
                    NotifyOfPropertyChange(() => Password);
                }
            }
        }

        public bool UseAuthentication
        {
            get { return _useAuthentication; }
            set
            {
                _useAuthentication = value;
                NotifyOfPropertyChange(() => UseAuthentication);
                // Changing the mode changes what the dependent getters return, so their bindings
                // are told to read them again.
                NotifyOfPropertyChange(() => Password);
                NotifyOfPropertyChange(() => PrivateKeyFile);
            }
        }

        public SFtpStorageAccount Account
        {
            get
            {
                return _sftpAccount;
            }
        }


        public void Browse()
        {
            var dlg = new Seagull.Librarian.FileDialog();
            dlg.ShowVault = true;
            // The key path changes only when the dialog returns OK; cancelling keeps the old path.
            if (dlg.Open() == DialogResult.OK)
            {
                this.PrivateKeyFile = dlg.FileName;
            }
        }

        protected override void OnActivate()
        {
            // An account with no key file, or one made only of whitespace, opens in password mode,
            // and an account with a key file opens in key mode.
            this.UseAuthentication = String.IsNullOrWhiteSpace(_sftpAccount.PrivateKeyFile);

            base.OnActivate();
        }
        #region Validations

        private ValidationResult ValidateUserName()
        {
            String userName = this.UserName;
            if (String.IsNullOrWhiteSpace(userName))
            {
                return new ValidationResult(Resources.ValidationError_EmptyUserName);
            }
            return ValidationResult.Success;
        }
        #region Validation Functions

        private ValidationResult ValidatePrivateKeyFile()
        {
            // Password mode needs no key file, so an empty path is not an error there.
            if (this.UseAuthentication)
            {
                return ValidationResult.Success;
            }

            String privateKeyFile = this.PrivateKeyFile;
            if (String.IsNullOrWhiteSpace(privateKeyFile))
            {
                return new ValidationResult(Resources.ValidationError_PrivateKey_NotValid);
            }
            return ValidationResult.Success;
        }

        #endregion Validation Functions

        #endregion Validations
    }
}
