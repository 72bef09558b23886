using System.Windows.Controls;

namespace Seagull.IntegrationUI.Management.Views.IntegrationFile
{
    /// <summary>
    /// Interaction logic for DetailView.xaml
    /// </summary>
    public partial class DetailView : UserControl
    {
        /// <summary>
        /// By Caliburn.Micro naming convention, the Start and Stop buttons bind to the view model's
        /// Start and Stop methods and their CanStart/CanStop guards.
        /// </summary>
        public DetailView()
        {
            InitializeComponent();
        }
    }
}
