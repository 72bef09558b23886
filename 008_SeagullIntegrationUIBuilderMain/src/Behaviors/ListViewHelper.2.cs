/*
 * Adds an attached boolean property for ListView. When the ListView gets keyboard focus, the
 * property makes it select the item container that holds focus. The property's change callback
 * adds the static focus handler when the value becomes true and removes it when it becomes false.
 * WPF runs the callback only when the value actually changes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    class ListViewHelper
    {
        #region Attributes
        public static readonly DependencyProperty SelectUponFocusProperty = DependencyProperty.RegisterAttached(
            "SelectUponFocus",
            typeof(bool),
            typeof(ListViewHelper),
            new UIPropertyMetadata(false, (PropertyChangedCallback)((obj, e) =>
            {
                var listView = obj as ListView;
                // Setting the property on any element other than a ListView throws when the value
                // is applied, including values set from XAML.
                if (listView == null)
                {
                    throw new Exception("This attached behavior only works for ListView");
                }
                if ((bool)e.NewValue == true)
                {
                    // GotKeyboardFocus is a bubbling routed event, so this handler also runs when
                    // a child element inside the list takes focus.
                    listView.GotKeyboardFocus += (KeyboardFocusChangedEventHandler)OnGotKeyboardFocus;
                }
                else
                {
                    listView.GotKeyboardFocus -= (KeyboardFocusChangedEventHandler)OnGotKeyboardFocus;
                }
            }))
        );
        #endregion

        #region Methods

        public static bool GetSelectUponFocus(DependencyObject obj)
        {
            return (bool)obj.GetValue(SelectUponFocusProperty);
        }

        public static void SetSelectUponFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(SelectUponFocusProperty, value);
        }

        /// <summary>
        /// Selects the list item that holds the keyboard focus
        /// </summary>
        private static void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var listView = sender as ListView;
            // Every item is scanned, not just the one under focus, because the focused container
            // is found only by asking each one.
            foreach (var item in listView.Items)
            {
                // ContainerFromItem returns null for items with no generated container, such as
                // virtualized rows off screen. The null check skips those items.
                var temp = (ListViewItem)listView.ItemContainerGenerator.ContainerFromItem(item);
                if (temp != null && temp.IsFocused)
                {
                    temp.IsSelected = true;
                }
            }
        }

        #endregion
    }
}
