/*
 * WPF user control code-behind whose constructor just loads the XAML-declared content.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views
{
    public partial class TestPageView : System.Windows.Controls.UserControl
    {
        public TestPageView()
        {
            this.InitializeComponent();
        }
    }
}
