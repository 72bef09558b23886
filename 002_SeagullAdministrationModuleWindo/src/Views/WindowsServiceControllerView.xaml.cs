/*
 * Code-behind with no logic; constructing it just runs InitializeComponent to load the
 * markup-defined layout.
 */
using System.Windows.Controls;

namespace Seagull.Administration.Module.WindowsServices.Views
{
    public partial class WindowsServiceControllerView : UserControl
    {
        public WindowsServiceControllerView()
        {
            InitializeComponent();
        }
    }
}
