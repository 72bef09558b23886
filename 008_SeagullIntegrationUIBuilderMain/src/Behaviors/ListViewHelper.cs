/*
 * Provides an attached boolean property, SelectUponFocus, for ListView. Setting it to true hooks
 * the list's GotKeyboardFocus event, and setting it to false unhooks it. When focus arrives, the
 * handler marks whichever item container holds focus as selected.
 */
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    class ListViewHelper
    {
        public static readonly DependencyProperty SelectUponFocusProperty = DependencyProperty.RegisterAttached("SelectUponFocus", typeof(bool), typeof(ListViewHelper), new UIPropertyMetadata(false, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var list = obj as ListView;
		    // Any target other than a ListView throws here, but only when the value changes,
		    // because this callback runs only on a change.
		    if(list == null)
				throw new System.Exception("This attached behavior only works for ListView");

			// WPF calls this callback only when the value actually changes, so pairing += on true
			// with -= on false keeps at most one handler per list.
			if ((bool)e.NewValue)
			    list.GotKeyboardFocus += OnGotKeyboardFocus;
			else
			    list.GotKeyboardFocus -= OnGotKeyboardFocus;
		}));

        public static bool GetSelectUponFocus(DependencyObject obj)
        {
            return (bool)obj.GetValue(SelectUponFocusProperty);
        }

        public static void SetSelectUponFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(SelectUponFocusProperty, value);
        }

        static void OnGotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            var list = sender as ListView;
            foreach (var item in list.Items)
            {
                // ContainerFromItem returns null for items with no generated container, such as
                // virtualized rows that are out of view, so those items are skipped.
                var lvItem = (ListViewItem)list.ItemContainerGenerator.ContainerFromItem(item);
                if (lvItem != null && lvItem.IsFocused)
                    lvItem.IsSelected = true;
            }
        }
    }
}
