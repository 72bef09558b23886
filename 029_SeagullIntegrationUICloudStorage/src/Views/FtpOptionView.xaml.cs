namespace Seagull.IntegrationUI.CloudStorage.Views
{
    using System.Windows.Controls;

    public partial class FtpOptionView : UserControl
    {
        public FtpOptionView()
        {
            // Builds the control from its XAML markup before it is shown.
            InitializeComponent();
        }
        
    }
}
