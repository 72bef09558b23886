/*
 * Partial code-behind for the file storage site selection view. Its constructor only loads the
 * XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    public partial class FileStorageSiteSelectionView
    {
        public FileStorageSiteSelectionView()
        {
            InitializeComponent();
        }
    }
}
