/*
 * Code-behind for the new-integration wizard window; Cancel sets DialogResult to false, which
 * closes a window opened with ShowDialog and reports cancellation to the caller.
 */
using System.Windows;
using DevExpress.Xpf.Core;

namespace Seagull.IntegrationUI.Builder.Main.Views.Wizards.NewIntegrationWizard
{
    /// <summary>
    /// Interaction logic for NewIntegrationWizardView.xaml
    /// </summary>
    public partial class NewIntegrationWizardView : DXWindow
    {
        public NewIntegrationWizardView()
        {
            InitializeComponent();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
