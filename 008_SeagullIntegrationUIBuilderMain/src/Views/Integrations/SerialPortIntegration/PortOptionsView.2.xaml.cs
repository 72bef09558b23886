using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.SerialPortIntegration
{
    /// <summary>
    /// Interaction logic for PortOptionsView.xaml
    /// </summary>
    public partial class PortOptionsView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PortOptionsView"/> class.
        /// </summary>
        public PortOptionsView()
        {
            // The view has no logic of its own; everything is laid out in the XAML.
            InitializeComponent();
        }
    }
}
