/*
 * Routes a WPF command to a handler object found by reflection at the time the command is raised.
 * Executed calls a public parameterless method, "Execute" plus the command name or an explicit
 * method name. CanExecute reads a public bool property, "CanExecute" plus the command name or
 * "Can" plus the explicit name. The handler is fetched through a delegate on every event, so it
 * may change or be null between calls.
 */
namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    using System;
    using System.Reflection;
    using System.Windows.Input;
    public class CommandExecutor
        : CommandBinding
    {
        #region data
        /// <summary>
        /// Invoked on each Executed and CanExecute event, not once at construction.
        /// </summary>
        private Func<Object> _handlerGetter;
        /// <summary>
        /// When null or whitespace, names are built from the command's Name instead.
        /// </summary>
        private string _executeMethodName;
        #endregion

        #region constructor and destructor
        public CommandExecutor(
            ICommand command , 
            Func<Object> handlerGetter ,
            string executeMethodName = null)
            : base(command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (handlerGetter == null)
                throw new ArgumentNullException("handlerGetter");
            _handlerGetter = handlerGetter;
            _executeMethodName = executeMethodName;
            this.Executed += new ExecutedRoutedEventHandler(
                this.CommandExecutor_Executed);
            this.CanExecute += new CanExecuteRoutedEventHandler(
                this.CommandExecutor_CanExecute);
        }
        #endregion

        #region private methods
        /// <summary>
        /// call handler's execute method if host -  ExecuteXXX(), XXX is 
        /// this executor's associated command name, such as Add , Edit...
        /// </summary>
        private void CommandExecutor_Executed(
            object sender , 
            ExecutedRoutedEventArgs e)
        {
            // Only RoutedUICommand supplies the Name used to build the method name; other commands
            // leave the event unhandled so it keeps routing.
            RoutedUICommand cmd = e.Command as RoutedUICommand;
            if (cmd == null)
                return;
            var handler = _handlerGetter.Invoke();
            if (handler == null)
                return;
            try
            {
                // For example, a command named "Add" calls ExecuteAdd(), but with
                // _executeMethodName "Save" it calls Save().
                string execMethodName = string.IsNullOrWhiteSpace(_executeMethodName)
                    ? string.Format("Execute{0}", cmd.Name)
                    : _executeMethodName;
                
                // GetMethod finds only public members. If an overload or a method with parameters
                // matches, lookup or Invoke throws, the catch ends the handler, and e.Handled
                // stays false.
                var execMethodInfo = handler.GetType().GetMethod(execMethodName);
                if (execMethodInfo != null)
                {
                    execMethodInfo.Invoke( handler , null );
                    e.Handled = true;
                }
            }
            catch
            { }
        }
        /// <summary>
        /// read handler's boolean property if host -  CanExecuteXXX, XXX is 
        /// this executor's associated command name, such as Add , Edit...
        /// </summary>
        private void CommandExecutor_CanExecute(object sender, 
            CanExecuteRoutedEventArgs e)
        {
            RoutedUICommand cmd = e.Command as RoutedUICommand;
            if (cmd == null)
                return;
            var handler = _handlerGetter.Invoke();
            if (handler == null)
                return;
            try
            {
                // For example, the "Add" command reads CanExecuteAdd, while an explicit name
                // "Save" reads CanSave.
                string canExecMethodName = string.IsNullOrWhiteSpace(_executeMethodName)
                    ? string.Format("CanExecute{0}", cmd.Name)
                    : string.Format("Can{0}", _executeMethodName);

                var canExecPropertyInfo = handler.GetType().GetProperty(canExecMethodName);
                // A missing or non-bool property leaves e.CanExecute unchanged and the event
                // unhandled, so an outer binding can still decide.
                if (canExecPropertyInfo != null && canExecPropertyInfo.PropertyType == typeof(bool))
                {
                    e.CanExecute = (bool)canExecPropertyInfo.GetValue(handler, null);
                    e.Handled = true;
                }
            }
            catch
            { }
        }
        #endregion
    }
}
