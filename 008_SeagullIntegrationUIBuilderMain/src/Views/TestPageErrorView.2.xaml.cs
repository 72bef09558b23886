/*
 * Code-behind for the test page error view; its constructor only loads the layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views
{
    /// <summary>
    /// Interaction logic for TestPageErrorView.xaml
    /// </summary>
    public partial class TestPageErrorView : UserControl
    {
        public TestPageErrorView()
        {
            InitializeComponent();
        }
    }
}
