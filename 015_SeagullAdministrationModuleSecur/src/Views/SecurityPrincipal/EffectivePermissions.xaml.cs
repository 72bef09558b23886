/*
 * Code-behind for a WPF user control whose content comes wholly from its XAML markup, with no
 * logic of its own.
 */
namespace Seagull.Administration.Module.Security.Views.SecurityPrincipal {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for EffectivePermissions.xaml
    /// </summary>
    public partial class EffectivePermissions : UserControl {
        public EffectivePermissions() {
            // Loads the XAML markup; named elements from the markup are null until this runs.
            this.InitializeComponent();
        }
    }
}
