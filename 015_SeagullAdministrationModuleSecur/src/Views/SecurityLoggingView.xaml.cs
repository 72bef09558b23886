/*
 * Code-behind that only loads the security logging view's XAML layout.
 */
using System.Windows.Controls;

namespace Seagull.Administration.Module.Security.Views
{
    public partial class SecurityLoggingView : UserControl
    {
        public SecurityLoggingView()
        {
            InitializeComponent();
        }
    }
}
