/*
 * Code-behind that only loads the account or group view's XAML layout.
 */
using System.Windows.Controls;

namespace Seagull.Administration.Module.Security.Views
{
    public partial class SecurityPrincipalView : UserControl
    {
        public SecurityPrincipalView()
        {
            InitializeComponent();
        }
    }
}
