/*
 * Code-behind for ResponseOptionsView; its constructor only loads the content defined in its XAML
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.SerialPortIntegration
{
    /// <summary>
    /// Interaction logic for ResponseOptionsView.xaml
    /// </summary>
    public partial class ResponseOptionsView : UserControl
    {
        public ResponseOptionsView()
        {
            InitializeComponent();           
        }
    }
}
