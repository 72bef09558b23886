/*
 * An attached boolean property, true by default, that controls undo on editors. On a WPF
 * TextBoxBase it is copied straight into IsUndoEnabled. On any other framework element, setting it
 * to false adds preview handlers that catch Undo and Redo before the editor sees them, and sends
 * both to the element's root found through LayoutHelper.FindRoot. Setting it back to true removes
 * those handlers. The handlers therefore exist only between an explicit false and the next true.
 */
using DevExpress.Xpf.Editors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Xpf.Core.Native;

namespace Seagull.IntegrationUI.Management.Behaviors
{
    class EditorUndoHelper
    {
        /// <summary>
        /// The callback runs only when the value changes. An element that is never set to false
        /// keeps its own undo handling and gets no handlers.
        /// </summary>
        public static readonly DependencyProperty IsUndoEnabledProperty = DependencyProperty.RegisterAttached("IsUndoEnabled", typeof(bool), typeof(EditorUndoHelper), new PropertyMetadata(true,
            (obj, e) =>
            {
                TextBoxBase textBoxBase = obj as TextBoxBase;
                if (textBoxBase != null)
                {
                    textBoxBase.IsUndoEnabled = (bool)e.NewValue;
                }
                else
                {
                    FrameworkElement editor = obj as FrameworkElement;
                    // False attaches the two preview handlers and true removes them, so the same
                    // static handler pair is added or removed once per change.
                    if (!((bool)e.NewValue))
                    {

                        CommandManager.AddPreviewCanExecuteHandler(editor, PreviewCanExecute);
                        CommandManager.AddPreviewExecutedHandler(editor, PreviewExecuteCommand);
                    }
                    else
                    {
                        CommandManager.RemovePreviewCanExecuteHandler(editor, PreviewCanExecute);
                        CommandManager.RemovePreviewExecutedHandler(editor, PreviewExecuteCommand);
                    }
                }
            }));

        public static bool GetIsUndoEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsUndoEnabledProperty);
        }

        public static void SetIsUndoEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsUndoEnabledProperty, value);
        }

        /// <summary>
        /// Answers only Undo and Redo, asking whether the command can run with the root as target,
        /// and marks the event handled. Any other command, or an element with no root, passes
        /// through untouched.
        /// </summary>
        private static void PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            IInputElement root = LayoutHelper.FindRoot(sender as FrameworkElement, false) as IInputElement;
            if (root != null)
            {
                if (e.Command == ApplicationCommands.Undo)
                {
                    e.CanExecute = ApplicationCommands.Undo.CanExecute(null, root);
                    e.Handled = true;
                }
                if (e.Command == ApplicationCommands.Redo)
                {
                    e.CanExecute = ApplicationCommands.Redo.CanExecute(null, root);
                    e.Handled = true;
                }
            }
        }

        private static void PreviewExecuteCommand(object sender, ExecutedRoutedEventArgs e)
        {
            IInputElement root = LayoutHelper.FindRoot(sender as FrameworkElement, false) as IInputElement;
         
            // The command must report CanExecute for the parameter before it is rerouted.
            // Otherwise the event stays unhandled and the editor's own command handling goes on as
            // normal.
            if (root != null && e.Command.CanExecute(e.Parameter))
            {
                if (e.Command == ApplicationCommands.Undo)
                {
                    ApplicationCommands.Undo.Execute(null, root);
                    e.Handled = true;
                }
                if (e.Command == ApplicationCommands.Redo)
                {
                    ApplicationCommands.Redo.Execute(null, root);
                    e.Handled = true;
                }
            }
        }
    }
}
