/*
 * Code-behind for the add-account popup; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.CloudStorage.Views
{
    public partial class AddAccountPopupView : UserControl
    {
        public AddAccountPopupView()
        {
            this.InitializeComponent();
        }
    }
}
