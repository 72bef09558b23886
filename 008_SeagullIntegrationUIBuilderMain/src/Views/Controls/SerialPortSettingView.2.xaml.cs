/*
 * Code-behind for a partial view that only loads its XAML-defined components.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    public partial class SerialPortSettingView
    {
        public SerialPortSettingView()
        {
            InitializeComponent();
        }
    }
}
