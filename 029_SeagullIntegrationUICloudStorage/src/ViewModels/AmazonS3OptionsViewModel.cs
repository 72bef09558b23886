/*
 * Edits an Amazon S3 storage account for the account manager. It either builds a new account from
 * a name or wraps an existing one, then exposes the ID key and secret key as bindable properties.
 * Each setter writes straight into the account object, raises a change notification and calls
 * DataChanged. Saving is allowed only while the base class reports no validation errors. The two
 * Validate methods reject empty keys with the same message.
 */
using System;
using System.ComponentModel.DataAnnotations;

using Seagull.Framework.Encryption;
using Seagull.Framework.Logging;
using Seagull.IntegrationUI.CloudStorage.Model;
using Seagull.Services.StorageSite.Accounts;

namespace Seagull.IntegrationUI.CloudStorage.ViewModels
{
    public class AmazonS3OptionsViewModel : AccountBaseViewModel<AmazonS3OptionsViewModel>
    {
        private AmazonS3StorageAccount _accountData;

        public AmazonS3OptionsViewModel(string accountName, StorageAccountManagerViewModel mgr)
            : base(mgr)
        {
            this._accountData = new AmazonS3StorageAccount()
            {
                AccountName = accountName,
                UrlAccountName = accountName.Replace(" ", ""),
                SecretKey = new EncryptedString()
            };

            base.Account = _accountData;
        }

        public AmazonS3OptionsViewModel(AmazonS3StorageAccount account, StorageAccountManagerViewModel mgr) : base(mgr)
        {
            // The passed account is used as is, so edits go straight into it. Its SecretKey must
            // be non-null, or reading SecretKey throws.
            base.Account = this._accountData = account;
        }

        public override Uri Image
        {
            get { return new Uri("pack://application:,,,/Seagull.Framework;component/Images/Repository/Amazon_32x32.png"); }
        }

        public override string AccountType
        {
            get { return Properties.Resources.CloudAccountType_AmazonS3; }
        }

        public string IDKey
        {

            get
            {
                return this._accountData.IDKey;
            }
            set
            {
                this._accountData.IDKey = value;
                NotifyOfPropertyChange(() => IDKey);
                DataChanged();
            }
        }

        public string SecretKey
        {
            get
            {
                return this._accountData.SecretKey.Value;
            }
            set
            {
                this._accountData.SecretKey.Value = value;
                NotifyOfPropertyChange(() => SecretKey);
                DataChanged();
            }
        }


        protected override bool CanSaveAccount()
        {
            return !HasErrors;
        }

        #region Validation

        protected ValidationResult ValidateIDKey()
        {
            // Null or empty fails. A key of only spaces passes this check.
            if (string.IsNullOrEmpty(this.IDKey))
            {
                return new ValidationResult(Properties.Resources.ValidationError_Amazon_EmptyKey);
            }

            return ValidationResult.Success;
        }


        protected ValidationResult ValidateSecretKey()
        {
            // Same rule and same error text as the ID key, so the message does not say which key
            // is empty.
            if (string.IsNullOrEmpty(this.SecretKey))
            {
                return new ValidationResult(Properties.Resources.ValidationError_Amazon_EmptyKey);
            }

            return ValidationResult.Success;
        }

        #endregion Validation
        
        static private Log _log = new Log();
    }
}
