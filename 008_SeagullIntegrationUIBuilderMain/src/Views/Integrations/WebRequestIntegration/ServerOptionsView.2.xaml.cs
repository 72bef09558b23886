using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.WebRequestIntegration
{
    /// <summary>
    /// Interaction logic for ServerOptionsView.xaml
    /// </summary>
    public partial class ServerOptionsView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerOptionsView"/> class.
        /// </summary>
        public ServerOptionsView()
        {
            // The service name box binds through the DataContext, which the view model supplies.
            InitializeComponent();
        }
    }
}
