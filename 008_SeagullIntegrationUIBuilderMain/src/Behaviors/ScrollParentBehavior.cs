/*
 * Scrolls the nearest enclosing ScrollViewer two lines per mouse-wheel notch over the attached
 * element. The handler is subscribed on attach and removed on detach.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    internal class ScrollParentBehavior : Behavior<System.Windows.UIElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewMouseWheel += AssociatedObject_PreviewMouseWheel;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Unsubscribing here keeps a detached behavior from still scrolling when the element
            // gets wheel input.
            AssociatedObject.PreviewMouseWheel -= AssociatedObject_PreviewMouseWheel;
        }

        private void AssociatedObject_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // If no ScrollViewer ancestor exists, the wheel does nothing here.
            var scrollViewer = (sender as System.Windows.DependencyObject).FindParent<ScrollViewer>();

            if (scrollViewer != null)
            {
                // Apparently event is passed as !or& mouse capture to the desendents, so...
                // catch it special.

                if (e.Delta < 0)
                {
                    // A negative Delta means the wheel rolled toward the user. e.Handled stays
                    // false, so the event keeps routing.
                    scrollViewer.LineDown();
                    scrollViewer.LineDown();
                }
                else
                {
                    scrollViewer.LineUp();
                    scrollViewer.LineUp();
                }

            }
        }
    }
}
