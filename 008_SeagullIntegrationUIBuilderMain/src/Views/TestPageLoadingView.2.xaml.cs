/*
 * Code-behind for the test page loading view. Its constructor only loads the control's XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Seagull.IntegrationUI.Builder.Main.Views
{
    /// <summary>
    /// Interaction logic for TestPageLoadingView.xaml
    /// </summary>
    public partial class TestPageLoadingView : UserControl
    {
        public TestPageLoadingView()
        {
            InitializeComponent();
        }
    }

}
