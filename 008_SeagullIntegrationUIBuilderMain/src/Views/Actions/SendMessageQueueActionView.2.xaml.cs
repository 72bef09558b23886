/*
 * Code-behind for the send-message-queue action view; its constructor only loads the XAML-defined
 * content.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    using System.Windows.Controls;
    

    /// <summary>
    /// Interaction logic for SendMessageQueueActionView.xaml
    /// </summary>
    public partial class SendMessageQueueActionView : UserControl
    {
        public SendMessageQueueActionView()
        {
            InitializeComponent();
        }
    }
}
