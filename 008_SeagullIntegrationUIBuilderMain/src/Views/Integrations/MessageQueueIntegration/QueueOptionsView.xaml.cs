using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.MessageQueueIntegration
{
    /// <summary>
    /// Interaction logic for QueueOptionsView.xaml
    /// </summary>
    public partial class QueueOptionsView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; the view is bound to the message queue integration's view model.
        /// </summary>
        public QueueOptionsView()
        {
            InitializeComponent();
        }
    }
}
