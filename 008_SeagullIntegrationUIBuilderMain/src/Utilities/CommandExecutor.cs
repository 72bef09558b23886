using System;
using System.Windows.Input;
using Seagull.Framework;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Framework.Utility;
using Seagull.Framework.Validation;
using System.Reflection;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Aids in reducing boiler plate code for a simple command executor.
    /// </summary>
    public class CommandExecutor : CommandBinding
    {
        /// <summary>
        /// Called on every event, so the handler is resolved late and may have changed or be null.
        /// </summary>
        private Func<object> _handlerGetter;
        private string _executeMethodName;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandExecutor"/> class.
        /// </summary>
        /// <param name="command">The ICommand which will be attached to the executor. For example, ApplicationCommands.New</param>
        /// <param name="handlerGetter">The handler getter method. For example, ({() => ViewModel) the UserControl.ViewModel must be set on the UserControl itself.</param>
        /// <param name="executeMethodName">The execute method name. For example, 'FileNew' which leaves out the 'Execute' and 'Can' as convention.</param>
        public CommandExecutor(ICommand command, Func<object> handlerGetter, string executeMethodName = null)
            : base(command)
        {
            // Safety checks.
            if (command == null) throw new ArgumentNullException("command");
            if (handlerGetter == null) throw new ArgumentNullException("handlerGetter");

            // Set defaults.
            _handlerGetter = handlerGetter;
            // A null or blank name means the method and property names are derived from the
            // command name.
            _executeMethodName = executeMethodName;

            // Bind events.
            this.Executed += CommandExecutor_Executed;
            // Both events are resolved through reflection.
            this.CanExecute += CommandExecutor_CanExecute;
        }

        private void CommandExecutor_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // We will only override a command that is also a UI command, the others
            // can work.

            var command = e.Command as RoutedUICommand;
            // Commands that are not a RoutedUICommand stay unhandled and keep routing.
            if (command == null) return;
            var commandContainer = _handlerGetter();
            if (commandContainer == null) return;
            
            try
            {
                // Get the execute method.
                var methodName = string.IsNullOrWhiteSpace(_executeMethodName)
                    ? string.Format("Execute{0}", command.Name)
                    : _executeMethodName;

                // Call it.
                var method = commandContainer.GetType().GetMethod(methodName);
                // Only public methods are found. An overloaded name makes GetMethod throw, which
                // the catch swallows, leaving the event unhandled.
                if (method != null)
                {
                    // The parameter is passed only when non-null. With the default name,
                    // ApplicationCommands.New calls ExecuteNew. If the method throws or the
                    // argument count does not match, the catch runs before Handled is set.
                    method.Invoke(commandContainer, e.Parameter != null ? new[] { e.Parameter } : null);
                    e.Handled = true;
                }
            }
            catch
            {
                // Ignore, just let the normal assignment flow happend.
            }
         }

        /// <summary>
        /// Mirrors the execute names: the default is "CanExecuteNew" for New, or "CanFileNew" for
        /// an explicit "FileNew".
        /// </summary>
        private void CommandExecutor_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // We will only override a command that is also a UI command, the others
            // can work.

            var command = e.Command as RoutedUICommand;
            if (command == null) return;
            var commandContainer = _handlerGetter();
            if (commandContainer == null) return;

            try
            {
                // Get the execute method.
                var propertyName = string.IsNullOrWhiteSpace(_executeMethodName)
                    ? string.Format("CanExecute{0}", command.Name)
                    : string.Format("Can{0}", _executeMethodName);

                // Call it.
                var property = commandContainer.GetType().GetProperty(propertyName);
                if (property != null)
                {
                    // Only public properties are found.
                    var propertyValue = property.GetValue(commandContainer,null);

                    // Scenario A - 'Can' returns bool.
                    if (property.PropertyType == typeof(bool))
                    {
                        e.CanExecute = (bool)propertyValue;
                        
                    }

                    // Scenario B - 'Can' returns an indexer, and foreach 'e.Parameter' i,
                    //              value = indexer[e.Parameter]
                    //              For example, 'ShellViewModel.CanMoveFileUp[1]' Where '1' 
                    //              would go into e.Parameter and what the UserGuideViewModel
                    //              observes the Index of 1 based on 'CommandParameter="{Binding}"'
                    //              and 'CanExecuteMoveFileUp'.

                    else
                    {
                        // With no parameter, CanExecute stays at its default of false while
                        // Handled is still set, so the command shows as disabled.
                        if (e.Parameter != null)
                        {
                            // "Item" is the name C# gives an indexer.
                            property = propertyValue.GetType().GetProperty("Item");
                            if (property != null && property.PropertyType == typeof(bool))
                            {
                                e.CanExecute = (bool)property.GetValue(propertyValue, new[] { e.Parameter });
                            }
                        }
                    }

                    // Do not continue parsing after configuration assignment. The configuration
                    // should win, no assignment of CanExecute command.
                    e.Handled = true;
                }
            }
            catch
            {
                // Ignore, just let the normal assignment flow happend.
            }

        
        }
     
    }
}
