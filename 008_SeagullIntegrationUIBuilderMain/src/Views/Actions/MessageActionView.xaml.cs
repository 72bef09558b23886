/*
 * WPF user control code-behind; the constructor only loads the layout defined in its XAML.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    public partial class MessageActionView : System.Windows.Controls.UserControl
    {
        public MessageActionView()
        {
            this.InitializeComponent();
        }
    }
}
