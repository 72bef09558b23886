/*
 * Code-behind for the send-message-queue action view; the constructor only loads its XAML through
 * InitializeComponent.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    using System.Windows.Controls;

    public partial class SendMessageQueueActionView : UserControl
    {
        #region Constructors

        public SendMessageQueueActionView()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
