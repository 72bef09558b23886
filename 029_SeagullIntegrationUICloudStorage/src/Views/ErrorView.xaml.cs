namespace Seagull.IntegrationUI.CloudStorage.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for Error View.xaml
    /// </summary>
    public partial class ErrorView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorView"/> class.
        /// </summary>
        public ErrorView()
        {
            // Builds the control from its XAML markup; named elements do not exist before this
            // call.
            this.InitializeComponent();
        }
    }
}
