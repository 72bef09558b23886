using System.Windows.Controls;

namespace Seagull.IntegrationUI.Management.Views
{
    /// <summary>
    /// The deployment page; by Caliburn.Micro naming convention the buttons call the view model's
    /// Deploy and ViewDeployedIntegrations and the check box binds IsInteractive.
    /// </summary>
    public partial class MainDeploymentView : UserControl
    {
        public MainDeploymentView()
        {
            InitializeComponent();
        }
    }
}
