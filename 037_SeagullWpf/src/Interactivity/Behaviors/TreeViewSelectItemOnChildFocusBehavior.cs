/*
 * Selects the nearest enclosing TreeViewItem when the attached element gets keyboard focus or a
 * left mouse press, with handlers hooked through BehaviorBase's load and unload calls.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Seagull.Wpf.Interactivity.Behaviors {
    /// <summary>
    /// Behavior for TreeViewItem to select TreeViewitem when any of the child items gets the focus.
    /// </summary>
    public class TreeViewSelectItemOnChildFocusBehavior : BehaviorBase<FrameworkElement> {

        public override void OnConnectHandlers() {
            AssociatedObject.GotKeyboardFocus += OnAssociatedObjectGotKeyboardFocus;
            // The tunneling preview event reaches this element before a child can mark the
            // bubbling press handled.
            AssociatedObject.PreviewMouseLeftButtonDown += OnAssociatedObjectPreviewMouseLeftButtonDown;
            base.OnConnectHandlers();
        }

        public override void OnDisconnectHandlers() {
            AssociatedObject.GotKeyboardFocus -= OnAssociatedObjectGotKeyboardFocus;
            AssociatedObject.PreviewMouseLeftButtonDown -= OnAssociatedObjectPreviewMouseLeftButtonDown;
            base.OnDisconnectHandlers();
        }

        private void OnAssociatedObjectGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
            this.FocusParentItem(sender as DependencyObject);
        }

        void OnAssociatedObjectPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            this.FocusParentItem(sender as DependencyObject);
        }

        private void FocusParentItem(DependencyObject child) {
            // The search starts at the sender itself and matches only the exact TreeViewItem type,
            // so a behavior placed on a TreeViewItem selects that item; with no such ancestor
            // nothing happens.
            var parent = WPFHelper.FindVisualParent<TreeViewItem>(child);
            if (parent != null) {
                parent.IsSelected = true;
            }
        }

    }
}
