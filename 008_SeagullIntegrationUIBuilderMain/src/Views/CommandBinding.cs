using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace Seagull.IntegrationUI.Builder.Main.Views
{
    /// <summary>
    /// Lets an element take a routed command for the text box inside its template: while attached,
    /// <see cref="ExecutedCommand"/> executed on the element runs the routed command given as
    /// <see cref="ExecutedCommandParameter"/> on that text box (for example Copy on a templated
    /// DevExpress TextEdit copies the selected text).
    /// </summary>
    public class CommandBinding : Behavior<UIElement>
    {
        public static readonly DependencyProperty ExecutedCommandProperty =
            DependencyProperty.Register("ExecutedCommand", typeof(ICommand), typeof(CommandBinding), new PropertyMetadata(null));

        public static readonly DependencyProperty ExecutedCommandParameterProperty =
            DependencyProperty.Register("ExecutedCommandParameter", typeof(object), typeof(CommandBinding), new PropertyMetadata(null));

        private System.Windows.Input.CommandBinding _commandBinding;

        /// <summary>
        /// The command the element handles, such as ApplicationCommands.Copy ("Copy" in XAML).
        /// </summary>
        public ICommand ExecutedCommand
        {
            get { return (ICommand)GetValue(ExecutedCommandProperty); }
            set { SetValue(ExecutedCommandProperty, value); }
        }

        /// <summary>
        /// The routed command run on the element's text box when <see cref="ExecutedCommand"/> executes.
        /// </summary>
        public object ExecutedCommandParameter
        {
            get { return GetValue(ExecutedCommandParameterProperty); }
            set { SetValue(ExecutedCommandParameterProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            if (ExecutedCommand == null)
            {
                return;
            }

            _commandBinding = new System.Windows.Input.CommandBinding(ExecutedCommand, OnExecuted, OnCanExecute);
            AssociatedObject.CommandBindings.Add(_commandBinding);
        }

        protected override void OnDetaching()
        {
            if (_commandBinding != null)
            {
                AssociatedObject.CommandBindings.Remove(_commandBinding);
                _commandBinding = null;
            }
            base.OnDetaching();
        }

        private void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var command = ExecutedCommandParameter as RoutedCommand;
            var textBox = FindTextBox(AssociatedObject);
            e.CanExecute = command != null && textBox != null && command.CanExecute(null, textBox);
            e.Handled = true;
        }

        private void OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var command = ExecutedCommandParameter as RoutedCommand;
            var textBox = FindTextBox(AssociatedObject);
            if (command != null && textBox != null)
            {
                command.Execute(null, textBox);
                e.Handled = true;
            }
        }

        /// <summary>
        /// The first text box in the visual tree below <paramref name="parent"/>, or null.
        /// </summary>
        private static TextBoxBase FindTextBox(DependencyObject parent)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                var textBox = child as TextBoxBase ?? FindTextBox(child);
                if (textBox != null)
                {
                    return textBox;
                }
            }
            return null;
        }
    }
}
