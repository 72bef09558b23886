/*
 * Code-behind for the copy-file action view; it only builds the layout defined in XAML.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for CopyFileActionView.xaml
    /// </summary>
    public partial class CopyFileActionView : UserControl
    {
        public CopyFileActionView()
        {
            InitializeComponent();
        }
    }
}
