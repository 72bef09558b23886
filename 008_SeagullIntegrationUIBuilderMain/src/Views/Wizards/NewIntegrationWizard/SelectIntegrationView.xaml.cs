/*
 * Code-behind for a list view in the new-integration wizard.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Wizards.NewIntegrationWizard
{
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for SelectIntegrationView.xaml
    /// </summary>
    public partial class SelectIntegrationView : UserControl
    {
        public SelectIntegrationView()
        {
            this.InitializeComponent();
        }

        private void IntegrationListBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var lb = sender as ListBox;
            if (lb != null)
            {
                // When the list gains keyboard focus with nothing selected, its first item is
                // selected, so arrow keys and Enter act on a real item. An existing selection is
                // left unchanged.
                if (lb.SelectedItem == null && lb.HasItems)
                {
                    lb.SelectedItem = lb.Items[0];
                }
            }
        }
    }
}
