/*
 * Attached properties for WPF panels. ShrinkWidthByChild names a child that is given whatever
 * width the panel's other visible children leave over. Its change callback hooks Loaded, which
 * then hooks SizeChanged and the mouse enter and leave events that recompute that width.
 * DefaultFocusChild makes the panel focusable and passes focus that lands on the panel to a named
 * descendant. All handlers are static and find their panel through the event sender.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Seagull.IntegrationUI.Builder.Main.Utilities;

#endregion

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    internal static class PanelBehavior
    {
        #region ShrinkWidthByChild

        /// <summary>
        /// The value is compared with the Name of each direct child of the panel; the default is
        /// null.
        /// </summary>
        public static readonly DependencyProperty ShrinkWidthByChildProperty =
            DependencyProperty.RegisterAttached(
                "ShrinkWidthByChild", typeof(string), typeof(PanelBehavior),
                new UIPropertyMetadata(null, OnShrinkWidthByChildChanged));

        public static string GetShrinkWidthByChild(Panel panel)
        {
            return (string)panel.GetValue(ShrinkWidthByChildProperty);
        }

        public static void SetShrinkWidthByChild(Panel panel, string value)
        {
            panel.SetValue(ShrinkWidthByChildProperty, value);
        }

        private static void OnShrinkWidthByChildChanged(
            DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            var panel = depObj as Panel;
            if (panel == null) return;

            var nValue = e.NewValue as string;
            // A null or empty value returns here without detaching handlers that were attached for
            // an earlier value.
            if (string.IsNullOrEmpty(nValue)) return;

            // Removing before adding leaves exactly one handler however often the value is set;
            // every subscription in this class follows that pattern.
            panel.Loaded -= Panel_Loaded;
            panel.Loaded += Panel_Loaded;
        }

        private static void Panel_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender is Panel)
            {
                Panel panel = sender as Panel;
                // SizeChanged is tracked only if a visible child follows the named one at load
                // time. ActualWidth is 0 before the first layout pass, so in that case the initial
                // sizing waits for a later event.
                if (HasAnyVisibleElementAfterShrinkingChild(panel, GetShrinkWidthByChild(panel)))
                {
                    panel.SizeChanged -= Panel_SizeChanged;
                    panel.SizeChanged += Panel_SizeChanged;
                    if (panel.ActualWidth > 0)
                    {
                        SetShrinkingChildMaxWidth(panel, panel.ActualWidth);
                    }
                }

                // Hover handlers are attached either way, so hovering recomputes the width even
                // when SizeChanged is not tracked.
                panel.MouseEnter -= Panel_MouseEnterLeave;
                panel.MouseEnter += Panel_MouseEnterLeave;
                panel.MouseLeave -= Panel_MouseEnterLeave;
                panel.MouseLeave += Panel_MouseEnterLeave;
            }
        }


        private static void Panel_MouseEnterLeave(object sender, MouseEventArgs e)
        {
            if (sender is Panel)
            {
                Panel panel = sender as Panel;
                SetShrinkingChildMaxWidth(panel, panel.ActualWidth);
            }
        }

        private static void Panel_SizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            if (sender is Panel)
            {
                Panel panel = sender as Panel;
                SetShrinkingChildMaxWidth(panel, sizeChangedEventArgs.NewSize.Width);
            }
        }

        /// <summary>
        /// Sums the space taken by the other visible children, both before and after the named one,
        /// and gives the named child the rest. Example: the panel is 300 wide. A child before it
        /// has Width 100 and margins 5 and 5, so it counts 110. A child after it has Width NaN and
        /// ActualWidth 40, so it counts 40. The named child has margins 5 and 5, so MaxWidth and
        /// Width become 300 - 150 - 10 = 140.
        /// </summary>
        private static void SetShrinkingChildMaxWidth(Panel panel, double panelWidth)
        {
            string shrinkingChildName = GetShrinkWidthByChild(panel);

            // Calculates the total width of all other visible children
            double otherChildrenWidth = 0;
            FrameworkElement shrinkingChild = null;
            bool hasVisibleElementsAfter = false;
            foreach (var obj in panel.Children)
            {
                FrameworkElement child = obj as FrameworkElement;
                if (child == null) continue;
                // The named child is matched whatever its visibility; if several children share
                // the name, the last one is the one resized.
                if (child.Name == shrinkingChildName)
                {
                    shrinkingChild = child;
                    continue;
                }
                if (child.Visibility != Visibility.Visible) continue;

                if (shrinkingChild != null)
                {
                    hasVisibleElementsAfter = true;
                }

                // An unset Width is NaN and counts as 0, so the larger of the set width and the
                // rendered width is used.
                double width = double.IsNaN(child.Width) ? 0 : child.Width;
                // Take at least actual width into account.
                width = Math.Max(width, child.ActualWidth);
                otherChildrenWidth += width + child.Margin.Left + child.Margin.Right;
                // NOTE: the Shrinking child's Margin will be shrunk accordingly
            }
            if (shrinkingChild != null)
            {
                if (hasVisibleElementsAfter)
                {
                    double margins = shrinkingChild.Margin.Left + shrinkingChild.Margin.Right;
                    // The floor of 1 keeps the width positive when the other children already take
                    // up the whole panel or more.
                    shrinkingChild.MaxWidth = Math.Max(1, panelWidth - otherChildrenWidth - margins);
                    shrinkingChild.Width = shrinkingChild.MaxWidth;
                }
                else
                {
                    // With no visible child after it, both local values are cleared, so a width
                    // set by an earlier pass no longer applies.
                    shrinkingChild.ClearValue(Panel.MaxWidthProperty);
                    shrinkingChild.ClearValue(Panel.WidthProperty);
                }
            }
        }

        /// <summary>
        /// Runs the same scan as above but stops at the first visible child after the named one; it
        /// returns false when no child has the name.
        /// </summary>
        private static bool HasAnyVisibleElementAfterShrinkingChild(
            Panel panel, string shrinkingChildName)
        {
            bool hasShrinkingChild = false, hasVisibleElementsAfter = false;
            foreach (var obj in panel.Children)
            {
                FrameworkElement child = obj as FrameworkElement;
                if (child == null) continue;
                if (child.Name == shrinkingChildName)
                {
                    hasShrinkingChild = true;
                    continue;
                }
                if (child.Visibility != Visibility.Visible) continue;
                if (hasShrinkingChild)
                {
                    hasVisibleElementsAfter = true;
                    break;
                }
            }
            return hasVisibleElementsAfter;
        }

        #endregion

        #region DefaultFocusChild

        public static readonly DependencyProperty DefaultFocusChildProperty =
            DependencyProperty.RegisterAttached(
                "DefaultFocusChild", typeof(string), typeof(PanelBehavior),
                new UIPropertyMetadata(null, OnDefaultFocusChildChanged));

        public static string GetDefaultFocusChild(Panel panel)
        {
            return (string)panel.GetValue(DefaultFocusChildProperty);
        }

        public static void SetDefaultFocusChild(Panel panel, string value)
        {
            panel.SetValue(DefaultFocusChildProperty, value);
        }

        private static void OnDefaultFocusChildChanged(
            DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            var panel = depObj as Panel;
            if (panel == null)
                return;

            var defaultFocusChildName = e.NewValue as string;
            if (string.IsNullOrEmpty(defaultFocusChildName))
                return;

            // Panels are not focusable by default, so without this line the panel could not
            // receive focus at all.
            panel.Focusable = true;
            panel.GotFocus -= Panel_GotFocus;
            panel.GotFocus += Panel_GotFocus;
        }

        private static void Panel_GotFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus bubbles up from descendants. The OriginalSource check limits the redirect
            // to focus that lands on the panel itself, so focusing the child does not trigger it
            // again.
            if (sender is Panel && sender == e.OriginalSource)
            {
                Panel panel = sender as Panel;
                FrameworkElement defaultFocusChild
                    = VisualTreeHelperEx.FindChild<FrameworkElement>(panel, GetDefaultFocusChild(panel));
                if (defaultFocusChild != null)
                {
                    defaultFocusChild.Focus();
                }
            }
        }

        #endregion
    }
}
