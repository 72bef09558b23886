/*
 * Code-behind for the file storage site selection layout group; its constructor only loads the
 * XAML content, and no other logic is defined here.
 */
using Seagull.Services.StorageSite.Accounts;
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// Interaction logic for FileStorageSiteSelectionView.xaml
    /// </summary>
    public partial class FileStorageSiteSelectionView : DevExpress.Xpf.LayoutControl.LayoutGroup
    {
        public FileStorageSiteSelectionView()
        {
            InitializeComponent();
        }
    }
}
