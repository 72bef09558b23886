/*
 * Adds two attached behaviors for WPF panels, each keyed by the Name of a child.
 * ShrinkWidthByChild caps the MaxWidth of the named child so that the visible siblings still fit.
 * Setting the property hooks Loaded. Loaded hooks MouseEnter, MouseLeave and, only when a visible
 * sibling follows the child, SizeChanged. The size handlers recompute the cap from the panel
 * width, and leaving with the mouse clears it. DefaultFocusChild makes the panel focusable and
 * passes focus to the named descendant when the panel itself is focused. The handlers read the
 * name back from the panel each time they run.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Seagull.IntegrationUI.Management.Utilities;

namespace Seagull.IntegrationUI.Management.Behaviors
{
    internal static class PanelBehavior
    {
        #region ShrinkWidthByChild

        /// <summary>
        /// Holds the Name of the child whose width gives way. A null or empty value is ignored by
        /// the change callback and attaches no handlers.
        /// </summary>
        public static readonly DependencyProperty ShrinkWidthByChildProperty =
            DependencyProperty.RegisterAttached(
                "ShrinkWidthByChild",
                typeof(string),
                typeof(PanelBehavior),
                new UIPropertyMetadata(null, OnShrinkWidthByChildChanged));

        public static string GetShrinkWidthByChild(Panel panel)
        {
            return (string)panel.GetValue(ShrinkWidthByChildProperty);
        }

        public static void SetShrinkWidthByChild(Panel panel, string value)
        {
            panel.SetValue(ShrinkWidthByChildProperty, value);
        }

        /// <summary>
        /// Removing before adding keeps one Loaded subscription per panel, even when the property
        /// is set several times.
        /// </summary>
        private static void OnShrinkWidthByChildChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            var panel = depObj as Panel;
            if (panel == null)
            {
                return;
            }

            var shrinkWidthByChild = e.NewValue as string;
            if (string.IsNullOrEmpty(shrinkWidthByChild))
            {
                return;
            }

            panel.Loaded -= Panel_Loaded;
            panel.Loaded += Panel_Loaded;
        }

        /// <summary>
        /// Runs on every Loaded. SizeChanged is wired only if a visible element comes after the
        /// named child, because only then is there a sibling the cap must make room for.
        /// </summary>
        private static void Panel_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is Panel))
            {
                return;
            }

            var panel = sender as Panel;
            if (HasAnyVisibleElementAfterShrinkingChild(panel, GetShrinkWidthByChild(panel)))
            {
                panel.SizeChanged -= Panel_SizeChanged;
                panel.SizeChanged += Panel_SizeChanged;
            }

            panel.MouseEnter += Panel_MouseEnter;
            panel.MouseLeave += Panel_MouseLeave;
        }

        /// <summary>
        /// On hover the cap is recomputed from ActualWidth, which also covers panels where
        /// SizeChanged was never wired.
        /// </summary>
        private static void Panel_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!(sender is Panel))
            {
                return;
            }

            var panel = sender as Panel;
            SetShrinkingChildMaxWidth(panel, panel.ActualWidth);
        }

        /// <summary>
        /// Clears the cap on the first child with the matching name, so the child takes its natural
        /// width until the next hover or resize.
        /// </summary>
        private static void Panel_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!(sender is Panel))
            {
                return;
            }

            var panel = sender as Panel;
            var shrinkingChildName = GetShrinkWidthByChild(panel);
            foreach (var child in panel.Children)
            {
                var element = child as FrameworkElement;
                if (element != null && element.Name == shrinkingChildName)
                {
                    element.ClearValue(FrameworkElement.MaxWidthProperty);
                    break;
                }
            }
        }

        private static void Panel_SizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            if (!(sender is Panel))
            {
                return;
            }

            var panel = sender as Panel;
            SetShrinkingChildMaxWidth(panel, sizeChangedEventArgs.NewSize.Width);
        }

        /// <summary>
        /// Adds up the width and horizontal margins of every visible child other than the named
        /// one, whether before or after it, and gives the named child what remains, at least 1.
        /// Example: a panel 300 wide with siblings 100 and 50, each with margins of 5 on both
        /// sides, sums to 170, so a child without margins gets MaxWidth 130. A result of 0 or less
        /// becomes 1. If no visible sibling follows the child, the cap is cleared instead. If no
        /// child matches the name, nothing changes.
        /// </summary>
        private static void SetShrinkingChildMaxWidth(Panel panel, double panelWidth)
        {
            var shrinkingChildName = GetShrinkWidthByChild(panel);

            double childrenWidthsSum = 0;
            FrameworkElement shrinkingChild = null;
            var hasVisibleChild = false;
            foreach (var child in panel.Children)
            {
                var element = child as FrameworkElement;
                if (element == null)
                {
                    continue;
                }

                // The name is tested before visibility, so the named child is never counted in the
                // sum. When several children share the name, the last one wins.
                if (element.Name == shrinkingChildName)
                {
                    shrinkingChild = element;
                }
                else if (element.Visibility == Visibility.Visible)
                {
                    // Only siblings after the named child decide whether a cap is set, but earlier
                    // siblings still count toward the width.
                    if (shrinkingChild != null)
                    {
                        hasVisibleChild = true;
                    }

                    childrenWidthsSum += element.ActualWidth + element.Margin.Left + element.Margin.Right;
                }
            }

            if (shrinkingChild != null)
            {
                if (hasVisibleChild)
                {
                    shrinkingChild.MaxWidth = System.Math.Max(1, panelWidth - childrenWidthsSum - shrinkingChild.Margin.Left - shrinkingChild.Margin.Right);
                }
                else
                {
                    shrinkingChild.ClearValue(FrameworkElement.MaxWidthProperty);
                }
            }
        }

        /// <summary>
        /// Returns true at the first visible FrameworkElement after a name match. Returns false
        /// when no child has the name or nothing visible follows it.
        /// </summary>
        private static bool HasAnyVisibleElementAfterShrinkingChild(Panel panel, string shrinkingChildName)
        {
            FrameworkElement shrinkingChild = null;
            foreach (var child in panel.Children)
            {
                var element = child as FrameworkElement;
                if (element == null)
                {
                    continue;
                }

                if (element.Name == shrinkingChildName)
                {
                    shrinkingChild = element;
                }
                else if (element.Visibility == Visibility.Visible && shrinkingChild != null)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region DefaultFocusChild

        public static readonly DependencyProperty DefaultFocusChildProperty =
            DependencyProperty.RegisterAttached(
                "DefaultFocusChild",
                typeof(string),
                typeof(PanelBehavior),
                new UIPropertyMetadata(null, OnDefaultFocusChildChanged));

        public static string GetDefaultFocusChild(Panel panel)
        {
            return (string)panel.GetValue(DefaultFocusChildProperty);
        }

        public static void SetDefaultFocusChild(Panel panel, string value)
        {
            panel.SetValue(DefaultFocusChildProperty, value);
        }

        /// <summary>
        /// The panel must be focusable to receive focus at all, and that focus is what triggers the
        /// redirect. Removing before adding keeps a single GotFocus handler.
        /// </summary>
        private static void OnDefaultFocusChildChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            var panel = depObj as Panel;
            if (panel == null)
            {
                return;
            }

            var defaultFocusChild = e.NewValue as string;
            if (string.IsNullOrEmpty(defaultFocusChild))
            {
                return;
            }

            panel.Focusable = true;
            panel.GotFocus -= Panel_GotFocus;
            panel.GotFocus += Panel_GotFocus;
        }

        /// <summary>
        /// GotFocus bubbles, so the OriginalSource check ignores focus that lands on children and
        /// redirects only when the panel itself was focused. Nothing happens if no descendant with
        /// the name is found.
        /// </summary>
        private static void Panel_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!(sender is Panel) || sender != e.OriginalSource)
            {
                return;
            }

            var panel = sender as Panel;
            var child = VisualTreeHelperEx.FindChild<FrameworkElement>(panel, GetDefaultFocusChild(panel));
            if (child != null)
            {
                child.Focus();
            }
        }

        #endregion
    }
}
