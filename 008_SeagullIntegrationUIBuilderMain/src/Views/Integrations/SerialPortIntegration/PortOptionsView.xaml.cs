/*
 * WPF user control code-behind that adds no logic of its own; its constructor only loads and
 * connects the layout defined in XAML.
 */
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;

using Seagull.BarTender.Print;

using DevExpress.Xpf.LayoutControl;


namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.SerialPortIntegration
{
    /// <summary>
    /// Interaction logic for PortOptionsView.xaml
    /// </summary>
    public partial class PortOptionsView : UserControl
    {
        public PortOptionsView()
        {
            InitializeComponent();
        }
    }
}
