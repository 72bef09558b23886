/*
 * Window for choosing a new action. It handles search and Escape keys itself and sets DialogResult
 * from OK, Cancel or a double-clicked list item.
 */
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Seagull.Wpf.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Wizards.NewActionWizard
{
    public partial class NewActionWizardView : DXWindow
    {
        public NewActionWizardView()
        {
            InitializeComponent();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Exact match on modifiers: Ctrl alone counts, Ctrl+Shift does not.
            bool controlModifierPreseted = Keyboard.Modifiers == ModifierKeys.Control;
            if (e.IsDown)
            {
                //control + f OR f3 - SearchTextBox. We have focus on SearchTextBox
                if ((controlModifierPreseted && e.Key == Key.F) || e.Key == Key.F3)
                {
                    _searchTextBox.Focus();
                    return;
                }
                
                //escape - no focus - dismiss dialog
                //escape - SearchTextBox focused - clear text or set focus to UI
                if(e.Key == Key.Escape)
                {
                    // Escape inside the search box clears any text first. If the box is already
                    // empty, it moves focus to the Cancel button instead.
                    if (_searchTextBox.IsKeyboardFocused 
                        || _searchTextBox.IsKeyboardFocusWithin) //escape or search text and clear text                            
                    {
                        if (_searchTextBox.HasText)
                        {
                            _searchTextBox.Clear();
                            return;
                        }
                        
                        CancelButton.Focus();
                        // Handled stops this Escape from also closing the window, so a later
                        // Escape can close it.
                        e.Handled = true;
                        return;
                    }
                }
            }

            //dialog close on escape
            base.OnKeyDown(e);
        }

        private void ActionListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click on an action accepts the dialog, like the OK button.
            DialogResult = true;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void ActionListBox_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            var actionListBox = sender as System.Windows.Controls.ListBox;
            // When the list gets focus with nothing selected, its first item is selected, so the
            // keyboard has a current item.
            if(actionListBox != null
                && actionListBox.SelectedItem == null
                && actionListBox.HasItems)
            {
                actionListBox.SelectedItem = actionListBox.Items[0];            
            }
        }
        
    }
}
