/*
 * Loads and saves the whole name-keyed account map in single calls, and exposes a backend error
 * through Errors for the service to report.
 */
using System;
using System.Collections.Concurrent;
using Seagull.Services.StorageSite.Accounts;

namespace Seagull.Services.StorageSite.Server.AccountStorageBackends
{
  public interface IAccountStorageBackend
  {
    ConcurrentDictionary<string, StorageAccount> Load();
    void Save(ConcurrentDictionary<string, StorageAccount> accounts);
    Exception Errors { get; set; }
  }
}
