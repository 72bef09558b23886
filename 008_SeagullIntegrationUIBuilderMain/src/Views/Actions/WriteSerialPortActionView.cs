namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for WriteSerialPortActionView.xaml
    /// </summary>
    public partial class WriteSerialPortActionView
    {
        /// <summary>
        /// Initializes an instance of a <see cref="WriteSerialPortActionView"/>.
        /// </summary>
        public WriteSerialPortActionView()
        {
            // Loads the XAML-defined content for this view.
            InitializeComponent();
        }
    }
}
