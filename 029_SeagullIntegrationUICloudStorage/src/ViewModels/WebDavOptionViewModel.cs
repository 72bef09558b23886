/*
 * Edits a WebDAV account: host, port, timeout, login, use of HTTPS, and the CRL and OCSP
 * certificate checks. Every setter writes straight into the WebDavStorageAccount it shares with
 * the base class, raises its own change notification and publishes a HasChangedMessage. Saving,
 * deleting and the account name rules come from AccountBaseViewModel. This class adds the checks
 * on host name, port, timeout and user name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Seagull.Framework.Logging;
using Seagull.Services.StorageSite.Accounts;
using Seagull.IntegrationUI.CloudStorage.Properties;
using Seagull.Wpf.Mvvm;

namespace Seagull.IntegrationUI.CloudStorage.ViewModels
{
    public class WebDavOptionViewModel : AccountBaseViewModel<WebDavOptionViewModel>
    {

        #region Members

        private WebDavStorageAccount _accountData;
        /// <summary>
        /// Allows only ASCII letters, digits, dots and hyphens in a host name; any other character,
        /// such as a space or an underscore, makes the name invalid.
        /// </summary>
        private Regex specialCharsReg = new Regex("[^a-zA-Z0-9\\.-]");

        #endregion Members

        public WebDavOptionViewModel(String accountName, StorageAccountManagerViewModel mgr)
            : base(mgr)
        {
            // A new account starts from a fresh object that carries only the given name. The base
            // constructor used here leaves the saved key empty, so the first save removes nothing
            // from the vault.
            _accountData = new WebDavStorageAccount()
            {
                AccountName = accountName
            };
            // Must be set because the base class reads the name and URL properties through
            // Account.
            Account = _accountData;
        }

        public WebDavOptionViewModel(WebDavStorageAccount account, StorageAccountManagerViewModel mgr)
            : base(account, mgr)
        {
            // Kept alongside the base class's reference so the WebDAV fields can be reached
            // without casts; both refer to the same object.
            _accountData = account;
        }


        #region Overrides
        public override Uri Image
        {
            get
            {
                return new Uri("pack://application:,,,/Seagull.Framework;component/Images/Repository/WebDav_32x32.png");
            }
        }

        public override string AccountType
        {
            get
            {
                return Resources.CloudAccountType_WebDav;
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
        }

        protected override bool CanSaveAccount()
        {
            return !HasErrors;
        }


        protected override ValidationResult ValidateAccountName()
        {
            return base.ValidateAccountName();
        }

        #endregion Overrides
        #region Properties

        public bool UseHttps
        {
            get
            {
                return _accountData.UseSecureConnection;
            }
            set
            {
                _accountData.UseSecureConnection = value;
                // Switching the connection type resets the port to the standard one, 443 for HTTPS
                // and 80 for HTTP, and overwrites a custom port. The Port setter also publishes
                // its own change message.
                this.Port = value ? 443 : 80;

                NotifyOfPropertyChange(() => this.UseHttps);

                DataChanged();
            }
        }

        public bool CheckCRL
        {
            get
            {
                return _accountData.CheckCRL;
            }
            set
            {
                _accountData.CheckCRL = value;

                NotifyOfPropertyChange(() => this.CheckCRL);

                DataChanged();
            }
        }


        public bool CheckOCSP
        {
            get
            {
                return _accountData.CheckOCSP;
            }
            set
            {
                _accountData.CheckOCSP = value;

                NotifyOfPropertyChange(() => this.CheckOCSP);

                DataChanged();
            }
        }

        public String UserName
        {
            get { return _accountData.UserName; }
            set
            {
                // The value is trimmed before it is stored, so it must not be null.
                _accountData.UserName = value.Trim();
                NotifyOfPropertyChange(() => this.UserName);

                DataChanged();
            }
        }

        public String Password
        { 
            get { return _accountData.Password.Value; }
            set
            {
                _accountData.Password.Value = value.Trim();
                NotifyOfPropertyChange(() => this.Password);

                DataChanged();
            }
        }

        public String HostName
        {
            get { return _accountData.Host; }
            set
            {
                _accountData.Host = value.Trim();
                NotifyOfPropertyChange(() => this.HostName);

                DataChanged();
            }
        }

        public int Port
        {
            get { return _accountData.Port; }
            set
            {
                _accountData.Port = value;
                NotifyOfPropertyChange(() => this.Port);

                DataChanged();
            }
        }

        public int Timeout
        {
            get { return _accountData.Timeout; }
            set
            {
                _accountData.Timeout = value;
                NotifyOfPropertyChange(() => this.Timeout);

                DataChanged();
            }
        }

        #endregion Properties

        #region Validation Functions

        private ValidationResult ValidateHostName()
        {
            String hostName = this.HostName;
            if (String.IsNullOrWhiteSpace(hostName))
            {
                return new ValidationResult(Resources.ValidationError_EmptyHostName);
            }
            // Rejects a name that starts with a hyphen or a dot or holds a character outside the
            // allowed set: "-dav" and "my dav" fail, while "dav-1" passes.
            if (hostName.StartsWith("-") || hostName.StartsWith(".") || specialCharsReg.IsMatch(hostName))
            {
                return new ValidationResult(Resources.ValidationError_HostNameNotValid);
            }

            return ValidationResult.Success;
        }

        private ValidationResult ValidatePort()
        {
            int port = this.Port;
            // Only negative ports are rejected; zero passes.
            if (port < 0)
            {
                return new ValidationResult(Resources.ValidationError_Port_LessThanOne);
            }

            return ValidationResult.Success;
        }

        private ValidationResult ValidateTimeout()
        {
            int timeout = this.Timeout;
            // Only negative timeouts are rejected; zero passes.
            if (timeout < 0)
            {
                return new ValidationResult(Resources.ValidationError_Timeout_LessThanZero);
            }

            return ValidationResult.Success;
        }

        private ValidationResult ValidateUserName()
        {
            String userName = this.UserName;
            if (String.IsNullOrWhiteSpace(userName))
            {
                return new ValidationResult(Resources.ValidationError_EmptyUserName);
            }
            return ValidationResult.Success;
        }

        private static Log _log = new Log();

        #endregion Validation Functions
    }
}
