/*
 * Checks the user's input for a new deployment plan, then hands the work to its view model.
 * OK_Click runs its checks in a fixed order: plan name, source path, that the path resolves to an
 * existing .btin repository file, at least one target server, and retry values when retries are
 * on. It stops at the first failure, showing an error box and focusing the control at fault. Only
 * after a permission check does it call AddDeploymentPlan on the DataContext. On unload, focus
 * goes back to the owner window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Seagull.IntegrationUI.Management.ViewModels;
using Seagull.Repository;
using Seagull.Wpf;
using Seagull.IntegrationUI.Management.Utilities;

namespace Seagull.IntegrationUI.Management.Views
{
  /// <summary>
  /// Interaction logic for AddDeploymentPlanView.xaml
  /// </summary>
  public partial class AddDeploymentPlanView : Window
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AddDeploymentPlanView" /> class.
    /// </summary>
    public AddDeploymentPlanView()
    {
      // The height is set after InitializeComponent, so it overrides whatever the XAML sets.
      this.InitializeComponent();
      // Prevent UI from resizing itself when it contains too much content
      Height = 250;
    }

    /// <summary>
    /// Handles the Click event of the OK control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void OK_Click(object sender, RoutedEventArgs e)
    {
      if (string.IsNullOrWhiteSpace(PlanName.Text))
      {
        MessageBox.Show(Properties.Resources.Deployment_PlanName_Empty, Properties.Resources.MessageHeader, MessageBoxButton.OK, MessageBoxImage.Error);
        PlanName.Focus();
        return;
      }

      if (string.IsNullOrWhiteSpace(SourcePath.Text))
      {
        MessageBox.Show(Properties.Resources.Deployment_Plan_IntegrationFile_Empty, Properties.Resources.MessageHeader, MessageBoxButton.OK, MessageBoxImage.Error);
        SourcePath.Focus();
        return;
      }

      try
      {
        // Unpublished files are allowed, so a file that is not yet published can still be chosen.
        // Errors thrown while resolving the path are handled by the catch below.
        var integrationFile = RepositoryFile.FromPath(SourcePath.Text, new RepositorySettings { Librarian = new LibrarianSettings { AllowUnpublishedFiles = true } });
        if (integrationFile == null || !integrationFile.Exists())
        {
          var message = string.Format(Properties.Resources.IntegrationFile_NotFound, SourcePath.Text);
          MessageBox.Show(message, Properties.Resources.MessageHeader, MessageBoxButton.OK, MessageBoxImage.Error);
          SourcePath.Focus();
          return;
        }
        // The check runs on the resolved FullName rather than the typed text, and it is
        // case-sensitive, so "Plan.BTIN" is rejected.
        if (!integrationFile.FullName.EndsWith(".btin"))
        {
          var message = string.Format(Properties.Resources.IntegrationFile_ExtNotValid, SourcePath.Text);
          MessageBox.Show(message, Properties.Resources.MessageHeader, MessageBoxButton.OK, MessageBoxImage.Error);
          SourcePath.Focus();
          return;
        }
      }
      catch (Exception ex)
      {
        // Any exception from resolving the file or from Exists() lands here. Its message is shown
        // and the dialog stays open.
        var message = string.Format(Properties.Resources.IntegrationFile_NotFoundWithDetails, SourcePath.Text, ex.Message);
        MessageBox.Show(message, Properties.Resources.MessageHeader, MessageBoxButton.OK, MessageBoxImage.Error);
        SourcePath.Focus();
        return;
      }

      if (0 == TargetServers.Items.Count)
      {
        MessageBox.Show(Properties.Resources.Deployment_TargetServer_Invalid, Properties.Resources.MessageHeader, MessageBoxButton.OK, MessageBoxImage.Error);
        AddTargetServerButton.Focus();
        return;
      }

      // IsChecked is nullable, so comparing with true treats an indeterminate check box as
      // unchecked and skips both retry checks.
      if (RetryDeploymentCheckBox.IsChecked == true && DeploymentRetriesSpinEdit.Value <= 0)
      {
        MessageBox.Show(Properties.Resources.Deployment_DeploymentRetries_Invalid, Properties.Resources.MessageHeader, MessageBoxButton.OK, MessageBoxImage.Error);
        DeploymentRetriesSpinEdit.Focus();
        return;
      }

      if (RetryDeploymentCheckBox.IsChecked == true && TimeBetweenRetriesSpinEdit.Value <= 0)
      {
        MessageBox.Show(Properties.Resources.Deployment_TimeBetweenRetries_Invalid, Properties.Resources.MessageHeader, MessageBoxButton.OK, MessageBoxImage.Error);
        TimeBetweenRetriesSpinEdit.Focus();
        return;
      }

      // A failed permission check closes the dialog with false instead of leaving it open for
      // edits, and this method shows no message of its own.
      if (!Utility.HasPermissionToDeploy(SourcePath.Text))
      {
        DialogResult = false;
        return;
      }

      BusyCursor.Wait();
      
      var viewModel = (AddDeploymentPlanViewModel)DataContext;

      if (viewModel != null)
      {
        // If the view model is null, or AddDeploymentPlan returns false or null, DialogResult
        // stays unset and the dialog stays open.
        var dialogResult = viewModel.AddDeploymentPlan();
        if (dialogResult.HasValue && dialogResult.Value)
        {
          DialogResult = true;
        }
      }
    }

    /// <summary>
    /// Handles the Unloaded event of the Window control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void Window_Unloaded(object sender, RoutedEventArgs e)
    {
      // Owner is null when the dialog was shown without an owner, so there is no window to give
      // focus back to.
      if (Owner != null)
      {
        Owner.Focus();
      }
    }
  }
}
