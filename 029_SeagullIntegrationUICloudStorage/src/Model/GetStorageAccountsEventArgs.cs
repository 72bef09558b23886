/*
 * Declares the handler signature that takes a sender and GetStorageAccountsEventArgs.
 */
using Seagull.Administration.Common;
using Seagull.Services.StorageSite.Accounts;

namespace Seagull.IntegrationUI.CloudStorage.Model
{
    public delegate void GetStorageAccountsOnFinishEventHandler(object sender, GetStorageAccountsEventArgs e);
}
