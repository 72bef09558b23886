using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations
{
    /// <summary>
    /// Integration control to select integration general options.
    /// </summary>
    public partial class IntegrationGeneralOptionsView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationGeneralOptionsView"/> class.
        /// </summary>
        public IntegrationGeneralOptionsView()
        {
            // The view has no code of its own; its content and bindings come from the XAML.
            InitializeComponent();
        }
    }
}
