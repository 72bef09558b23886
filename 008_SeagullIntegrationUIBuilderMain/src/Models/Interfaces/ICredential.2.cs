using System.ComponentModel;

namespace Seagull.IntegrationUI.Builder.Main.Models.Interfaces
{
    public interface ICredential : INotifyPropertyChanged
    {
        string UserName { get; set; }
        string Domain { get; set; }
        /// <summary>
        /// The password is write-only, so the stored value is never read back through this
        /// interface.
        /// </summary>
        string Password { set; }

        // get password length for "change password" hash mask string
        int PasswordLength { get; }
    }
}
