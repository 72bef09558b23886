/*
 * Contract for Caliburn.Micro account screens that expose account naming and support saving or
 * deleting the account.
 */
using Caliburn.Micro;

namespace Seagull.IntegrationUI.CloudStorage.ViewModels
{
    interface IAccountViewModel : IScreen
    {
        string AccountType { get; }
        string AccountName { get; set; }
        string UrlAccountName { get; }
        void SaveAccount();

        void DeleteAccount();
    }
}
