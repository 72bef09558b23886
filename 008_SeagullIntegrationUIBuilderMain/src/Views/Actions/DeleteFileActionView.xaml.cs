using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for DeleteFileActionView.xaml
    /// </summary>
    public partial class DeleteFileActionView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; bindings come from the view model paired with this view.
        /// </summary>
        public DeleteFileActionView()
        {
            InitializeComponent();
        }
    }
}
