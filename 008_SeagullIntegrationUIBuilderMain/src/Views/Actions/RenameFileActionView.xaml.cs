using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for RenameFileActionView.xaml
    /// </summary>
    public partial class RenameFileActionView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; bindings and logic come from the view model paired with this view.
        /// </summary>
        public RenameFileActionView()
        {
            InitializeComponent();
        }
    }
}
