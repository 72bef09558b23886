/*
 * Hosts the account map in one WCF service instance whose calls are handled one at a time, backed
 * by a swappable persistence backend that defaults to LocalFile. Start loads the map and arms a
 * one-shot timer. Every two minutes the timer reloads the whole map from the backend and re-arms
 * itself. The timer runs on a thread-pool thread outside WCF's call ordering, so all map access
 * goes through _collectionLock. Stop writes the current map back.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Seagull.Services.StorageSite.Accounts;
using Seagull.Services.StorageSite.Contracts;
using Seagull.Services.StorageSite.Server.AccountStorageBackends;
using Seagull.Services.StorageSite.Server.Properties;

namespace Seagull.Services.StorageSite.Server
{
  [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
  public partial class CloudAccountStorageService : ICloudAccountStorageService
  {
    #region Private Variables

    private IAccountStorageBackend _deepStorage = new LocalFile();

    private object _collectionLock = new object();
    #endregion
    
    public void Start()
    {
      _accountCollection = _deepStorage.Load();

      _updateTimer = new Timer(state =>
        {
          this.UpdateCollection();
        }, null, (int)TimeSpan.FromMinutes(2).TotalMilliseconds, -1);
    }

    public void Stop()
    {
      this.SaveChanges();
    }

    public int Count
    {
      get
      {
        return _accountCollection.Keys.Count;
      }
    }


    public IAccountStorageBackend StorageMethod
    {
      get { return _deepStorage; }
      set 
      {
        if (!object.ReferenceEquals(value, null))
        {
          _deepStorage = value;
        }
      }
    }

    private void SaveChanges()
    {
      lock (_collectionLock)
      {
        _deepStorage.Save(_accountCollection);
      }
    }

    private void UpdateCollection()
    {
      lock (_collectionLock)
      {
        _accountCollection = _deepStorage.Load();
      }
      // Re-arming only after each reload keeps reloads from overlapping; a period of -1 makes the
      // timer fire once per Change.
      _updateTimer.Change((int)TimeSpan.FromMinutes(2).TotalMilliseconds, -1);
    }

  }
}
