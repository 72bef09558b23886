/*
 * Edits a hosted FTP, FTPS or SFTP account and lets the user switch between those kinds. FTP and
 * FTPS share one FtpStorageAccount and one FtpOptionViewModel, told apart only by UseSecuredFTP,
 * while SFTP uses its own SFtpStorageAccount and SftpOptionViewModel. The kind setters create a
 * missing option view model through the manager and then swap the account through HostedAccount,
 * which moves activation from the old option screen to the new one and raises the change
 * notifications. Host name, port and timeout pass straight through to the current account, and
 * saving depends on the active option screen having no errors.
 */
namespace Seagull.IntegrationUI.CloudStorage.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Text.RegularExpressions;

    using Caliburn.Micro;

    using Seagull.Services.StorageSite.Accounts;
    using Properties = IntegrationUI.CloudStorage.Properties;

    /// <summary>
    /// A View model that displays and modifies details of a hosted account (FTP/SFTP)
    /// </summary>
    public class HostedAccountViewModel : AccountBaseViewModel<HostedAccountViewModel>
    {
        /// <summary>
        /// Each constructor sets only one of these two fields; the other stays null until a kind
        /// setter creates it, and both are then kept, so switching away and back reuses the earlier
        /// account and its edits.
        /// </summary>
        private FtpOptionViewModel _ftpOptionViewModel;
        private SftpOptionViewModel _sftpOptionViewModel;

        /// <summary>
        /// Matches any character other than a letter, digit, dot or hyphen, so one such character
        /// makes the host invalid, e.g. "my_host" fails on the underscore.
        /// </summary>
        private readonly Regex specialCharsReg = new Regex("[^a-zA-Z0-9\\.-]"); //Regular expression for hostName validation

        /// <summary>
        /// Initializes a new instance of the <see cref="HostedAccountViewModel"/> class.
        /// </summary>
        public HostedAccountViewModel(string accountName, StorageAccountManagerViewModel mgr)
            : base(mgr)
        {
            // The manager builds a new, unsaved FtpStorageAccount under the given name; whether it
            // reads as FTP or FTPS depends on the UseSecuredFTP value it comes with.
            var account = mgr.CreateNewHostedStorageAccount<FtpStorageAccount>(accountName);

            this._ftpOptionViewModel = new FtpOptionViewModel(account);
            this._ftpOptionViewModel.PropertyChanged += OptionViewModelChange;
            // Account is set after the option view model exists because AccountOptionView and the
            // kind flags are all derived from Account.
            this.Account = account;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HostedAccountViewModel"/> class.
        /// </summary>
        public HostedAccountViewModel(FtpStorageAccount ftpAccount, StorageAccountManagerViewModel mgr)
            : base(ftpAccount, mgr)
        {
            this._ftpOptionViewModel = new FtpOptionViewModel(ftpAccount);
            this._ftpOptionViewModel.PropertyChanged += OptionViewModelChange;

            // The setters ignore false, so only the true assignment of these two acts: it
            // reapplies UseSecuredFTP, calls DataChanged and passes the option view model's
            // account to HostedAccount.
            this.IsFtpAccount = !ftpAccount.UseSecuredFTP;
            this.IsFtpSslAccount = ftpAccount.UseSecuredFTP;
            this.IsSftpAccount = false;
        }

        /// <summary>
        /// Any property change on the active option screen, such as a password edit, marks this
        /// account as changed.
        /// </summary>
        private void OptionViewModelChange(object sender, PropertyChangedEventArgs e)
        {
            this.DataChanged();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HostedAccountViewModel"/> class.
        /// </summary>
        public HostedAccountViewModel(SFtpStorageAccount sftpAccount, StorageAccountManagerViewModel mgr)
            : base(sftpAccount, mgr)
        {
            this._sftpOptionViewModel = new SftpOptionViewModel(sftpAccount);
            this._sftpOptionViewModel.PropertyChanged += OptionViewModelChange;

            this.IsFtpAccount = false;
            // Only this true assignment acts, since false is ignored; it hands the SFTP option
            // view model's account to HostedAccount and calls DataChanged.
            this.IsSftpAccount = true;
        }

        #region All properties

        /// <summary>
        /// Gets the type of the account.
        /// </summary>
        public override string AccountType
        {
            // Any account that is neither plain FTP nor FTPS is reported as SFTP.
            get
            {
                if (this.IsFtpAccount)
                {
                    return Properties.Resources.CloudAccountType_FTP;
                }

                if (this.IsFtpSslAccount)
                {
                    return Properties.Resources.CloudAccountType_FTPS;
                }

                return Properties.Resources.CloudAccountType_SFTP;
            }
        }

        /// <summary>
        /// Gets the base URL.
        /// </summary>
        public override string BaseUrl
        {
            get
            {
                if (this.IsFtpAccount)
                {
                    return String.Format("ftp://{0}/", this.HostName);
                }

                if (this.IsFtpSslAccount)
                {
                    return String.Format("ftp://{0}/", this.HostName);
                }

                return String.Format("sftp://{0}/", this.HostName);
            }
        }

        /// <summary>
        /// Gets the image.
        /// </summary>
        public override Uri Image
        {
            get
            {
                if (this.IsFtpAccount)
                {
                    return new Uri("pack://application:,,,/Seagull.Framework;component/Images/Repository/FTP_32x32.png");
                }
                else if (this.IsFtpSslAccount)
                {
                    return new Uri("pack://application:,,,/Seagull.Framework;component/Images/Repository/FTPSSL_32x32.png");
                }
                else if (this.IsSftpAccount)
                {
                    return new Uri("pack://application:,,,/Seagull.Framework;component/Images/Repository/FTPSecure_32x32.png");
                }

                // Returned when no kind flag is true, which happens when Account is not one of the
                // three hosted types.
                return new Uri("pack://application:,,,/Seagull.Framework;component/Images/Repository/FTP_32x32.png"); //Should never reach here but the compiler makes me do this
            }
        }

        /// <summary>
        /// The hosted account
        /// </summary>
        private HostedStorageAccount HostedAccount
        {
            get
            {
                // The as-cast yields null for a non-hosted account, and HostName, Port and Timeout
                // dereference this without a check, so they need a hosted account.
                return this.Account as HostedStorageAccount;
            }

            set
            {
                // Order matters: the old option screen is deactivated while Account still selects
                // it, then the same getter returns the new screen, which is activated. Switching
                // between FTP and FTPS keeps the same instance and skips this block.
                if (!ReferenceEquals(this.Account, value))
                {
                    this.AccountOptionView.Deactivate(false);
                    this.Account = value;

                    this.AccountOptionView.Activate();
                    NotifyOfPropertyChange(() => this.AccountOptionView);

                    NotifyOfPropertyChange(() => this.Port);
                    NotifyOfPropertyChange(() => this.AccountName);

                    NotifyOfPropertyChange(() => this.IsFtpAccount);
                    NotifyOfPropertyChange(() => this.IsFtpSslAccount);
                    NotifyOfPropertyChange(() => this.IsSftpAccount);

                    NotifyOfPropertyChange(() => this.Image);
                    NotifyOfPropertyChange(() => this.BaseUrl);

                    this.DataChanged();
                }

                // Raised even when the instance is unchanged, because an FTP and FTPS switch only
                // flips UseSecuredFTP, which changes the type text.
                NotifyOfPropertyChange(() => this.AccountType);
            }
        }

        /// <summary>
        /// Gets the hosted account option view.
        /// </summary>
        public Screen AccountOptionView
        {
            // FTP and FTPS share one screen; for anything else the SFTP screen is returned, which
            // is null if no SFTP option view model was ever created.
            get
            {
                if (this.IsFtpAccount || this.IsFtpSslAccount)
                {
                    return this._ftpOptionViewModel;
                }

                return this._sftpOptionViewModel;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this FTP account.
        /// </summary>
        public bool IsFtpAccount
        {
            get
            {
                // True only for an FtpStorageAccount whose UseSecuredFTP is false; FTPS and SFTP
                // both read false.
                return this.HostedAccount is FtpStorageAccount && !(this.HostedAccount as FtpStorageAccount).UseSecuredFTP;
            }

            set
            {
                // Works like a radio button: false is ignored, and setting true changes Account,
                // which is what makes the other kind flags read false.
                if (value)
                {
                    if (this._ftpOptionViewModel == null)
                    {
                        // The account is created on first use with the default FTP name from
                        // resources.
                        this._ftpOptionViewModel = new FtpOptionViewModel(_mgr.CreateNewHostedStorageAccount<FtpStorageAccount>(Properties.Resources.CloudAccountName_FTP));
                        this._ftpOptionViewModel.PropertyChanged += OptionViewModelChange;
                    }

                    // The flag is flipped on the shared account before it is assigned, so an FTPS
                    // account that is already current becomes plain FTP in place.
                    this._ftpOptionViewModel.Account.UseSecuredFTP = false;
                    this.DataChanged();
                    this.HostedAccount = this._ftpOptionViewModel.Account;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this FTP SSL account.
        /// </summary>
        public bool IsFtpSslAccount
        {
            get
            {
                return this.HostedAccount is FtpStorageAccount && (this.HostedAccount as FtpStorageAccount).UseSecuredFTP;
            }

            set
            {
                if (value)
                {
                    if (this._ftpOptionViewModel == null)
                    {
                        var account = _mgr.CreateNewHostedStorageAccount<FtpStorageAccount>(Properties.Resources.CloudAccountName_FTP);

                        this._ftpOptionViewModel = new FtpOptionViewModel(account);
                        this._ftpOptionViewModel.PropertyChanged += OptionViewModelChange;
                    }

                    // The flag is set on the same shared instance, so if FTP is current this
                    // converts it in place and HostedAccount finds no new reference.
                    this._ftpOptionViewModel.Account.UseSecuredFTP = true;
                    this.DataChanged();
                    this.HostedAccount = this._ftpOptionViewModel.Account;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this SFTP account.
        /// </summary>
        public bool IsSftpAccount
        {
            get
            {
                return this.HostedAccount is SFtpStorageAccount;
            }

            set
            {
                if (value)
                {
                    if (this._sftpOptionViewModel == null)
                    {
                        this._sftpOptionViewModel = new SftpOptionViewModel(_mgr.CreateNewHostedStorageAccount<SFtpStorageAccount>(Properties.Resources.CloudAccountName_SFTP));
                        this._sftpOptionViewModel.PropertyChanged += OptionViewModelChange;
                    }

                    // Unlike the FTP setters, the account swap here happens before DataChanged.
                    this.HostedAccount = this._sftpOptionViewModel.Account;
                    this.DataChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the host.
        /// </summary>
        public string HostName
        {
            get
            {
                return this.HostedAccount.Host;
            }

            set
            {
                // The value is trimmed before it is stored, e.g. " host1 " becomes "host1"; a null
                // value throws on Trim.
                this.HostedAccount.Host = value.Trim();
                NotifyOfPropertyChange(() => this.HostName);
                this.DataChanged();
            }
        }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        public int Port
        {
            get
            {
                return this.HostedAccount.Port;
            }

            set
            {
                // Stored without a range check; ValidatePort reports negative values.
                this.HostedAccount.Port = value;
                NotifyOfPropertyChange(() => this.Port);
                this.DataChanged();
            }
        }

        /// <summary>
        /// Gets or sets the time out length.
        /// </summary>        
        public int Timeout
        {
            get
            {
                return this.HostedAccount.Timeout;
            }
            set
            {
                this.HostedAccount.Timeout = value;
                NotifyOfPropertyChange(() => this.Timeout);
                this.DataChanged();
            }
        }

        #endregion

        #region The actions and properties you can perform on the Account

        /// <summary>
        /// Reactivates the current option screen and refreshes the kind flags so the view's
        /// selection matches the account before base activation runs.
        /// </summary>
        protected override void OnActivate()
        {
            this.AccountOptionView.Activate();
            NotifyOfPropertyChange(() => this.AccountOptionView);
            NotifyOfPropertyChange(() => this.IsFtpAccount);
            NotifyOfPropertyChange(() => this.IsFtpSslAccount);
            NotifyOfPropertyChange(() => this.IsSftpAccount);

            base.OnActivate();
        }

        /// <summary>
        /// Only the option screen for the current kind is consulted; host name, port and timeout
        /// validation do not affect this result.
        /// </summary>
        protected override bool CanSaveAccount()
        {
            if (this.IsFtpAccount || this.IsFtpSslAccount)
            {
                return !this._ftpOptionViewModel.HasErrors;
            }

            return !this._sftpOptionViewModel.HasErrors;
        }

        #endregion

        #region Validation

        /// <summary>
        /// Validates the name of the account.
        /// </summary>
        /// <returns>A <see cref="ValidationResult"/> identifying whether the current account name is valid or not</returns>
        protected override ValidationResult ValidateAccountName()
        {
            // Adds nothing to the base rule; hosted accounts use the same account-name validation.
            return base.ValidateAccountName();
        }

        /// <summary>
        /// Validate the name of the host
        /// </summary>
        /// <returns>A <see cref="ValidationResult"/> identifying whether the current account name is valid or not</returns>
        private ValidationResult ValidateHostName()
        {
            string name = HostName;

            // Null, empty and whitespace-only names are rejected; since the setter trims, a
            // whitespace-only name is stored as empty.
            if (string.IsNullOrWhiteSpace(name) || string.IsNullOrEmpty(name))
            {
                return new ValidationResult(Properties.Resources.ValidationError_EmptyHostName);
            }

            // Only a leading hyphen or dot is rejected: ".abc" and "-abc" fail, "a-b.c" passes,
            // and a space anywhere fails the pattern.
            if (name.StartsWith("-") || name.StartsWith(".") || this.specialCharsReg.IsMatch(name))
            {
                return new ValidationResult(Properties.Resources.ValidationError_HostNameNotValid);
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates the port.
        /// </summary>
        /// <returns>A <see cref="ValidationResult"/> identifying whether the current port is valid or not</returns>
        private ValidationResult ValidatePort()
        {
            int port = Port;

            // Only negative ports fail: -1 is rejected, while 0 is accepted.
            if (port < 0)
            {
                return new ValidationResult(Properties.Resources.ValidationError_Port_LessThanOne);
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates the timeout.
        /// </summary>
        /// <returns>A <see cref="ValidationResult"/> identifying whether the current Timeout length is valid or not</returns>
        private ValidationResult ValidateTimeout()
        {
            int timeout = Timeout;

            // Zero is accepted; only negative timeouts are rejected.
            if (timeout < 0)
            {
                return new ValidationResult(Properties.Resources.ValidationError_Timeout_LessThanZero);
            }

            return ValidationResult.Success;
        }

        #endregion
    }
}
