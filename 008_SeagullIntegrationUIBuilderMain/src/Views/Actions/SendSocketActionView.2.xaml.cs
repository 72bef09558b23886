using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for SendSocketActionView.xaml
    /// </summary>
    public partial class SendSocketActionView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SendSocketActionView"/> class.
        /// </summary>
        public SendSocketActionView()
        {
            // The view has no logic of its own; everything is laid out in the XAML.
            InitializeComponent();
        }
    }
}
