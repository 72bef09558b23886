/*
 * Holds the shared account map, which Start loads and each reload replaces, and the timer that
 * schedules those reloads.
 */
using System.Collections.Concurrent;
using System.Threading;
using Seagull.Services.StorageSite.Accounts;
using Seagull.Services.StorageSite.Contracts;
using Seagull.Services.StorageSite.Server.AccountStorageBackends;

namespace Seagull.Services.StorageSite.Server
{
  public partial class CloudAccountStorageService
  {
    private ConcurrentDictionary<string, StorageAccount> _accountCollection;
    private Timer _updateTimer;



  }
}
