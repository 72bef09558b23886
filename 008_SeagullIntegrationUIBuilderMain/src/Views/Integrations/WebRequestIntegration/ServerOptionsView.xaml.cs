/*
 * WPF user control code-behind; its constructor only calls InitializeComponent, which loads the
 * layout defined in the matching XAML.
 */
using System.Windows.Controls;

using DevExpress.Xpf.Core;


namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.WebRequestIntegration
{
    /// <summary>
    /// Interaction logic for ServerOptionsView.xaml
    /// </summary>
    public partial class ServerOptionsView : UserControl
    {
        public ServerOptionsView()
        {
            InitializeComponent();
        }
    }
}
