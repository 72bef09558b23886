/*
 * Code-behind with no logic of its own; the constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace Seagull.Administration.Module.WindowsServices.Views
{
    public partial class RegionalSettingsView : UserControl
    {
        public RegionalSettingsView()
        {
            InitializeComponent();
        }
    }
}
