/*
 * Code-behind for the socket options view; the constructor only loads the XAML-defined layout
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using BarTender.Services.Integrations.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.SocketIntegration
{
    /// <summary>
    /// Interaction logic for SocketOptionsView.xaml
    /// </summary>
    public partial class SocketOptionsView : UserControl
    {
        public SocketOptionsView()
        {
            InitializeComponent();
        }
    }
}
