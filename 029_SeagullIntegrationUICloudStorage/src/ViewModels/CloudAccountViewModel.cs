/*
 * Manages one cloud storage account in the account manager UI. It creates a Dropbox or OneDrive
 * authenticator from the account type and runs authentication either inline or on a
 * BackgroundWorker, depending on the authenticator's UseBackgroundWorker flag. On success it
 * copies the authenticator's access token and display name into the shared account data. The
 * private _authenticationStatus field drives the bound status text, status index and progress
 * visibility. The Can* guards follow from whether the worker is busy and whether an access token
 * is stored. RemoveAuthorization clears the token on the server vault and locally, RefreshAccount
 * clears it and re-authenticates, and OnActivate derives the starting status from the stored
 * token.
 */
using Seagull.IntegrationUI.CloudStorage.CloudAuthentication;
using System;
using System.ComponentModel;
using Seagull.Framework;
using Seagull.Framework.Logging;
using Seagull.Services.StorageSite.Accounts;
using Seagull.Services.StorageSite.Client;
using System.ServiceModel;
using Seagull.Wpf.Mvvm.Services;
using Caliburn.Micro;
using System.Windows.Input;
using System.Windows;
using System.Text.RegularExpressions;

namespace Seagull.IntegrationUI.CloudStorage.ViewModels
{
    /// <summary>
    /// View Model for cloud accounts.
    /// </summary>
    public class CloudAccountViewModel : AccountBaseViewModel<CloudAccountViewModel>
    {
        #region Private fields

        /// <summary>
        /// Log writer.
        /// </summary>
        private static Log _log = new Log();

        /// <summary>
        /// Cloud storage account information.
        /// </summary>
        private CloudStorageAccount _accountData;

        /// <summary>
        /// Allows to authenticate with a cloud account.
        /// </summary>
        private ICloudAuthenticator _authenticator;

        /// <summary>
        /// The background worker that communicates with
        /// the cloud account.
        /// </summary>
        private BackgroundWorker _authenticatorWorker;

        /// <summary>
        /// Current authentication status.
        /// </summary>
        private AuthenticationStatusEnum _authenticationStatus;

        #region Variables for AccountName title check -- no special letter
        /// <summary>
        /// Matches a single character that is not an ASCII letter, digit or whitespace; for example
        /// the '-' in "My-Box" matches.
        /// </summary>
        Regex specialCharsReg = new Regex(@"[^a-zA-Z0-9\s]");
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Instantiates a view model with an empty account name.
        /// </summary>
        public CloudAccountViewModel(string accountName, CloudStorageAccountType type, StorageAccountManagerViewModel mgr)
            : base(mgr)
        {
            _accountData = new CloudStorageAccount(type);
            _accountData.AccountName = accountName;
            // Only spaces are removed, so "My Box" becomes "MyBox", while tabs or other whitespace
            // are kept.
            _accountData.UrlAccountName = accountName.Replace(" ", "");
            // New accounts start with both certificate revocation checks off; these flags are
            // later passed to every Authenticate call.
            _accountData.CheckOCSP = false;
            _accountData.CheckCRL = false;

            Account = _accountData;
            // Must run after _accountData is assigned, because CreateAuthenticator reads its Type
            // and AccessToken.
            CreateAuthenticator();
        }

        /// <summary>
        /// Instantiates a view model with information for an account.
        /// </summary>
        public CloudAccountViewModel(CloudStorageAccount account, StorageAccountManagerViewModel mgr)
            : base(account, mgr)
        {
            _accountData = account;
            // Seeding the authenticator with the stored token carries an existing authorization
            // over into this view model.
            CreateAuthenticator();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the account type display string.
        /// </summary>
        public override string AccountType
        {
            get
            {
                // Any account type other than Dropbox or OneDrive shows the unknown-account text.
                switch (_accountData.Type)
                {
                    case CloudStorageAccountType.Dropbox:
                        return Properties.Resources.CloudAccountName_Dropbox;
                    case CloudStorageAccountType.OneDrive:
                        return Properties.Resources.CloudAccountName_OneDrive;
                    default:
                        return Properties.Resources.UnknownAccount;
                }
            }
        }

        /// <summary>
        /// Gets the type of image to display.
        /// </summary>
        public override Uri Image
        {
            get
            {
                switch (_accountData.Type)
                {
                    case CloudStorageAccountType.Dropbox:
                        return new Uri("pack://application:,,,/Seagull.Framework;component/Images/Repository/Dropbox_32x32.png");
                    case CloudStorageAccountType.OneDrive:
                        return new Uri("pack://application:,,,/Seagull.Framework;component/Images/Repository/OneDrive_32x32.png");
                    default:
                        return new Uri(string.Empty);
                }
            }
        }

        /// <summary>
        /// Returns the display name of the server.
        /// </summary>
        public string Server
        {
            get
            {
                // Types other than Dropbox and OneDrive get an empty server name.
                switch (_accountData.Type)
                {
                    case CloudStorageAccountType.Dropbox:
                        return Properties.Resources.Dropbox_Server;
                    case CloudStorageAccountType.OneDrive:
                        return Properties.Resources.OneDrive_Server;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the account name.
        /// </summary>
        public string AccountDisplayName
        {
            get { return _accountData.DisplayName; }
            set
            {
                // Null or whitespace input is dropped silently, with no DataChanged and no
                // notification, so the previous display name stays.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    _accountData.DisplayName = value;
                    DataChanged();

                    NotifyOfPropertyChange(() => AccountDisplayName);
                }
            }
        }

        /// <summary>
        /// Returns the index of the current authentication status.
        /// </summary>
        public int AuthenticationStatusIndex
        {
            // The enum starts at 1, so this gives 1 for Authorized, 2 for Authorizing and 3 for
            // Not_Authorized, and 0 only before any status has been assigned.
            get { return (int)_authenticationStatus; }
        }

        /// <summary>
        /// Gets or sets status of cloud authentication.
        /// </summary>
        private AuthenticationStatusEnum AuthenticationStatus
        {
            get { return _authenticationStatus; }
            set
            {
                // Every status change re-notifies the three bound properties that are computed
                // from this field.
                _authenticationStatus = value;

                NotifyOfPropertyChange(() => AuthenticationStatusIndex);
                NotifyOfPropertyChange(() => ProgressVisibility);
                NotifyOfPropertyChange(() => Status);
            }
        }

        #region Public commands

        /// <summary>
        /// Authenticates and authorizes device with target cloud account.
        /// </summary>
        public void Authenticate()
        {
            // When the authenticator runs inline, the busy check is skipped, because the worker is
            // never started on that path.
            if (_authenticatorWorker != null)
            {
                if (!_authenticator.UseBackgroundWorker
                    || !_authenticatorWorker.IsBusy)
                {
                    // Show wait indicators.
                    Mouse.OverrideCursor = Cursors.Wait;
                    // Setting Authorizing makes ProgressVisibility Visible until a later status
                    // replaces it.
                    AuthenticationStatus = AuthenticationStatusEnum.Authorizing;

                    if (_authenticator.UseBackgroundWorker)
                    {
                        // Do this on the background thread.
                        _authenticatorWorker.RunWorkerAsync();
                    }
                    else
                    {
                        try
                        {
                            // The inline path blocks the calling thread until the authenticator
                            // returns true or false, or throws.
                            if (_authenticator.Authenticate(CheckCRL,CheckOCSP))
                            {
                                FinishAuthentication();
                            }
                            else
                            {
                                // If not authenticated then leave.
                                AuthenticationStatus = AuthenticationStatusEnum.Not_Authorized;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception counts as a failed authorization; the message goes to
                            // the notification service, if one is registered, and to the log.
                            AuthenticationStatus = AuthenticationStatusEnum.Not_Authorized;

                            var notificationService = IoC.Get<INotification>();
                            if (notificationService != null)
                            {
                                notificationService.Notify(ex.Message);
                            }

                            _log.Error(ex.Message);
                        }

                        // The cursor is reset only on the inline path here; on the background path
                        // the completion handler resets it.
                        Mouse.OverrideCursor = Cursors.Arrow;
                    }

                    // This refreshes the guard in both paths. After inline success the stored
                    // token makes it false, and while the worker runs, IsBusy makes it false.
                    NotifyOfPropertyChange(() => CanAuthenticate);
                }
            }
        }
        /// <summary>
        /// False while the worker runs; otherwise true only when the stored access token is null,
        /// empty or whitespace. By Caliburn.Micro convention this guards the Authenticate action.
        /// </summary>
        public bool CanAuthenticate
        {
            get
            {
                if (_authenticatorWorker.IsBusy)
                {
                    return false;
                }

                return string.IsNullOrWhiteSpace(_accountData.AccessToken);
            }
        }

        /// <summary>
        /// The value is persisted on the account and read on each Authenticate call, including from
        /// the worker thread.
        /// </summary>
        public bool CheckOCSP
        {
            get { return _accountData.CheckOCSP; }
            set
            {
                _accountData.CheckOCSP = value;
                DataChanged();
                NotifyOfPropertyChange(() => CheckOCSP);
            }
        }

        public bool CheckCRL
        {
            get { return _accountData.CheckCRL; }
            set
            {
                _accountData.CheckCRL = value;
                DataChanged();
                NotifyOfPropertyChange(() => CheckCRL);
            }
        }

        #endregion

        #region Private methods


        /// <summary>
        /// Creates an objcet for authenticating to the account.
        /// </summary>
        private void CreateAuthenticator()
        {
            // Types other than Dropbox and OneDrive match no case here.
            switch (_accountData.Type)
            {
                case CloudStorageAccountType.Dropbox:
                    _authenticator = new DropboxAuthenticator();
                    break;
                case CloudStorageAccountType.OneDrive:
                    _authenticator = new OneDriveAuthenticator();
                    break;
            }

            // Copies the stored token into the authenticator.
            _authenticator.AccessToken = _accountData.AccessToken;

            // One worker is created per view model and its handlers are attached once; later
            // authentications reuse it.
            _authenticatorWorker = new BackgroundWorker();
            _authenticatorWorker.WorkerSupportsCancellation = true;
            _authenticatorWorker.DoWork += AuthenticatorWorker_DoWork;
            _authenticatorWorker.RunWorkerCompleted
                += AuthenticatorWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Shared by the inline and background success paths. The display name goes through the
        /// property setter, so a blank name from the authenticator leaves the old name in place.
        /// </summary>
        private void FinishAuthentication()
        {
            _accountData.AccessToken = _authenticator.AccessToken;
            _accountData.IsAuthenticated = true;
            AccountDisplayName = _authenticator.DisplayName;
            AuthenticationStatus = AuthenticationStatusEnum.Authorized;

            NotifyOfPropertyChange(() => Status);
            NotifyOfPropertyChange(() => CanRemoveAuthorization);
            NotifyOfPropertyChange(() => CanRefreshAccount);
            NotifyOfPropertyChange(() => AccountDisplayName);
        }
        #endregion

        #region Interface ICloudStorageAccount

        /// <summary>
        /// Values start at 1, so the field's default of 0 matches no member until a status is
        /// assigned.
        /// </summary>
        public enum AuthenticationStatusEnum
        {
            Authorized = 1,
            Authorizing = 2,
            Not_Authorized = 3
        }


        /// <summary>
        /// The default branch also covers the unassigned value 0, which shows as unauthorized.
        /// </summary>
        public string Status
        {
            get
            {
                switch (_authenticationStatus)
                {
                    case AuthenticationStatusEnum.Authorized:
                        return Properties.Resources.CloudAccount_Authorized;
                    case AuthenticationStatusEnum.Authorizing:
                        return Properties.Resources.CloudAccount_Authorizing;
                    case AuthenticationStatusEnum.Not_Authorized:
                    default:
                        return Properties.Resources.CloudAccount_UnAuthorized;
                }
            }
        }

        /// <summary>
        /// Gets the current value of the progress visibility.
        /// </summary>
        public Visibility ProgressVisibility
        {
            get
            {
                AuthenticationStatusEnum status = this.AuthenticationStatus;
                // The progress indicator shows only while authorization is in flight.
                return status == AuthenticationStatusEnum.Authorizing ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Clearing the token makes CanAuthenticate true when the worker is idle. The display name
        /// is cleared on the data directly, bypassing the property's blank-value guard.
        /// </summary>
        public void RefreshAccount()
        {
            // Reset before authenticating.
            _accountData.AccessToken = string.Empty;
            _accountData.DisplayName = string.Empty;
            Authenticate();
        }
        public bool CanRefreshAccount
        {
            // True whenever CanAuthenticate is false, that is while the worker is busy or a token
            // is stored.
            get { return !CanAuthenticate; }
        }

        /// <summary>
        /// The server unauthorize call comes first. Whether it succeeds or fails, the local token,
        /// status and display name are cleared afterwards.
        /// </summary>
        public void RemoveAuthorization()
        {
            // Clear on the server as well if it exists.
            try
            {
                CloudAccountVault vault = new CloudAccountVault();
                vault.UnAuthorizeAccount(_accountData.UrlAccountName);
            }
            catch (EndpointNotFoundException exEndpointNotFound)
            {
                var notificationService = IoC.Get<INotification>();
                if (notificationService != null)
                {
                    // An unreachable service endpoint is reported to the user; any other server
                    // error is only logged.
                    notificationService.Notify(Properties.Resources.BarTenderSystemServiceNotRunning);
                }

                _log.Error(exEndpointNotFound.Message);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message);
            }

            // Clear what is here.
            _accountData.AccessToken = string.Empty;
            if (!object.ReferenceEquals(_authenticator, null))
            {
                _authenticator.AccessToken = string.Empty;
            }
            // The display name is set to the same resource text used for unknown account types.
            _accountData.DisplayName = Properties.Resources.UnknownAccount;
            _accountData.IsAuthenticated = false;
            AuthenticationStatus = AuthenticationStatusEnum.Not_Authorized;

            // Update controls.
            NotifyOfPropertyChange(() => CanAuthenticate);
            NotifyOfPropertyChange(() => Status);
            NotifyOfPropertyChange(() => AccountName);
            NotifyOfPropertyChange(() => CanRemoveAuthorization);
            NotifyOfPropertyChange(() => CanRefreshAccount);
        }
        public bool CanRemoveAuthorization
        {
            get { return !CanAuthenticate; }
        }

        #endregion

        #region BaseViewModel overrides

        /// <summary>
        /// Evaluates the guard before choosing a status: with a stored token the account starts as
        /// Authorized, and without one as Not_Authorized.
        /// </summary>
        protected override void OnActivate()
        {
            NotifyOfPropertyChange(() => CanAuthenticate);
            if (CanAuthenticate)
            {
                AuthenticationStatus = AuthenticationStatusEnum.Not_Authorized;
            }
            else
            {
                AuthenticationStatus = AuthenticationStatusEnum.Authorized;
            }
            base.OnActivate();
        }

        /// <summary>
        /// CancelAsync only sets CancellationPending, so a running Authenticate call still
        /// finishes; the completion handler then sees a cancelled run.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            // If the authenticator worker is busy let's
            // cancel it.
            if (_authenticatorWorker.IsBusy)
            {
                // The cursor is restored right away rather than when the worker completes.
                Mouse.OverrideCursor = Cursors.Arrow;
                _authenticatorWorker.CancelAsync();
            }
            base.OnDeactivate(close);
        }

        #endregion

        #region Background worker

        /// <summary>
        /// Runs on a thread-pool thread. The boolean outcome becomes e.Result, and any thrown
        /// exception becomes e.Error.
        /// </summary>
        private void AuthenticatorWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result=_authenticator.Authenticate(CheckCRL,CheckOCSP);

            // Setting Cancel after Authenticate has already run discards its result: the
            // completion handler treats the run as not authorized.
            if (_authenticatorWorker.CancellationPending)
            {
                e.Cancel = true;
            }
        }
        private void AuthenticatorWorker_RunWorkerCompleted(object sender,
                RunWorkerCompletedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            if (e.Cancelled)
            {
                // On a cancelled run this returns before the try block, so the finally
                // notification below does not run.
                AuthenticationStatus = AuthenticationStatusEnum.Not_Authorized;
                return;
            }

            try
            {
                // Error is checked before Result because reading Result on a faulted run throws.
                if (!object.ReferenceEquals(e.Error, null))
                {
                    AuthenticationStatus = AuthenticationStatusEnum.Not_Authorized;

                    // Let the user know something is wrong.
                    var notificationService = IoC.Get<INotification>();
                    if (notificationService != null)
                    {
                        notificationService.Notify(e.Error.Message);
                    }
                    _log.Error(e.Error.Message);
                    return;
                }
                else if (!object.ReferenceEquals(e.Result, null) && e.Result is Boolean && (Boolean)e.Result == true)
                {
                    FinishAuthentication();
                }
                else
                {
                    // If not authenticated then leave.
                    AuthenticationStatus = AuthenticationStatusEnum.Not_Authorized;
                }
            }
            finally
            {
                // The finally block refreshes the guard on the error, success and failure paths
                // alike.
                NotifyOfPropertyChange(() => CanAuthenticate);
            }
        }

        #endregion

        #endregion
    }
}
