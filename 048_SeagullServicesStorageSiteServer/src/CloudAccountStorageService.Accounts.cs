/*
 * Account lookup, registration, removal, de-authorisation, listing and renaming for a shared
 * in-memory account collection keyed by name. Every method checks its request first, then returns
 * an error response carrying the backing store's error message if the collection was never loaded.
 * Only then does it touch the collection, always under _collectionLock. Each method that changes
 * the collection calls SaveChanges while still holding the lock, so a saved state never includes a
 * half-finished change. Failures are returned as responses with Error set rather than thrown; only
 * AddCloudAccount also catches exceptions, which covers a failing SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seagull.Services.StorageSite.Contracts;
using Seagull.Services.StorageSite.Server.Properties;
using Seagull.Services.StorageSite.Accounts;

namespace Seagull.Services.StorageSite.Server
{
  partial class CloudAccountStorageService
  {
    /// <summary>
    /// Looks up a stored account by request.AccountName and returns that same instance. A missing
    /// UrlAccountName is filled in from AccountName on the stored object itself, outside the lock
    /// and without SaveChanges, so the change lives in memory until some later save.
    /// </summary>
    public CloudAccountResponse GetCloudAccount(CloudAccountRequest request)
    {
      if (object.ReferenceEquals(request, null))
      {
        return new CloudAccountResponse
        {
          Error = true,
          ErrorMessage = "Request objects can not be empty."
        };
      }

      if (string.IsNullOrWhiteSpace(request.AccountName))
      {
        return new CloudAccountResponse
        {
          Error = true,
          ErrorMessage = Resources.Error_NoAccountName
        };
      }

      // A null collection means loading failed, so the store's error message is the only
      // explanation available; it may itself be null.
      if (object.ReferenceEquals(_accountCollection, null))
      {
        return new CloudAccountResponse
        {
          Error = true,
          ErrorMessage = _deepStorage.Errors?.Message
        };
      }

      StorageAccount account;
      // The lock only covers the lookup, because the returned account is used after the lock is
      // released.
      lock (_collectionLock)
      {
        if (!_accountCollection.TryGetValue(request.AccountName, out account))
        {
          return new CloudAccountResponse
          {
            Error = true,
            ErrorMessage = string.Format(Resources.Error_AccountHasNotBeenAdded, request.AccountName)
          };
        }
      }

      if (string.IsNullOrEmpty(account.UrlAccountName))
      {
        account.UrlAccountName = account.AccountName;
      }

      return new CloudAccountResponse
      {
        Error = false,
        CloudAccount = account
      };
    }

    /// <summary>
    /// Works like GetCloudAccount, but also rejects accounts whose stored type is not a
    /// CloudStorageAccount (or derived from it), so FTP-style accounts never reach callers of this
    /// method.
    /// </summary>
    public CloudAccountResponse GetCloudAccountAccessToken(CloudAccountRequest request)
    {
      if (object.ReferenceEquals(request, null))
      {
        return new CloudAccountResponse()
        {
          Error = true,
          ErrorMessage = "Request objects can not be empty."
        };
      }

      if (string.IsNullOrWhiteSpace(request.AccountName))
      {
        return new CloudAccountResponse
        {
          Error = true,
          ErrorMessage = Resources.Error_NoAccountName
        };
      }

      if (object.ReferenceEquals(_accountCollection, null))
      {
        return new CloudAccountResponse
        {
          Error = true,
          ErrorMessage = _deepStorage.Errors?.Message
        };
      }

      StorageAccount account;
      lock (_collectionLock)
      {
        if (!_accountCollection.TryGetValue(request.AccountName, out account))
        {
          return new CloudAccountResponse
          {
            Error = true,
            ErrorMessage = string.Format(Resources.Error_AccountHasNotBeenAdded, request.AccountName)
          };
        }
      }

      var cloudAccount = account as CloudStorageAccount;
      if (object.ReferenceEquals(null, cloudAccount))
      {
        return new CloudAccountResponse
        {
          Error = true,
          ErrorMessage = string.Format("Account {0} is not a cloud storage account.", request.AccountName)
        };
      }

      if (string.IsNullOrEmpty(account.UrlAccountName))
      {
        account.UrlAccountName = account.AccountName;
      }

      return new CloudAccountResponse
      {
        Error = false,
        CloudAccount = cloudAccount
      };
    }

    /// <summary>
    /// Adds an account, or replaces one of exactly the same runtime type, under its UrlAccountName,
    /// then saves. Lookups in the other methods use the requested name, so they find the account
    /// only when that name matches this key.
    /// </summary>
    public CloudAccountResponse AddCloudAccount(AddCloudAccountRequest request)
    {
      if (object.ReferenceEquals(request, null))
      {
        return new CloudAccountResponse()
        {
          Error = true,
          ErrorMessage = "Request objects can not be empty."
        };
      }

      if (object.ReferenceEquals(request.CloudAccount, null))
      {
        return new CloudAccountResponse
        {
          Error = true,
          ErrorMessage = Resources.Error_NoAccountInformation
        };
      }

      if (string.IsNullOrWhiteSpace(request.CloudAccount.AccountName))
      {
        return new CloudAccountResponse
        {
          Error = true,
          ErrorMessage = Resources.Error_NoAccountName
        };
      }

      // A blank URL name is derived by removing spaces from the display name, for example "My
      // Drive" becomes the key "MyDrive". This happens before the collection check, so the request
      // object is changed even if the add then fails.
      if (string.IsNullOrWhiteSpace(request.CloudAccount.UrlAccountName))
      {
        request.CloudAccount.UrlAccountName = request.CloudAccount.AccountName.Replace(" ", "");
      }

      if (object.ReferenceEquals(_accountCollection, null))
      {
        return new CloudAccountResponse
        {
          Error = true,
          ErrorMessage = _deepStorage.Errors?.Message
        };
      }

      try
      {
        lock (_collectionLock)
        {
          StorageAccount storedAccount;
          if (!_accountCollection.TryGetValue(request.CloudAccount.UrlAccountName, out storedAccount))
          {
            _accountCollection[request.CloudAccount.UrlAccountName] = request.CloudAccount;
          }
          else if (storedAccount.GetType() == request.CloudAccount.GetType())
          {
            _accountCollection[request.CloudAccount.UrlAccountName] = request.CloudAccount;
          }
          else
          {
            return new CloudAccountResponse
            {
              Error = true,
              ErrorMessage = "Attempted to add a new account type with the same account name as an already existing account."
            };
          }
          // Runs only on the insert and replace paths; the mismatch branch has already returned,
          // so a refused add writes nothing.
          SaveChanges();
        }
        return new CloudAccountResponse
        {
          Error = false
        };
      }
      catch(Exception ex)
      {
        return new CloudAccountResponse
        {
          Error = true,
          ErrorMessage = ex.Message
        };
      }
    }

    /// <summary>
    /// Removes the entry stored under request.AccountName and saves. The removed instance is
    /// returned so the caller still has its details.
    /// </summary>
    public CloudAccountResponse RemoveCloudAccount(CloudAccountRequest request)
    {
      if (object.ReferenceEquals(request, null))
      {
        return new CloudAccountResponse()
        {
          Error = true,
          ErrorMessage = "Request objects can not be empty."
        };
      }

      if (string.IsNullOrWhiteSpace(request.AccountName))
      {
        return new CloudAccountResponse
        {
          Error = true,
          ErrorMessage = Resources.Error_NoAccountName
        };
      }

      if (object.ReferenceEquals(_accountCollection, null))
      {
        return new CloudAccountResponse
        {
          Error = true,
          ErrorMessage = _deepStorage.Errors?.Message
        };
      }

      StorageAccount account;
      lock (_collectionLock)
      {
        // Removing under the lock before saving keeps a concurrent reader from seeing the account
        // after the persisted state has dropped it.
        if (!_accountCollection.TryRemove(request.AccountName, out account))
        {
          return new CloudAccountResponse
          {
            Error = true,
            ErrorMessage = string.Format(Resources.Error_AccountDoesNotExist, request.AccountName)
          };
        }
        this.SaveChanges();
      }

      return new CloudAccountResponse
      {
        Error = false,
        CloudAccount = account
      };
    }

    /// <summary>
    /// Signs a cloud account out by clearing its authenticated flag and access token. Success
    /// carries no account.
    /// </summary>
    public CloudAccountResponse UnAuthorizeCloudAccount(CloudAccountRequest request)
    {
      if (object.ReferenceEquals(request, null))
      {
        return new CloudAccountResponse()
        {
          Error = true,
          ErrorMessage = "Request objects can not be empty."
        };
      }

      if (string.IsNullOrWhiteSpace(request.AccountName))
      {
        return new CloudAccountResponse
        {
          Error = true,
          ErrorMessage = Resources.Error_NoAccountName
        };
      }

      if (object.ReferenceEquals(_accountCollection, null))
      {
        return new CloudAccountResponse
        {
          Error = true,
          ErrorMessage = _deepStorage.Errors?.Message
        };
      }

      lock (_collectionLock)
      {
        StorageAccount account;
        if (!_accountCollection.TryGetValue(request.AccountName, out account))
        {
          return new CloudAccountResponse
          {
            Error = true,
            ErrorMessage = string.Format(Resources.Error_CouldNotUnAuthorizeNonExistingAccount, request.AccountName)
          };
        }

        var cloudStorageAccount = account as CloudStorageAccount;
        if (object.ReferenceEquals(cloudStorageAccount, null))
        {
          return new CloudAccountResponse
          {
            Error = true,
            ErrorMessage = string.Format("Account {0} is not a cloud storage account and thus can not be unauthorized.", account.AccountName)
          };
        }

        // An account that is already unauthenticated is left untouched, yet SaveChanges below
        // still runs, so repeating the call succeeds and saves again.
        if (cloudStorageAccount.IsAuthenticated)
        {
          cloudStorageAccount.IsAuthenticated = false;
          cloudStorageAccount.AccessToken = string.Empty;
          // The object is already the stored instance; writing it back under the same key keeps
          // the entry explicitly current before the save.
          _accountCollection[request.AccountName] = account;
        }


        this.SaveChanges();

      }

      return new CloudAccountResponse
      {
        Error = false
      };
    }

    /// <summary>
    /// Returns a snapshot list built under the lock. A null request, or an unloaded collection with
    /// no recorded error, yields an empty response with no error flag. Filters are applied in order
    /// of precedence: the authentication filter first, then the type list, and otherwise every
    /// account.
    /// </summary>
    public CloudAccountCollectionResponse GetCloudAccounts(GetStorageAccountsRequest request)
    {
      if (object.ReferenceEquals(request, null))
      {
        return new CloudAccountCollectionResponse();
      }


      if (object.ReferenceEquals(_accountCollection, null))
      {
        if (object.ReferenceEquals(_deepStorage.Errors, null))
        {
          return new CloudAccountCollectionResponse();
        }
        return new CloudAccountCollectionResponse
        {
          Error = true,
          ErrorMessage = _deepStorage.Errors.Message
        };
      }

      var accounts = new List<StorageAccount>();
      lock (_collectionLock)
      {
        // Combining an authentication filter with Dropbox in the type list is rejected outright;
        // the check happens before any filtering.
        if (request.IsAuthenticated != null && !object.ReferenceEquals(request.AccountTypes, null) && request.AccountTypes.Contains(AccountType.Dropbox))
        {
          return new CloudAccountCollectionResponse()
          {
            Error = true,
            ErrorMessage = "Requested no accounts types that support authentication"
          };
        }
        // When an authentication filter is given, the type list is ignored and only
        // CloudStorageAccount entries whose flag equals the requested value are returned.
        if (request.IsAuthenticated != null)
        {
          var authenticated = _accountCollection.Values.OfType<CloudStorageAccount>().Where(a => a.IsAuthenticated == request.IsAuthenticated).ToArray();
          accounts.AddRange(authenticated);
        }
        else if (!object.ReferenceEquals(request.AccountTypes, null) && request.AccountTypes.Count > 0)
        {
          // Types are processed in request order without removing duplicates, so a list of SFTP
          // twice adds each SFTP account twice. Enum values without a case add nothing.
          foreach (AccountType requestedType in request.AccountTypes)
          {
            switch (requestedType)
            {

              case AccountType.SFTP:
                {
                  // The "is" test also matches subclasses of SFtpStorageAccount.
                  var storageAccounts = _accountCollection.Values.Where(account => account is SFtpStorageAccount).Select(account => account as SFtpStorageAccount);
                  foreach (SFtpStorageAccount account in storageAccounts)
                  {
                    accounts.Add(account);
                  }
                  break;
                }
              case AccountType.FTP:
                {
                  var storageAccounts = _accountCollection.Values.Where(account => account is FtpStorageAccount).Select(account => account as FtpStorageAccount);
                  foreach (FtpStorageAccount account in storageAccounts)
                  {
                    accounts.Add(account);
                  }
                  break;
                }
              case AccountType.Dropbox:
                {
                  // Cloud accounts are narrowed to those whose Type is Dropbox, so cloud accounts
                  // of other kinds never match any requested type.
                  var cloudAccounts = _accountCollection.Values.Where(account => account is CloudStorageAccount).Select(account => account as CloudStorageAccount).Where(account => account.Type == CloudStorageAccountType.Dropbox);
                  foreach (CloudStorageAccount account in cloudAccounts)
                  {
                    accounts.Add(account);
                  }
                  break;
                }

            }
          }
        }
        else
        {
          // Reached when there is no authentication filter and the type list is null or empty.
          // ToArray copies the values while the lock is held.
          accounts.AddRange(_accountCollection.Values.ToArray());
        }

      }
      // Error is left at its default on this path; any filtered subset, including an empty one,
      // counts as a result.
      return new CloudAccountCollectionResponse
      {
        Accounts = accounts
      };

    }

    /// <summary>
    /// Moves an account from its old key to a new one, setting both AccountName and UrlAccountName
    /// to the new name, then saves. The response does not carry the account.
    /// </summary>
    public CloudAccountResponse RenameCloudAccount(RenameCloudAccountRequest request)
    {
      if (object.ReferenceEquals(request, null))
      {
        return new CloudAccountResponse()
        {
          Error = true,
          ErrorMessage = "Request objects can not be empty."
        };
      }

      if (string.IsNullOrWhiteSpace(request.OldAccountName))
      {
        return new CloudAccountResponse
        {
          Error = true,
          ErrorMessage = Resources.Error_CouldNotRename_NoOldNameSpecified
        };
      }

      if (string.IsNullOrWhiteSpace(request.NewAccountName))
      {
        return new CloudAccountResponse
        {
          Error = true,
          ErrorMessage = string.Format(Resources.Error_CouldNotRename_NoNewNameSpecified, request.OldAccountName)
        };
      }

      if (object.ReferenceEquals(_accountCollection, null))
      {
        return new CloudAccountResponse
        {
          Error = true,
          ErrorMessage = _deepStorage.Errors?.Message
        };
      }

      // Both checks and the move share one lock, so another request cannot claim the new name
      // between the check and the insert.
      lock (_collectionLock)
      {
        StorageAccount existingAccount;
        // The new name is checked before the old one is removed, so a clash leaves the collection
        // unchanged. Renaming "A" to "A" fails here, because "A" already exists.
        if (_accountCollection.TryGetValue(request.NewAccountName, out existingAccount))
        {
          return new CloudAccountResponse
          {
            Error = true,
            ErrorMessage = string.Format(Resources.Error_CouldNotRename_ExistingAccount, request.OldAccountName, request.NewAccountName)
          };
        }


        StorageAccount account;
        if (!_accountCollection.TryRemove(request.OldAccountName, out account))
        {
          return new CloudAccountResponse
          {
            Error = true,
            ErrorMessage = string.Format(Resources.Error_AccountDoesNotExist, request.OldAccountName)
          };
        }

        // The renamed account's URL name is overwritten with the new display name unchanged.
        // Unlike AddCloudAccount, spaces are not removed, so the key keeps any spaces in the new
        // name.
        account.AccountName = request.NewAccountName;
        account.UrlAccountName = request.NewAccountName;
        _accountCollection[request.NewAccountName] = account;

        this.SaveChanges();
      }

      return new CloudAccountResponse
      {
        Error = false,
        CloudAccount = null
      };
    }
  }


}
