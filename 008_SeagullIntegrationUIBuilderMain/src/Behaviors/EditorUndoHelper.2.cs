/*
 * Routes the Undo and Redo commands of an element to another element through the attached
 * IsUndoEnabled property. On a TextBoxBase the value is copied to the box's own IsUndoEnabled. On
 * any other FrameworkElement, setting it to false attaches two preview command handlers, and
 * setting it back to true detaches them. Those handlers take the element returned by DevExpress
 * LayoutHelper.FindRoot, query or run Undo and Redo against it, and mark the event handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Xpf.Core.Native;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
  class EditorUndoHelper
  {
    /// <summary>
    /// Defaults to true, and the callback runs only when the value changes, so the handlers are
    /// added once on the switch to false and are not stacked by repeated false assignments.
    /// </summary>
    public static readonly DependencyProperty IsUndoEnabledProperty =
        DependencyProperty.RegisterAttached("IsUndoEnabled", typeof(bool), typeof(EditorUndoHelper),
        new PropertyMetadata(true, (obj, e) =>
        {
          // for TextBox
          var ctrl = obj as TextBoxBase;
          if (ctrl != null)
          {
            ctrl.IsUndoEnabled = (bool)e.NewValue;
            return;
          }

          // for other
          var ele = obj as FrameworkElement;
          if ((bool)e.NewValue)
          {
            CommandManager.RemovePreviewCanExecuteHandler(ele, PreviewCanExecute);
            CommandManager.RemovePreviewExecutedHandler(ele, PreviewExecuteCommand);
          }
          else
          {
            CommandManager.AddPreviewCanExecuteHandler(ele, PreviewCanExecute);
            CommandManager.AddPreviewExecutedHandler(ele, PreviewExecuteCommand);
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

    static void PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      var focusedRootElement = LayoutHelper.FindRoot(sender as FrameworkElement, false) as IInputElement;
      // command targetElement is mandatory!!! (must be the focused rootElement)
      if (focusedRootElement != null)
      {
        // for Undo command
        if (e.Command == ApplicationCommands.Undo)
        {
          // Asks the root element instead of the original source whether Undo can run, so the
          // root's answer decides the element's command state.
          e.CanExecute = ApplicationCommands.Undo.CanExecute(null, focusedRootElement);
          e.Handled = true; // IMPORTANT!!! stopping the further bubbling propagation.
          return;
        }

        // for Redo command
        if (e.Command == ApplicationCommands.Redo)
        {
          e.CanExecute = ApplicationCommands.Redo.CanExecute(null, focusedRootElement);
          e.Handled = true; // stopping the further bubbling propagation.
        }
      }
    }

    static void PreviewExecuteCommand(object sender, ExecutedRoutedEventArgs e)
    {
      var focusedRootElement = LayoutHelper.FindRoot(sender as FrameworkElement, false) as IInputElement;
      // command targetElement is mandatory!!! (must be the focused rootElement)
      if (focusedRootElement != null)
      {
        // For the routed Undo and Redo commands, this one-argument check targets the element with
        // keyboard focus, so nothing runs unless that route allows the command.
        if (!e.Command.CanExecute(e.Parameter)) return;

        // for Undo command
        if (e.Command == ApplicationCommands.Undo)
        {
          ApplicationCommands.Undo.Execute(null, focusedRootElement);
          e.Handled = true; // stopping the further bubbling propagation.
          return;
        }

        // for Redo command
        if (e.Command == ApplicationCommands.Redo)
        {
          ApplicationCommands.Redo.Execute(null, focusedRootElement);
          e.Handled = true; // stopping the further bubbling propagation.
        }
      }
    }
  }
}
