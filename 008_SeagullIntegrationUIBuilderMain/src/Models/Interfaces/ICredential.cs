using System.ComponentModel;
using System.Security;
using Seagull.BarTender.Integration;
using Seagull.Wpf.Mvvm;

namespace Seagull.IntegrationUI.Builder.Main.Models.Interfaces
{
    /// <summary>
    /// This interface is Used Databse integration and Socket integration to get secure credential information for
    /// connection to database/Socket server.
    /// </summary>
    public interface ICredential : INotifyPropertyChanged
    {
        string UserName { get; set; }
        string Domain { get; set; }
        /// <summary>
        /// The password is write-only. Readers can get only PasswordLength, so the text itself is
        /// never returned through this interface.
        /// </summary>
        string Password { set; }
        int PasswordLength { get; }
    }
}
