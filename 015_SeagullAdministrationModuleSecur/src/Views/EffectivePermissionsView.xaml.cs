/*
 * Code-behind that only loads the effective permissions view's XAML layout.
 */
using System.Windows.Controls;

namespace Seagull.Administration.Module.Security.Views
{
    public partial class EffectivePermissionsView : UserControl
    {
        public EffectivePermissionsView()
        {
            InitializeComponent();
        }
    }
}
