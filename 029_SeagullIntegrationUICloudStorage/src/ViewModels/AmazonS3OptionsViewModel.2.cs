using Seagull.IntegrationUI.CloudStorage.CloudAuthentication;
using System;
using System.ComponentModel.DataAnnotations;
using Seagull.Framework;
using Seagull.Framework.Logging;
using Seagull.Services.StorageSite.Accounts;
using Seagull.Services.StorageSite.Client;
using System.ServiceModel;
using Seagull.Wpf.Mvvm.Services;
using Caliburn.Micro;
using Seagull.IntegrationUI.CloudStorage.Messages;
using System.Text.RegularExpressions;

namespace Seagull.IntegrationUI.CloudStorage.ViewModels
{
    /// <summary>
    /// View model for an account presented in a master-detail view.
    /// </summary>
    public class AmazonS3OptionsViewModel :
       AccountBaseViewModel<AmazonS3OptionsViewModel>
    {
        #region Private fields

        /// <summary>
        /// Cloud storage account information.
        /// </summary>
        private AmazonS3StorageAccount _accountData;

        /// <summary>
        /// Reflects whether the accounts are synced
        /// from the server.
        /// </summary>
        /// <remarks>
        /// Used to address an issue when the a different
        /// but same configured device accesses the account
        /// vault. In this case, an invalid cached account
        /// is loaded causing the wrong account to show up.
        /// </remarks>
        private bool _isAccountsSynced;

        /// <summary>
        /// One match means the text holds a character that is not a letter, digit or whitespace.
        /// </summary>
        private Regex specialCharsReg = new Regex(@"[^a-zA-Z0-9\s]");
        #endregion

        #region Constructors

        /// <summary>
        /// Instantiates a view model with an empty account name.
        /// </summary>
        public AmazonS3OptionsViewModel(string accountName, StorageAccountManagerViewModel mgr)
            : base(mgr)
        {
            _accountData = new AmazonS3StorageAccount();
            _accountData.AccountName = accountName;
            // Unlike cloud accounts, spaces are kept in the URL name.
            _accountData.UrlAccountName = accountName;
            Account = _accountData;
        }

        /// <summary>
        /// Instantiates a view model with information for an account.
        /// </summary>
        public AmazonS3OptionsViewModel(AmazonS3StorageAccount account, StorageAccountManagerViewModel mgr)
            : base(account, mgr)
        {
            _accountData = account;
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
                return Properties.Resources.AmazonS3AccountName;
            }
        }

        /// <summary>
        /// Gets the type of image to display.
        /// </summary>
        public override Uri Image
        {
            get
            {
                return new Uri("pack://application:,,,/Seagull.Framework;component/Images/Repository/AmazonS3_32x32.png");
            }
        }

        /// <summary>
        /// Input is trimmed, e.g. "  abc " is stored as "abc". Blank input keeps the old key but
        /// marks the account not authenticated. The value must not be null, since Trim is called on
        /// it.
        /// </summary>
        public string Id
        {
            get { return _accountData.IdKey; }
            set
            {
                if (string.IsNullOrEmpty(value.Trim()))
                {
                    _accountData.IsAuthenticated = false;
                }
                else
                {
                    _accountData.IdKey = value.Trim();
                }
                // Runs for blank input too, so the box is refreshed from the stored key.
                DataChanged();
                NotifyOfPropertyChange(() => Id);
            }
        }

        /// <summary>
        /// Same rules as Id: input is trimmed, blank input keeps the old secret and clears
        /// IsAuthenticated, and null is not allowed.
        /// </summary>
        public string Secret
        {
            get { return _accountData.SecretKey; }
            set
            {
                if (string.IsNullOrEmpty(value.Trim()))
                {
                    _accountData.IsAuthenticated = false;
                }
                else
                {
                    _accountData.SecretKey = value.Trim();
                }
                DataChanged();
                NotifyOfPropertyChange(() => Secret);
            }
        }

        #endregion
    }
}
