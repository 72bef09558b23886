namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations
{
    /// <summary>
    /// Interaction logic for IntegrationEventDataView.xaml
    /// </summary>
    public partial class IntegrationEventDataView
    {
        /// <summary>
        /// Initializes an instance of a <see cref="IntegrationEventDataView"/>.
        /// </summary>
        public IntegrationEventDataView()
        {
            // Loads the XAML-defined content for this integration event data view.
            InitializeComponent();
        }        
    }
}
