using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Seagull.IntegrationUI.Builder.Main.Utilities {
    /// <summary>
    /// Provides helper methods for finding elements in a visual tree.
    /// </summary>
    internal static class VisualTreeHelperEx {
        /// <summary>
        /// Finds the closest child in the visual tree with the specified type and name.
        /// </summary>
        /// <typeparam name="T">The type of the child to find.</typeparam>
        /// <param name="parent">The parent element to search children.</param>
        /// <param name="childName">The name of the child to search.</param>
        /// <returns>The first matching child, or null if none found.</returns>
        public static T FindChild<T>(this DependencyObject parent, string childName)
           where T : DependencyObject {
            // A null or empty name disables the name filter, so the first descendant of type T
            // matches.
            if (string.IsNullOrEmpty(childName)) {
                return FindChild<T>(parent, predicate: null);
            }

            return FindChild<T>(parent, (child) => child is FrameworkElement && (child as FrameworkElement).Name == childName);
        }

        /// <summary>
        /// Finds the closest child in the visual tree with the specified type and apply the predicate.
        /// </summary>
        /// <typeparam name="T">The type of the child to find.</typeparam>
        /// <param name="parent">The parent element to search children.</param>
        /// <param name="predicate">The predicate to match the child element.</param>
        /// <returns>The first matching child, or null if none found.</returns>
        public static T FindChild<T>(this DependencyObject parent, Func<T, bool> predicate = null)
        where T : DependencyObject {
            // A null parent returns null, so recursing into a leaf needs no guard.
            if (parent is null) {
                return null;
            }

            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            // Depth-first: a match deep under an earlier child wins over a shallower match under a
            // later sibling. "Closest" therefore means first in child order, not nearest in depth.
            for (int i = 0; i < childrenCount; i++) {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                // If the child is of the correct type and matches the specified predicate, it is found.
                T typedChild = child as T;
                // A child of type T that fails the predicate is not returned, but its own subtree
                // is still searched below.
                if (typedChild != null && (predicate == null || predicate(typedChild))) {
                    foundChild = (T)child;
                    break;
                }
                // Otherwise search further using its children.
                foundChild = FindChild(child, predicate);
                if (foundChild != null) {
                    break;
                }
            }
            return foundChild;
        }

        /// <summary>
        /// Finds the closest parent in the visual tree with the specified type and name.
        /// </summary>
        /// <typeparam name="T">The type of the parent to find.</typeparam>
        /// <param name="child">The child element to search parents.</param>
        /// <param name="parentName">The name of the parent to search.</param>
        /// <returns>The first matching parent, or null if none found.</returns>
        public static T FindParent<T>(DependencyObject child, string parentName)
            where T : DependencyObject {
            if (string.IsNullOrEmpty(parentName)) {
                return FindParent<T>(child, predicate: null);
            }

            return FindParent<T>(child, (parent) => parent is FrameworkElement && (parent as FrameworkElement).Name == parentName);
        }

        /// <summary>
        /// Finds the closest parent in the visual tree with the specified type.
        /// </summary>
        /// <typeparam name="T">The type of the parent to find.</typeparam>
        /// <param name="child">The child element to search parents.</param>
        /// <param name="predicate">The predicate to match the parent element.</param>
        /// <returns>The first matching parent, or null if none found.</returns>
        public static T FindParent<T>(this DependencyObject child, Func<T, bool> predicate = null)
           where T : DependencyObject {
            // The starting element itself is never tested; only its ancestors are.
            if (child is null) {
                return null;
            }

            // Get parent.
            DependencyObject parent = GetVisualParent(child);
            // Find the parent that matches the specified type and predicate.
            while (parent != null) {
                if (parent is T typedParent) {
                    if (predicate == null || predicate(typedParent)) {
                        return typedParent;
                    }
                }
                // GetVisualParent returns only a Visual, a Visual3D or null, so this call never
                // receives a content element.
                parent = VisualTreeHelper.GetParent(parent);
            }

            // Finally not found.
            return null;
        }

        /// <summary>
        /// Similar to VisualTreeHelper.GetParent(child), but also works on logical elements.
        /// </summary>
        /// <param name="child">The child element to get the parent.</param>
        /// <returns>The parent of the child element.</returns>
        public static DependencyObject GetVisualParent(DependencyObject child) {
            // For non-logical elements get its visual parent.
            if (child is Visual || child is Visual3D) {
                // Visual and Visual3D elements have a visual parent, so the logical-tree walk is
                // skipped for them.
                return VisualTreeHelper.GetParent(child);
            }

            // For logical elements travel the logical tree.
            while (child is FrameworkContentElement) {
                var logicalChild = (FrameworkContentElement)child;
                if (logicalChild.Parent != null) {
                    child = logicalChild.Parent;
                }
                else if (logicalChild.TemplatedParent != null) {
                    child = logicalChild.TemplatedParent;
                }
                else {
                    break;
                }
            }

            if (child is Visual || child is Visual3D) {
                return child;
            }
            // A content element with neither a Parent nor a TemplatedParent, or a logical chain
            // ending in a non-visual object, yields null.
            return null;
        }
    }
}
