using System.Windows.Controls;

namespace Seagull.IntegrationUI.Messaging.Views
{
    /// <summary>
    /// The integration messages as they arrive, newest first.
    /// </summary>
    public partial class MessagesView : UserControl
    {
        public MessagesView()
        {
            InitializeComponent();
        }
    }
}
