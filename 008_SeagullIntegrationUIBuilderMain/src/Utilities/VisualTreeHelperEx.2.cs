using System;
using System.Windows;
using System.Windows.Media;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// A static helper class to provide information about the visual tree.
    /// </summary>
    internal static class VisualTreeHelperEx
    {
        /// <summary>
        /// Looks for a child control within a parent with a specified visual name.
        /// </summary>
        /// <typeparam name="T">The type of the child being looked for.</typeparam>
        /// <param name="parent">The parent control that might contain the child control.</param>
        /// <param name="childName">The name of the visual definition for the child control being looked for.</param>
        /// <returns>The child control with the specified visual name, otherwise null.</returns>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            // A null or empty name means no name filter, so the first descendant of type T is
            // returned.
            if (string.IsNullOrEmpty(childName))
            {
                return FindChild<T>(parent, (Func<T, bool>)null);
            }

            // Only FrameworkElement carries a Name; other T instances never match a non-empty
            // name.
            return FindChild<T>(parent, child => (child is FrameworkElement) && ((child as FrameworkElement).Name == childName));
        }

        /// <summary>
        /// Looks for a child control within a parent using a predicate to test for the correct object.
        /// </summary>
        /// <typeparam name="T">The type of the child being looked for.</typeparam>
        /// <param name="parent">The parent control that might contain the child control.</param>
        /// <param name="predicate">The method that will be used to test for the correct child object.</param>
        /// <returns>The control with the specified name and of the specified type that the predicate returns true for, otherwise null.</returns>
        public static T FindChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);

            for (var i = 0; i < childrenCount; i++)
            {
                // Search is depth-first: each child is tested, then its own subtree, before the
                // next sibling.
                var child = VisualTreeHelper.GetChild(parent, i);

                var t = child as T;
                if (t != null)
                {
                    if (predicate != null)
                    {
                        if (predicate(t))
                        {
                            foundChild = (T)child;
                            break;
                        }
                    }
                    else
                    {
                        foundChild = (T)child;
                        break;
                    }
                }

                // Reached both when the child is not a T and when the predicate rejected it, so a
                // rejected match still has its descendants searched.
                foundChild = FindChild(child, predicate);

                if (foundChild != null)
                {
                    break;
                }
            }

            return foundChild;
        }

        /// <summary>
        /// Looks for a parent control within a child using a predicate to test for the correct object.
        /// </summary>
        /// <typeparam name="T">The type of the parent being looked for.</typeparam>
        /// <param name="child">The child control that the parent is contained in.</param>
        /// <param name="predicate">The method that will be used to test for the correct parent object.
        /// If predicate is null, then this method will return the first parent of the specified type it finds.</param>
        /// <returns>The control of the specified type that the predicate returns true for.</returns>
        public static T FindParent<T>(DependencyObject child, Func<T, bool> predicate = null)
            where T : DependencyObject
        {
            if (child == null)
            {
                return null;
            }

            // The first step uses GetVisualParent so a FrameworkContentElement start can reach the
            // visual tree; later steps use the visual parent only.
            var parentDependencyObject = GetVisualParent(child);

            while (parentDependencyObject != null)
            {
                var parent = parentDependencyObject as T;
                if (parent != null)
                {
                    // With no predicate the nearest ancestor of type T wins; the start object
                    // itself is never tested.
                    if (predicate == null || predicate(parent))
                    {
                        return parent;
                    }
                }

                parentDependencyObject = VisualTreeHelper.GetParent(parentDependencyObject);
            }

            return null;
        }

        /// <summary>
        /// Gets the visual parent of a child.
        /// </summary>
        /// <remarks>
        /// See http://stackoverflow.com/a/1759773 for more information.
        /// </remarks>
        /// <param name="child">The child.</param>
        /// <returns>The visual parent.</returns>
        public static DependencyObject GetVisualParent(DependencyObject child)
        {
            // VisualTreeHelper.GetParent accepts only Visual or Visual3D, so content elements are
            // walked separately below.
            if (child is Visual || child is System.Windows.Media.Media3D.Visual3D)
            {
                return VisualTreeHelper.GetParent(child);
            }

            // Content elements such as Run or Paragraph are climbed through logical Parent, then
            // TemplatedParent, until a visual is reached.
            while (child is FrameworkContentElement)
            {
                var frameworkContentElement = (FrameworkContentElement)child;
                if (frameworkContentElement.Parent != null)
                {
                    child = frameworkContentElement.Parent;
                }
                else if (frameworkContentElement.TemplatedParent != null)
                {
                    child = frameworkContentElement.TemplatedParent;
                }
                else
                {
                    break;
                }
            }

            // Returns the first visual ancestor of a content element; null when the chain ends
            // without one.
            if (child is Visual || child is System.Windows.Media.Media3D.Visual3D)
            {
                return child;
            }

            return null;
        }
    }
}
