using System.Windows.Input;
using Resources = Seagull.IntegrationUI.Builder.Main.Properties.Resources;
namespace Seagull.IntegrationUI.Builder.Main.Views
{
    /// <summary>
    /// Specialized <see cref="System.Windows.Input.RoutedCommand"/> instances to supplement the <see cref="System.Windows.Input.ApplicationCommands"/>, <see cref="System.Windows.Input.NavigationCommands"/> and <see cref="System.Windows.Input.ComponentCommands"/> classes.
    /// </summary>
    public static class CustomCommands
    {
        /// <summary>
        /// Gets a command for exiting the program.
        /// </summary>
        /// <value>The exit.</value>
        public static readonly RoutedUICommand Exit = new RoutedUICommand("Exit", "Exit", typeof(CustomCommands), new InputGestureCollection { new KeyGesture(Key.F4, ModifierKeys.Alt) });

        /// <summary>
        /// No gesture is attached, so this runs through command sources bound to this field. Its
        /// text is the same literal as its name.
        /// </summary>
        public static readonly RoutedUICommand TestIntegration = new RoutedUICommand("TestIntegration", "TestIntegration", typeof(CustomCommands));

        /// <summary>
        /// Same as TestIntegration: no gesture, and the text is the name literal.
        /// </summary>
        public static readonly RoutedUICommand TestAction = new RoutedUICommand("TestAction", "TestAction", typeof(CustomCommands));

        /// <summary>
        /// Gets a command for opening the integration builder wizard.
        /// </summary>
        /// <value>The new integration.</value>
        public static readonly RoutedUICommand NewIntegration = new RoutedUICommand("NewIntegration", "NewIntegration", typeof(CustomCommands));

        /// <summary>
        /// Gets a command for opening the integration builder wizard with a particular page specified.
        /// </summary>
        /// <value>The new specified integration.</value>
        public static readonly RoutedUICommand NewSpecifiedIntegration = new RoutedUICommand("NewSpecifiedIntegration", "NewSpecifiedIntegration", typeof(CustomCommands));

        /// <summary>
        /// Has no gesture; bindings must reference this field, since matching is by instance, not
        /// by name.
        /// </summary>
        public static readonly RoutedUICommand NewActionGroup = new RoutedUICommand("NewActionGroup", "NewActionGroup", typeof(CustomCommands));

        /// <summary>
        /// Gets a command for opening the action builder wizard.
        /// </summary>
        /// <value>The new action.</value>
        public static readonly RoutedUICommand NewAction = new RoutedUICommand("NewAction", "NewAction", typeof(CustomCommands));

        /// <summary>
        /// Has no gesture; its text is the name literal.
        /// </summary>
        public static readonly RoutedUICommand NewPrintDocumentAction = new RoutedUICommand("NewPrintDocumentAction", "NewPrintDocumentAction", typeof(CustomCommands));

        /// <summary>
        /// The ribbon's "Transform" button. Has no gesture; its text is the name literal.
        /// </summary>
        public static readonly RoutedUICommand NewTransformAction = new RoutedUICommand("NewTransformAction", "NewTransformAction", typeof(CustomCommands));

        /// <summary>
        /// The ribbon's "Integrations" button. Has no gesture; its text is the name literal.
        /// </summary>
        public static readonly RoutedUICommand ManageIntegrations = new RoutedUICommand("ManageIntegrations", "ManageIntegrations", typeof(CustomCommands));

        /// <summary>
        /// The ribbon's "Deployments" button. Has no gesture; its text is the name literal.
        /// </summary>
        public static readonly RoutedUICommand ManageDeployments = new RoutedUICommand("ManageDeployments", "ManageDeployments", typeof(CustomCommands));

        /// <summary>
        /// Takes a <see cref="global::System.String"/> that points to the LibraryRelativeFilePath of the file to open.
        /// </summary>
        /// <value>The most recently used file path to open.</value>
        public static readonly RoutedUICommand ShowMruAction = new RoutedUICommand("ShowMruAction", "ShowMruAction", typeof(CustomCommands));

        /// <summary>
        /// Gets a command for opening the action builder wizard with a particular action specific page specified.
        /// </summary>
        /// <value>The new specified action.</value>
        public static readonly RoutedUICommand NewSpecifiedAction = new RoutedUICommand("NewSpecifiedAction", "NewSpecifiedAction", typeof(CustomCommands));

        /// <summary>
        /// Gets a command for opening the deploy action builder page.
        /// </summary>
        /// <value>The deploy on schedule command.</value>
        public static readonly RoutedUICommand DeployOnSchedule = new RoutedUICommand("DeployOnSchedule", "DeployOnSchedule", typeof(CustomCommands));

        /// <summary>
        /// Gets a command for exchanging the position of two actions in a container.
        /// </summary>
        /// <value>The move up command.</value>
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand(ComponentCommands.MoveUp.Text, "MoveUp", typeof(CustomCommands), new InputGestureCollection { new KeyGesture(Key.Up, ModifierKeys.Alt) });

        /// <summary>
        /// Gets a command for exchanging the position of two actions in a container.
        /// </summary>
        /// <value>The move down command.</value>
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand(ComponentCommands.MoveDown.Text, "MoveDown", typeof(CustomCommands), new InputGestureCollection { new KeyGesture(Key.Down, ModifierKeys.Alt) });

        /// <summary>
        /// Gets a command for creating a duplicated <see cref="System.Windows.DependencyObject"/>.
        /// </summary>
        /// <value>The duplicate command.</value>
        public static readonly RoutedUICommand Duplicate = new RoutedUICommand(Resources.CustomCommands_Duplicate_Text, "Duplicate", typeof(CustomCommands), new InputGestureCollection { new KeyGesture(Key.D, ModifierKeys.Control) });

        /// <summary>
        /// Gets a command for opening a selected application.
        /// </summary>
        /// <value>The launch application command.</value>
        public static readonly RoutedUICommand LaunchApplication = new RoutedUICommand("LaunchApplication", "LaunchApplication", typeof(CustomCommands));

        /// <summary>
        /// Reuses ApplicationCommands.New's name but is a separate instance. Handlers for
        /// ApplicationCommands.New do not receive it, and no Ctrl+N gesture is attached.
        /// </summary>
        public static readonly RoutedUICommand MenuItemNewAction = new RoutedUICommand(ApplicationCommands.New.Name, ApplicationCommands.New.Name, typeof(CustomCommands));
    }
}
