/*
 * Code-behind for the serial-port read action view; the constructor only loads the XAML-defined
 * layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for ReadSerialPortActionView.xaml
    /// </summary>
    public partial class ReadSerialPortActionView : UserControl
    {
        public ReadSerialPortActionView()
        {
            InitializeComponent();
        }
    }
}
