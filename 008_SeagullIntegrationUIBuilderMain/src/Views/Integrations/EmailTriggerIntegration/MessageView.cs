namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.EmailTriggerIntegration
{
    /// <summary>
    /// Interaction logic for MessageView.xaml
    /// </summary>
    public partial class MessageView
    {
        /// <summary>
        /// Initializes an instance of a <see cref="MessageView"/>.
        /// </summary>
        public MessageView()
        {
            // Loads the XAML-defined content for this email message view.
            InitializeComponent();
        }
    }
}
