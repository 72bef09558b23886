namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.DatabaseIntegration
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for EventDataView.xaml
    /// </summary>
    public partial class EventDataView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventDataView" /> class.
        /// </summary>
        public EventDataView()
        {
            // InitializeComponent loads the XAML and wires its named elements; they are null until
            // this call.
            this.InitializeComponent();
        }
    }
}
