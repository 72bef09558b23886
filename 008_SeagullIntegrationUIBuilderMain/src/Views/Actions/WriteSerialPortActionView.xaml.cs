/*
 * Code-behind for the WriteSerialPortActionView user control; its constructor only loads the
 * XAML-defined layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for WriteSerialPortActionView.xaml
    /// </summary>
    public partial class WriteSerialPortActionView : UserControl
    {
        public WriteSerialPortActionView()
        {
            InitializeComponent();
        }
    }
}
