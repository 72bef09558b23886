/*
 * Fixes a window's size once its native source exists: it can turn the content-driven size into a
 * minimum and stop further content sizing, and it caps height or width at the current size for any
 * axis the constraint flags omit.
 */
using System;
using System.Windows;

namespace Seagull.Wpf.Interactivity.Behaviors {
    public class WindowSizingBehavior : BehaviorBase<Window> {
        public static readonly DependencyProperty LockSizeToContentProperty =
            DependencyProperty.Register("LockSizeToContent", typeof(bool),
            typeof(WindowSizingBehavior),
            new FrameworkPropertyMetadata(false));


        public static readonly DependencyProperty WindowResizeConstraintProperty =
            DependencyProperty.Register("WindowResizeConstraint", typeof(WindowResizeConstraintValue),
        typeof(WindowSizingBehavior),
        new FrameworkPropertyMetadata(WindowResizeConstraintValue.AllowResizeAll));

        /// <summary>
        /// Flags combine by bits: AllowResizeAll is 3, and AllowResizeNone is 0, which makes both
        /// HasFlag checks below fail and caps both axes.
        /// </summary>
        [Flags]
        public enum WindowResizeConstraintValue {
            AllowResizeNone = 0,
            AllowResizeHorizontal = 1,
            AllowResizeVertical = 2,
            AllowResizeAll = AllowResizeHorizontal | AllowResizeVertical
        }


        public override void OnConnectHandlers() {
            AssociatedObject.SourceInitialized += OnAssociatedObjectSourceInitialized;
            // If the window already has a presentation source, SourceInitialized has already been
            // raised, so the handler runs directly or the sizing would never happen.
            if (PresentationSource.FromVisual(AssociatedObject) != null) {
                OnAssociatedObjectSourceInitialized(AssociatedObject, EventArgs.Empty);
            }
        }

        public override void OnDisconnectHandlers() {
            AssociatedObject.SourceInitialized -= OnAssociatedObjectSourceInitialized;
        }

        private void OnAssociatedObjectSourceInitialized(object sender, EventArgs e) {
            if (LockSizeToContent) {
                // Example: with WidthAndHeight and an actual size of 400 by 300, MinWidth becomes
                // 400, MinHeight 300, then SizeToContent becomes Manual so the window stops
                // following its content but can still grow.
                var lockedDimension = this.AssociatedObject.SizeToContent;

                if (lockedDimension == SizeToContent.Height || lockedDimension == SizeToContent.WidthAndHeight) {
                    AssociatedObject.MinHeight = AssociatedObject.ActualHeight;
                }
                if (lockedDimension == SizeToContent.Width || lockedDimension == SizeToContent.WidthAndHeight) {
                    AssociatedObject.MinWidth = AssociatedObject.ActualWidth;
                }

                if (lockedDimension == SizeToContent.Height || lockedDimension == SizeToContent.Width || lockedDimension == SizeToContent.WidthAndHeight) {
                    // Runs after the actual sizes were read; when SizeToContent is already Manual,
                    // nothing here changes.
                    AssociatedObject.SizeToContent = System.Windows.SizeToContent.Manual;
                }
            }

            // Fix the height if resizing vertically is not allowed.
            if (!WindowResizeConstraint.HasFlag(WindowResizeConstraintValue.AllowResizeVertical)) {
                // Example: with only AllowResizeHorizontal (1) the vertical bit is missing, so
                // MaxHeight equals the current height; with a locked MinHeight the height is
                // fixed.
                AssociatedObject.MaxHeight = AssociatedObject.ActualHeight;
            }

            // Fix the width if resizing horizontally is not allowed.
            if (!WindowResizeConstraint.HasFlag(WindowResizeConstraintValue.AllowResizeHorizontal)) {
                AssociatedObject.MaxWidth = AssociatedObject.ActualWidth;
            }
        }

        /// <summary>
        /// If true, and <see cref="Window.SizeToContent"/> is set to other than Manual, the size will be automatically fixed when the window is loaded.
        /// Use this property only in cases the size of the window is entirely determined by its contents.
        /// </summary>
        public bool LockSizeToContent {
            get { return (bool)GetValue(LockSizeToContentProperty); }
            set { SetValue(LockSizeToContentProperty, value); }
        }

        public WindowResizeConstraintValue WindowResizeConstraint {
            get { return (WindowResizeConstraintValue)GetValue(WindowResizeConstraintProperty); }
            set { SetValue(WindowResizeConstraintProperty, value); }
        }
    }
}
