namespace Seagull.Administration.Module.IntegrationService.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : UserControl
    {
        public MainView()
        {
            // The ContentControl named MainPageConductorViewModel is bound by Caliburn.Micro to
            // the matching view model property.
            InitializeComponent();
        }
    }
}
