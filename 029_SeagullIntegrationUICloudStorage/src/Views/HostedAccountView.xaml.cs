/*
 * Code-behind for the hosted account view; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.CloudStorage.Views
{
    public partial class HostedAccountView : UserControl
    {
        public HostedAccountView()
        {
            this.InitializeComponent();
        }
    }
}
