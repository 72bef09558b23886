using System;
using System.Collections.Generic;
using Seagull.Framework.Services.Client;
using Seagull.Services.StorageSite.Accounts;
using Seagull.Services.StorageSite.Contracts;

namespace Seagull.Services.StorageSite.Client
{
    /// <summary>
    /// The storage accounts the storage site service keeps for this system, reached through the
    /// endpoint for <see cref="ICloudAccountStorageService"/> in the program's configuration file.
    /// Communication failures surface as WCF raises them (EndpointNotFoundException when the service
    /// is not running); a request the service refuses throws InvalidOperationException with its message.
    /// </summary>
    public class CloudAccountVault
    {
        /// <summary>
        /// The list last fetched in this application domain; a change made through a vault drops it.
        /// </summary>
        private static List<StorageAccount> _cachedAccounts;

        public CloudAccountVault()
        {
            UseCaching = true;
        }

        /// <summary>
        /// When true (the default), <see cref="GetAllAccounts"/> answers from the list last fetched,
        /// if there is one, instead of asking the service.
        /// </summary>
        public bool UseCaching { get; set; }

        public List<StorageAccount> GetAllAccounts()
        {
            List<StorageAccount> accounts = _cachedAccounts;
            if (!UseCaching || accounts == null)
            {
                // A request without types or authentication state asks for every account.
                CloudAccountCollectionResponse response = Call(service => service.GetCloudAccounts(new GetStorageAccountsRequest()));
                if (response.Error)
                {
                    throw new InvalidOperationException(response.ErrorMessage);
                }
                accounts = response.Accounts ?? new List<StorageAccount>();
                _cachedAccounts = accounts;
            }
            return new List<StorageAccount>(accounts);
        }

        /// <summary>
        /// Adds the account, or replaces the one of the same kind under its URL name.
        /// </summary>
        public void AddAccount(StorageAccount account)
        {
            Change(service => service.AddCloudAccount(new AddCloudAccountRequest { CloudAccount = account }));
        }

        public void RemoveAccount(string accountName)
        {
            Change(service => service.RemoveCloudAccount(new CloudAccountRequest { AccountName = accountName }));
        }

        /// <summary>
        /// Drops the stored authorization (access token) of a cloud drive account.
        /// </summary>
        public void UnAuthorizeAccount(string accountName)
        {
            Change(service => service.UnAuthorizeCloudAccount(new CloudAccountRequest { AccountName = accountName }));
        }

        private static void Change(Func<ICloudAccountStorageService, CloudAccountResponse> request)
        {
            _cachedAccounts = null;
            CloudAccountResponse response = Call(request);
            if (response.Error)
            {
                throw new InvalidOperationException(response.ErrorMessage);
            }
        }

        private static T Call<T>(Func<ICloudAccountStorageService, T> request)
        {
            using (var client = new StorageServiceClient())
            {
                return request(client.Service);
            }
        }

        private sealed class StorageServiceClient : WcfClientBase<ICloudAccountStorageService>
        {
            public ICloudAccountStorageService Service
            {
                get { return Channel; }
            }
        }
    }
}
