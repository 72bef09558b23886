using Caliburn.Micro;
using Seagull.IntegrationUI.CloudStorage.ViewModels;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// The dialog that manages the cloud storage accounts: it hosts the account manager of the cloud
    /// storage module, which loads the accounts when the dialog is activated.
    /// </summary>
    public class CloudAccountSetupViewModel : Screen
    {
        public CloudAccountSetupViewModel(IWindowManager windowManager)
        {
            Controller = new ControllerViewModel(windowManager);
            Controller.ConductWith(this);
        }

        /// <summary>
        /// The account manager shown in the dialog.
        /// </summary>
        public ControllerViewModel Controller { get; private set; }

        /// <summary>
        /// In: the account to select once the accounts are loaded. Out, after OK: the account
        /// selected when the accounts were saved.
        /// </summary>
        public string SelectedAccountName
        {
            get { return Controller.SelectedAccountName; }
            set { Controller.SelectedAccountName = value; }
        }

        /// <summary>
        /// Saves the accounts and closes the dialog with true.
        /// </summary>
        public void Ok()
        {
            SelectedAccountName = Controller.SaveAccounts();
            TryClose(true);
        }

        /// <summary>
        /// Closes the dialog with false; accounts already deleted stay deleted.
        /// </summary>
        public void Cancel()
        {
            TryClose(false);
        }
    }
}
