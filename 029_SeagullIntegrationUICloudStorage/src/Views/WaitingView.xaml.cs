namespace Seagull.IntegrationUI.CloudStorage.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for Waiting View.xaml
    /// </summary>
    public partial class WaitingView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WaitingView"/> class.
        /// </summary>
        public WaitingView()
        {
            // Builds the control from its XAML markup; named elements do not exist before this
            // call.
            this.InitializeComponent();
        }
    }
}
