using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Seagull.IntegrationUI.CloudStorage.ViewModels;

namespace Seagull.IntegrationUI.CloudStorage.Views
{
    /// <summary>
    /// Interaction logic for SftpOptionView.xaml
    /// </summary>
    public partial class SftpOptionView : UserControl
    {
        #region Contructor

        /// <summary>
        /// Both radio buttons share the SftpAuthentication group, so checking one unchecks the
        /// other.
        /// </summary>
        public SftpOptionView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
