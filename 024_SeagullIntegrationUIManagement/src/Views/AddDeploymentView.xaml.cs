/*
 * Code-behind for the add-deployment dialog. It validates the form before closing with
 * DialogResult true. The source path must be non-blank, exist in the repository and end in .btin
 * or .tl. At least one target server is required, and, when retrying is enabled, positive retry
 * count and interval. Each failure shows an error box, focuses the offending control and leaves
 * the dialog open. On unload, focus returns to the owner window.
 */
using System.Windows;
using System.Windows.Controls;
using Seagull.IntegrationUI.Management.Properties;
using Seagull.Repository;

namespace Seagull.IntegrationUI.Management.Views
{
    /// <summary>
    /// Interaction logic for AddDeploymentView.xaml
    /// </summary>
    public partial class AddDeploymentView : Window
    {      
        public AddDeploymentView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Checks run top to bottom and the first failure returns, so only one error box is shown
        /// per click.
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(SourcePath.Text))
            {
                MessageBox.Show(Properties.Resources.Deployment_IntegrationFile_Empty, Properties.Resources.MessageHeader,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                SourcePath.Focus();
                return;
            }

            try
            {
                // Unpublished library files are allowed so they count as found here instead of
                // failing the lookup.
                var integrationFile = RepositoryFile.FromPath(SourcePath.Text,
                    new RepositorySettings
                    {
                        // Allow asking for unpublished files.  That way, we can give a better error message, below.
                        Librarian = new LibrarianSettings { AllowUnpublishedFiles = true }
                    });

                if (integrationFile == null || !integrationFile.Exists())
                {
                    var message = string.Format(Properties.Resources.IntegrationFile_NotFound, SourcePath.Text);
                    MessageBox.Show(message, Properties.Resources.MessageHeader,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    SourcePath.Focus();
                    return;
                }
                else if (!integrationFile.FullName.EndsWith(".btin") && !integrationFile.FullName.EndsWith(".tl"))
                {
                    var message = string.Format(Properties.Resources.IntegrationFile_ExtNotValid, SourcePath.Text);
                    MessageBox.Show(message, Properties.Resources.MessageHeader,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    SourcePath.Focus();
                    return;
                }
            }
            catch (System.Exception ex)
            {
                var message = string.Format(Properties.Resources.IntegrationFile_NotFoundWithDetails, SourcePath.Text, ex.Message);
                MessageBox.Show(message, Properties.Resources.MessageHeader,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                SourcePath.Focus();
                return;
            }

            if (TargetServers.Items.Count == 0)
            {
                MessageBox.Show(Properties.Resources.Deployment_TargetServer_Invalid, Properties.Resources.MessageHeader,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                AddTargetServerButton.Focus();
                return;
            }

            // IsChecked is nullable, so the retry checks run only when the box is explicitly
            // checked; a retry count of 0 is then rejected.
            if (RetryDeploymentCheckBox.IsChecked == true &&
                DeploymentRetriesSpinEdit.Value <= 0)
            {
                MessageBox.Show(Properties.Resources.Deployment_DeploymentRetries_Invalid, Properties.Resources.MessageHeader,
                      MessageBoxButton.OK, MessageBoxImage.Error);
                DeploymentRetriesSpinEdit.Focus();
                return;
            }

            if (RetryDeploymentCheckBox.IsChecked == true &&
                TimeBetweenRetriesSpinEdit.Value <= 0)
            {
                MessageBox.Show(Properties.Resources.Deployment_TimeBetweenRetries_Invalid, Properties.Resources.MessageHeader,
                      MessageBoxButton.OK, MessageBoxImage.Error);
                TimeBetweenRetriesSpinEdit.Focus();
                return;
            }
            // Reached only after every check passes; setting DialogResult closes a window shown
            // with ShowDialog and reports true to its caller.
            DialogResult = true;
        }

        /// <summary>
        /// Hands focus back to the owner window once the dialog is gone; a dialog without an owner
        /// skips this.
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Owner != null)
            {
                Owner.Focus();
            }
        }
    }
}
