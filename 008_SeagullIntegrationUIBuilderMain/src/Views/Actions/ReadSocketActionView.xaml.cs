/*
 * Code-behind for the read-socket action view; its constructor only loads the XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for ReadSocketActionView.xaml
    /// </summary>
    public partial class ReadSocketActionView : UserControl
    {
        public ReadSocketActionView()
        {
            InitializeComponent();
        }
    }
}
