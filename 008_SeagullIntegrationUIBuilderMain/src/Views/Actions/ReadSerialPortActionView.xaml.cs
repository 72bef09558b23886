namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for ReadSerialPortActionView.xaml
    /// </summary>
    public partial class ReadSerialPortActionView
    {
        public ReadSerialPortActionView()
        {
            // Builds the controls declared in ReadSerialPortActionView.xaml.
            InitializeComponent();
        }
    }
}
