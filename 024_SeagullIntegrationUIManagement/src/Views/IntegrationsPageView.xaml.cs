using System.Windows.Controls;

namespace Seagull.IntegrationUI.Management.Views
{
    /// <summary>
    /// The page of one integration: the integration, its actions and its messages.
    /// </summary>
    public partial class IntegrationsPageView : UserControl
    {
        public IntegrationsPageView()
        {
            InitializeComponent();
        }
    }
}
