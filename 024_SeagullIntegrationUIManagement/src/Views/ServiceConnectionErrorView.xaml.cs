using System.Windows.Controls;

namespace Seagull.IntegrationUI.Management.Views
{
    /// <summary>
    /// The page shown while the integration service does not answer.
    /// </summary>
    public partial class ServiceConnectionErrorView : UserControl
    {
        public ServiceConnectionErrorView()
        {
            InitializeComponent();
        }
    }
}
