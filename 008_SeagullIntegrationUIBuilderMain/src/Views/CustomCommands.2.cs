/*
 * Defines shared routed UI commands for the menu bar and for the action-group and action-view
 * context menus. Each command is a single static instance, so every command binding that uses one
 * of these fields refers to the same object. Most commands use the same string for text and name
 * and have no keyboard gesture. MoveUp, MoveDown and Duplicate take their display text from WPF's
 * built-in component commands or from the resource file. Exit, MoveUp, MoveDown and Duplicate also
 * carry a key gesture.
 */
using System.Windows.Input;

namespace Seagull.IntegrationUI.Builder.Main.Views
{
    public static class CustomCommands
    {
        #region Menu Bar Commands

        /// <summary>
        /// Alt+F4 is attached to the command, so the shortcut reaches whatever handler is bound to
        /// Exit.
        /// </summary>
        public static readonly RoutedUICommand Exit =
            new RoutedUICommand(
                "Exit",
                "Exit",
                typeof(CustomCommands),
                new InputGestureCollection()
                                {
                                    new KeyGesture(Key.F4, ModifierKeys.Alt)
                                }
            );

        /// <summary>
        /// Has no gesture, so it can only be run from a menu item or from code.
        /// </summary>
        public static readonly RoutedUICommand TestIntegration =
            new RoutedUICommand(
                "TestIntegration",
                "TestIntegration",
                typeof(CustomCommands)
            );

        public static readonly RoutedUICommand TestAction =
            new RoutedUICommand(
                "TestAction",
                "TestAction",
                typeof(CustomCommands)
            );

        public static readonly RoutedUICommand NewIntegration =
            new RoutedUICommand(
                "NewIntegration",
                "NewIntegration",
                typeof(CustomCommands)
            );

        public static readonly RoutedUICommand NewActionGroup =
            new RoutedUICommand(
                "NewActionGroup",
                "NewActionGroup",
                typeof(CustomCommands)
            );

        public static readonly RoutedUICommand NewAction =
            new RoutedUICommand(
                "NewAction",
                "NewAction",
                typeof(CustomCommands)
            );

        public static readonly RoutedUICommand DeployOnSchedule =
            new RoutedUICommand(
                "DeployOnSchedule",
                "DeployOnSchedule",
                typeof(CustomCommands)
            );

        #endregion

        #region Context Menu Commands

        #region ActionGroup ContextMenu
        /// <summary>
        /// The display text is reused from WPF's built-in ComponentCommands.MoveUp, so it matches
        /// the framework's text. Alt+Up invokes the command.
        /// </summary>
        public static readonly RoutedUICommand MoveUp =
            new RoutedUICommand(
                ComponentCommands.MoveUp.Text,
                "MoveUp",
                typeof(CustomCommands),
                new InputGestureCollection()
                                {
                                    new KeyGesture(Key.Up, ModifierKeys.Alt)
                                }
            );

        /// <summary>
        /// Same pattern as MoveUp: the text comes from ComponentCommands.MoveDown and Alt+Down
        /// invokes the command.
        /// </summary>
        public static readonly RoutedUICommand MoveDown =
            new RoutedUICommand(
                ComponentCommands.MoveDown.Text,
                "MoveDown",
                typeof(CustomCommands),
                new InputGestureCollection()
                                {
                                    new KeyGesture(Key.Down, ModifierKeys.Alt)
                                }
            );

        /// <summary>
        /// The text comes from the resource file so it can be localized. Ctrl+D invokes the
        /// command.
        /// </summary>
        public static readonly RoutedUICommand Duplicate =
            new RoutedUICommand(
                Properties.Resources.CustomCommands_Duplicate_Text,
                "Duplicate",
                typeof(CustomCommands),
                new InputGestureCollection()
                                {
                                    new KeyGesture(Key.D, ModifierKeys.Control)
                                }
            );

        public static readonly RoutedUICommand LaunchApplication =
            new RoutedUICommand(
                "LaunchApplication",
                "LaunchApplication",
                typeof(CustomCommands)
            );


        #endregion

        #region ActionView ContextMenu
        /// <summary>
        /// Uses the name of ApplicationCommands.New for both text and name, but it is a separate
        /// instance. Handlers bound to ApplicationCommands.New therefore do not handle it, and no
        /// Ctrl+N gesture is attached.
        /// </summary>
        public static readonly RoutedUICommand MenuItemNewAction =
            new RoutedUICommand(
                ApplicationCommands.New.Name,
                ApplicationCommands.New.Name,
                typeof(CustomCommands)
            );


        #endregion

        #endregion
    }
}
