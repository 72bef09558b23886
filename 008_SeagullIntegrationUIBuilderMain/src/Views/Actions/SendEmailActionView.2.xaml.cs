/*
 * Code-behind for the send-email action view; its constructor builds the control from its XAML
 * markup.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    using System.Windows.Controls;

    /// <summary>
    ///     Interaction logic for SendEmailActionView.xaml
    /// </summary>
    public partial class SendEmailActionView : UserControl
    {
        public SendEmailActionView()
        {
            this.InitializeComponent();
        }
    }
}
