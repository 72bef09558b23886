/*
 * Code-behind that only loads the view's XAML layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace Seagull.Administration.Module.WindowsServices.Views
{
    public partial class MainView : UserControl
    {
        public MainView()
        {
            InitializeComponent();
        }
    }
}
