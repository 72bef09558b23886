/*
 * Code-behind for a WPF user control that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Seagull.Administration.Module.Security.Views
{
    public partial class SecurityStorageView : UserControl
    {
        public SecurityStorageView()
        {
            InitializeComponent();
        }
    }
}
