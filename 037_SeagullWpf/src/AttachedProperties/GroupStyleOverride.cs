using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Seagull.Wpf.AttachedProperties {
    /// <summary>
    /// Workaround to manipulate the style of a <see cref="GroupStyle"/> that is set on a
    /// <see cref="ItemsControl"/> while still maintaining the automatically generated default GroupStyle in
    /// <see cref="ItemsControl.GroupStyle"/>.
    /// </summary>
    public static class GroupStyleOverride {
        /// <summary>
        /// Gets the override <see cref="GroupStyle"/> to use with the specified <see cref="ItemsControl"/>.
        /// </summary>
        /// <param name="obj">The <see cref="ItemsControl"/> to override a <see cref="GroupStyle"/>.</param>
        /// <returns>The <see cref="GroupStyle"/> that is override for the <see cref="ItemsControl"/>.</returns>
        public static GroupStyle GetOverride(ItemsControl obj) {
            return (GroupStyle)obj.GetValue(OverrideProperty);
        }

        /// <summary>
        /// Sets the override <see cref="GroupStyle"/> to use with the specified <see cref="ItemsControl"/>.
        /// </summary>
        /// <param name="obj">The <see cref="ItemsControl"/> to set the <paramref name="value"/> on.</param>
        /// <param name="value">The override <see cref="GroupStyle"/>.</param>
        public static void SetOverride(ItemsControl obj, GroupStyle value) {
            obj.SetValue(OverrideProperty, value);
        }

        /// <summary>
        /// The old style is removed before the new one is added. The collection therefore holds at
        /// most one style from this property, and its other entries are left alone.
        /// </summary>
        [Localizable(false)]
        private static void OverrideChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var itemsControl = d as ItemsControl;
            if (itemsControl == null) {
                // Setting the attached property through a style on a non-ItemsControl bypasses the
                // typed accessors and fails here.
                throw new InvalidOperationException("GroupStyle can only be overridden on type ItemsControl, or one of its descendants");
            }

            var oldValue = e.OldValue as GroupStyle;
            if (oldValue != null) {
                itemsControl.GroupStyle.Remove(oldValue);
            }

            var newValue = e.NewValue as GroupStyle;
            // Setting null only removes the previous override.
            if (newValue != null) {
                itemsControl.GroupStyle.Add(newValue);
            }
        }

        /// <summary>
        /// Backing store for the Override dependency property.
        /// </summary>
        public static readonly DependencyProperty OverrideProperty =
            DependencyProperty.RegisterAttached(
                "Override",
                typeof(GroupStyle),
                typeof(GroupStyleOverride),
                new UIPropertyMetadata(OverrideChanged));
    }
}
