/*
 * Code-behind for the storage account manager user control; its constructor only loads the XAML
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.CloudStorage.Views
{
    /// <summary>
    /// Interaction logic for StorageAccountManagerView.xaml
    /// </summary>
    public partial class StorageAccountManagerView : UserControl
    {
        #region Contructor

        public StorageAccountManagerView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
