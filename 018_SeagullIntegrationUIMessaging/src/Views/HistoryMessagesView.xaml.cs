using System.Windows.Controls;

namespace Seagull.IntegrationUI.Messaging.Views
{
    /// <summary>
    /// The stored messages of the watched services, limited to the chosen integration.
    /// </summary>
    public partial class HistoryMessagesView : UserControl
    {
        public HistoryMessagesView()
        {
            InitializeComponent();
        }
    }
}
