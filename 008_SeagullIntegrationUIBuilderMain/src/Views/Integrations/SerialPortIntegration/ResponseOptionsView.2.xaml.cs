/*
 * Code-behind for the serial-port response options view; its constructor only loads the XAML
 * layout.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.SerialPortIntegration
{
    /// <summary>
    /// Interaction logic for ResponseOptionsView.xaml
    /// </summary>
    public partial class ResponseOptionsView : UserControl
    {
        #region Constructors (1)

        public ResponseOptionsView()
        {
            InitializeComponent();
        }

        #endregion Constructors
    }
}
