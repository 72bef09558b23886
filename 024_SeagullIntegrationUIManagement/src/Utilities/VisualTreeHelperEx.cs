using System;
using System.Windows;
using System.Windows.Media;

namespace Seagull.IntegrationUI.Management.Utilities
{
    static class VisualTreeHelperEx
    {
        #region Methods

        /// <summary>
        /// Depth-first search below parent for the first element of type T, matching Name when
        /// childName is non-empty. Returns null when nothing matches.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, String childName) where T : DependencyObject
        {
            // Confirm parent is valid.
            if (parent == null) return default(T);

            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                // Check whether the child is of the requested type.
                T descendantChild = child as T;
                if (descendantChild != null)
                {
                    // If the childName is set, check to see whether this descendantChild is the child.
                    if (!String.IsNullOrEmpty(childName))
                    {
                        // If the child's name is set for search
                        FrameworkElement frameworkElement = child as FrameworkElement;
                        // Only a FrameworkElement carries a Name, so other T-typed children never
                        // satisfy a named search.
                        if (frameworkElement != null && frameworkElement.Name == childName)
                        {
                            // if the child's name is of the request name
                            foundChild = (T)child;
                            break;
                        }
                    }
                    else
                    {
                        // child element found.
                        foundChild = (T)child;
                        break;
                    }
                }
                // Need to dig deeper to find the desired child.
                foundChild = FindChild<T>(child, childName);

                // A child's subtree is searched before its next sibling. A deep match therefore
                // wins over a later sibling.
                if (foundChild != null) break;
            }
            return foundChild;
        }
        #endregion
    }
}
