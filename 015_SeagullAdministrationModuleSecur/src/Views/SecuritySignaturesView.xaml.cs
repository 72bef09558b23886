/*
 * Code-behind that only loads the signatures settings view's XAML layout.
 */
using System.Windows.Controls;

namespace Seagull.Administration.Module.Security.Views
{
    public partial class SecuritySignaturesView : UserControl
    {
        public SecuritySignaturesView()
        {
            InitializeComponent();
        }
    }
}
