/*
 * Code-behind for the IntegrationEventDataView user control; its constructor only loads the
 * XAML-defined layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations
{
    /// <summary>
    /// Interaction logic for IntegrationEventDataView.xaml
    /// </summary>
    public partial class IntegrationEventDataView : UserControl
    {
        public IntegrationEventDataView()
        {
            InitializeComponent();
        }
    }
}
