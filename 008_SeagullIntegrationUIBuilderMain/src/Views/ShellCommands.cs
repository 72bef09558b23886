/*
 * Declares the shell's routed commands, each with display text, a Name and ShellCommands as owner.
 * ShellView dispatches a command by its Name to the view model's ExecuteName method and
 * CanExecuteName property.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views
{
   using System.Windows.Input;

   public static class ShellCommands
   {
      public static readonly RoutedUICommand New = new RoutedUICommand("New", "New", typeof(ShellCommands));

      public static readonly RoutedUICommand Open = new RoutedUICommand("Open", "Open", typeof(ShellCommands));

      public static readonly RoutedUICommand Save = new RoutedUICommand("Save", "Save", typeof(ShellCommands));

      /// <summary>
      /// The Name has no space, unlike the text "Save As", so it forms the member name
      /// ExecuteSaveAs.
      /// </summary>
      public static readonly RoutedUICommand SaveAs = new RoutedUICommand("Save As", "SaveAs", typeof(ShellCommands));

      public static readonly RoutedUICommand Close = new RoutedUICommand("Close", "Close", typeof(ShellCommands));

      public static readonly RoutedUICommand Exit = new RoutedUICommand("Exit", "Exit", typeof(ShellCommands));

      public static readonly RoutedUICommand Undo = new RoutedUICommand("Undo", "Undo", typeof(ShellCommands));

      public static readonly RoutedUICommand Redo = new RoutedUICommand("Redo", "Redo", typeof(ShellCommands));

      /// <summary>
      /// The button shows "Deploy", but dispatch looks for ExecuteDeployOnSchedule and
      /// CanExecuteDeployOnSchedule.
      /// </summary>
      public static readonly RoutedUICommand DeployOnSchedule = new RoutedUICommand("Deploy", "DeployOnSchedule", typeof(ShellCommands));

      public static readonly RoutedUICommand NewIntegration = new RoutedUICommand("New Integration", "NewIntegration", typeof(ShellCommands));

      public static readonly RoutedUICommand NewAction = new RoutedUICommand("New Action", "NewAction", typeof(ShellCommands));

      public static readonly RoutedUICommand NewActionGroup = new RoutedUICommand("New Action Group", "NewActionGroup", typeof(ShellCommands));

      public static readonly RoutedUICommand TestIntegration = new RoutedUICommand("Test Integration", "TestIntegration", typeof(ShellCommands));

      public static readonly RoutedUICommand TestAction = new RoutedUICommand("Test Action", "TestAction", typeof(ShellCommands));

      public static readonly RoutedUICommand Manage = new RoutedUICommand("Manage", "Manage", typeof(ShellCommands));

      public static readonly RoutedUICommand LaunchApplication = new RoutedUICommand("Launch", "LaunchApplication", typeof(ShellCommands));
   }
}
