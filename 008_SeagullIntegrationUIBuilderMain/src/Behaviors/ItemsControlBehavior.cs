/*
 * Adds an attached true/false property that only TreeView and ListBox respond to; when it is set
 * to true the control's Loaded event is hooked. On load, the first ScrollViewer found in the
 * control's visual tree is switched to pixel scrolling. Each direct child of that ScrollViewer's
 * content presenter then has its MaxWidth set to the presenter's current width, and this is
 * reapplied every time the presenter changes size. Content is therefore held to the visible width.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    public static class ItemsControlBehavior
    {
        public static readonly DependencyProperty AvoidHorizontalScrollProperty = DependencyProperty.RegisterAttached(
            "AvoidHorizontalScroll",
            typeof(bool),
            typeof(ItemsControlBehavior),
            new UIPropertyMetadata(false, OnAvoidHorizontalScrollChanged));

        public static bool GetAvoidHorizontalScroll(ItemsControl itemsControl)
        {
            return (bool)itemsControl.GetValue(AvoidHorizontalScrollProperty);
        }

        public static void SetAvoidHorizontalScroll(ItemsControl itemsControl, bool value)
        {
            itemsControl.SetValue(AvoidHorizontalScrollProperty, value);
        }

        private static void OnAvoidHorizontalScrollChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            // Any other ItemsControl type can carry the property, but the change is ignored
            // without error.
            if (!(depObj is TreeView || depObj is ListBox))
            {
                return;
            }

            if (!(e.NewValue is bool))
            {
                return;
            }

            var itemsControl = depObj as ItemsControl;

            // Removing before adding means that setting true more than once leaves a single Loaded
            // subscription, and setting false just removes it. Turning the flag off does not reset
            // CanContentScroll or MaxWidth values that were already applied.
            itemsControl.Loaded -= ItemsControl_Loaded;
            if ((bool)e.NewValue)
            {
                itemsControl.Loaded += ItemsControl_Loaded;
            }

        }

        private static void ItemsControl_Loaded(object sender, RoutedEventArgs e)
        {
            var scrollViewer = VisualTreeHelperEx.FindChild<ScrollViewer>(sender as DependencyObject, string.Empty);
            if (scrollViewer == null)
            {
                return;
            }

            // With CanContentScroll false the ScrollViewer scrolls by pixels rather than by
            // logical item.
            scrollViewer.CanContentScroll = false;

            var contentPresenter = VisualTreeHelperEx.FindChild<ScrollContentPresenter>(scrollViewer, "PART_ScrollContentPresenter");
            if (contentPresenter != null)
            {
                // Loaded can be raised more than once, for example when the control is added to
                // the tree again, so the old handler is removed first to keep only one SizeChanged
                // subscription.
                contentPresenter.SizeChanged -= ScrollContentPresenter_SizeChanged;
                contentPresenter.SizeChanged += ScrollContentPresenter_SizeChanged;

                // Called by hand with null arguments to apply the widths immediately; the handler
                // uses only its sender.
                ScrollContentPresenter_SizeChanged(contentPresenter, null);
            }
        }

        private static void ScrollContentPresenter_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var contentPresenter = sender as ScrollContentPresenter;
            // Only direct visual children are capped, and each gets the presenter's ActualWidth as
            // its MaxWidth.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(contentPresenter); i++)
            {
                var child = VisualTreeHelper.GetChild(contentPresenter, i) as FrameworkElement;
                if (child != null)
                {
                    child.MaxWidth = contentPresenter.ActualWidth;
                }
            }
        }
    }
}
