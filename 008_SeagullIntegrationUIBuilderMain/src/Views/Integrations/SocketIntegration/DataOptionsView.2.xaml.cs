/*
 * Code-behind for the socket integration data options view. It only loads the XAML.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.SocketIntegration
{
    public partial class DataOptionsView : UserControl
    {
        public DataOptionsView()
        {
            InitializeComponent();
        }
    }
}
