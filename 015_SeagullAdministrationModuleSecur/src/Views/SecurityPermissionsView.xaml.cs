using System.Windows.Controls;

namespace Seagull.Administration.Module.Security.Views
{
    /// <summary>
    /// Interaction logic for SecurityPermissionsView.xaml
    /// </summary>
    public partial class SecurityPermissionsView : UserControl
    {
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public SecurityPermissionsView()
        {
            // Caliburn.Micro binds the named elements to the view model by convention.
            InitializeComponent();
        }
    }
}
