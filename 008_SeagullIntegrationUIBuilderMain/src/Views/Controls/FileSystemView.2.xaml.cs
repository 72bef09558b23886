/*
 * Code-behind for the file system control; its constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    public partial class FileSystemView : UserControl
    {
        #region lifecycle methods

        public FileSystemView()
        {
            InitializeComponent();
        }
        #endregion lifecycle methods
    }
}
