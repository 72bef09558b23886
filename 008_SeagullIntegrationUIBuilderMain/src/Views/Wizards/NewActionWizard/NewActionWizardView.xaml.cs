/*
 * Code-behind for the new-action wizard dialog. It routes the Help command to the current
 * DataContext and handles keyboard shortcuts for the search box. It closes the dialog with true on
 * OK or when an action is double-clicked, and with false on Cancel.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.Wpf.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Wizards.NewActionWizard
{
   /// <summary>
   /// Interaction logic for NewActionWizardView.xaml
   /// </summary>
   public partial class NewActionWizardView
   {
      public NewActionWizardView()
      {
         InitializeComponent();
         CommandBindings.Add(new CommandExecutor(ApplicationCommands.Help, () => DataContext));
      }

      protected override void OnKeyDown(KeyEventArgs e)
      {
         // The check requires exactly Control, so Ctrl+Shift+F does not count as Ctrl+F.
         Boolean controlButtonDown = Keyboard.Modifiers == ModifierKeys.Control;
         if(e.IsDown)
         {
            if((controlButtonDown && e.Key == Key.F) || e.Key == Key.F3)
            {
               _searchTextBox.Focus();
               return;
            }
            // Escape pressed in the search box clears the text first; a second press moves focus
            // to Cancel. Both branches return before base.OnKeyDown, so the window's own Escape
            // handling does not run.
            if(e.Key == Key.Escape && ( _searchTextBox.IsKeyboardFocused || _searchTextBox.IsKeyboardFocusWithin ))
            {
               if(_searchTextBox.HasText)
               {
                  _searchTextBox.Clear();
                  return;
               }
               CancelButton.Focus();
               e.Handled = true;
               return;
            }
         }
         base.OnKeyDown(e);
      }

      private void ActionListBoxItem_MouseDoubleClick(Object sender, MouseButtonEventArgs e)
      {
         // Setting DialogResult on a window shown with ShowDialog closes it and returns this value
         // to the caller.
         DialogResult = true;
      }
      private void OkButton_Click(Object sender, RoutedEventArgs e)
      {
         DialogResult = true;
      }
      private void CancelButton_Click(Object sender, RoutedEventArgs e)
      {
         DialogResult = false;
      }

      private void ActionListBox_GotKeyboardFocus(Object sender, KeyboardFocusChangedEventArgs e)
      {
         // ReSharper disable PossibleNullReferenceException
         var listBox = sender as ListBox;
         // Selecting the first item on focus gives keyboard users a current item, so OK or arrow
         // keys act on something.
         if(listBox != null && listBox.SelectedItem == null && listBox.HasItems)
            listBox.SelectedItem = listBox.Items[0]; // selects the first item if none is selected.
         // ReSharper restore PossibleNullReferenceException
      }
   }
}
