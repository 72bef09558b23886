using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for DelayActionView.xaml
    /// </summary>
    public partial class DelayActionView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; bindings and logic come from the view model paired with this view.
        /// </summary>
        public DelayActionView()
        {
            InitializeComponent();
        }
    }
}
