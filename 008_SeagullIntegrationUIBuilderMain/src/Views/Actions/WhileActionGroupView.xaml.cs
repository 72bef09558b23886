using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for WhileActionGroupView.xaml
    /// </summary>
    public partial class WhileActionGroupView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; bindings and logic come from the view model paired with this view.
        /// </summary>
        public WhileActionGroupView()
        {
            InitializeComponent();
        }
    }
}
