/*
 * Code-behind for the add-location combo box; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.CloudStorage.Views.Controls
{
    public partial class AddLocationComboBoxView : UserControl
    {
        public AddLocationComboBoxView()
        {
            this.InitializeComponent();
        }
    }
}
