/*
 * Lets XAML turn off an element's own undo and redo through the attached IsUndoEnabled property.
 * On a TextBoxBase the value is copied straight to the control's IsUndoEnabled. On any other
 * element, setting it to false attaches preview CanExecute and Executed handlers that catch Undo
 * and Redo and send them to the element's layout root instead. Setting it back to true detaches
 * them. Because the default is true, nothing is attached until the property is first set to false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    /// <summary>
    /// Provides the possibility to undo and redo the commands with the TextBox value.
    /// </summary>
    internal class EditorUndoHelper
    {
        /// <summary>
        /// Identify the <code>IsUndoEnabled<code> attached property.
        /// </summary>
        public static readonly DependencyProperty IsUndoEnabledProperty =
            DependencyProperty.RegisterAttached("IsUndoEnabled", typeof(bool), typeof(EditorUndoHelper),
                                                new PropertyMetadata(true, (obj, e) =>
                                                                               {
                                                                                   // Text boxes have built-in undo, so they are
                                                                                   // switched directly instead of having their commands
                                                                                   // intercepted.
                                                                                   var editBox = obj as TextBoxBase;
                                                                                   if (editBox != null)
                                                                                   {
                                                                                       editBox.IsUndoEnabled = (bool) e.NewValue;
                                                                                   }
                                                                                   else
                                                                                   {
                                                                                       var frameworkElement = obj as FrameworkElement;

                                                                                       // The change callback runs only when the value
                                                                                       // actually changes, so adds and removes pair up:
                                                                                       // each switch to false adds one set of handlers and
                                                                                       // each switch back to true removes it.
                                                                                       if (!((bool) e.NewValue))
                                                                                       {
                                                                                           CommandManager.AddPreviewCanExecuteHandler(frameworkElement, PreviewCanExecute);
                                                                                           CommandManager.AddPreviewExecutedHandler(frameworkElement, PreviewExecuteCommand);
                                                                                       }
                                                                                       else
                                                                                       {
                                                                                           CommandManager.RemovePreviewCanExecuteHandler(frameworkElement, PreviewCanExecute);
                                                                                           CommandManager.RemovePreviewExecutedHandler(frameworkElement, PreviewExecuteCommand);
                                                                                       }
                                                                                   }
                                                                               }));

        /// <summary>
        /// Retrieves the value of attached property <code>IsUndoEnabled</code>.
        /// </summary>
        public static bool GetIsUndoEnabled(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsUndoEnabledProperty);
        }

        /// <summary>
        /// Set the value of attached property <code>IsUndoEnabled</code>.
        /// </summary>
        public static void SetIsUndoEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsUndoEnabledProperty, value);
        }

        private static void PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The root is looked up on every query, so the redirect follows wherever the element
            // currently sits in the tree; with no root, the event is left to the element's normal
            // handling.
            var rootElement = (IInputElement)LayoutHelper.FindRoot(sender as FrameworkElement, false);

            if (rootElement != null)
            {
                if (e.Command == ApplicationCommands.Undo)
                {
                    // The answer comes from the root rather than the element, and marking the
                    // event handled keeps the element's own undo state from deciding whether Undo
                    // is enabled.
                    e.CanExecute = ApplicationCommands.Undo.CanExecute(null, rootElement);
                    e.Handled = true;
                    return;
                }

                // Any command other than Undo or Redo passes through untouched.
                if (e.Command == ApplicationCommands.Redo)
                {
                    e.CanExecute = ApplicationCommands.Redo.CanExecute(null, rootElement);
                    e.Handled = true;
                }
            }
        }

        private static void PreviewExecuteCommand(object sender, ExecutedRoutedEventArgs e)
        {
            var rootElement = (IInputElement)LayoutHelper.FindRoot(sender as FrameworkElement, false);

            // Execution goes ahead only when a root exists and the command reports it can run for
            // the event's parameter; otherwise the event continues on its normal route.
            if (rootElement != null && e.Command.CanExecute(e.Parameter))
            {
                if (e.Command == ApplicationCommands.Undo)
                {
                    // Executing on the root raises the command from there, and handling the event
                    // stops the element from also running its own undo.
                    ApplicationCommands.Undo.Execute(null, rootElement);
                    e.Handled = true;
                    return;
                }

                if (e.Command == ApplicationCommands.Redo)
                {
                    ApplicationCommands.Redo.Execute(null, rootElement);
                    e.Handled = true;
                }
            }
        }
    }
}
