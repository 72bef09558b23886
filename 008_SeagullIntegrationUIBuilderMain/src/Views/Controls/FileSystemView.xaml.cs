/*
 * Code-behind for the file system control view; its constructor only builds the elements declared
 * in the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// Interaction logic for FileSystemView.xaml
    /// </summary>
    public partial class FileSystemView : UserControl
    {
        public FileSystemView()
        {
            InitializeComponent();
        }
    }
}
