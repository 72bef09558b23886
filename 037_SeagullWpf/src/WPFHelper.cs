using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Seagull.Wpf {
    public static class WPFHelper {
        /// <summary>
        /// Find parent childs dependencyobject
        /// </summary>
        /// <typeparam name="T">Parent dependencyobject type</typeparam>
        /// <param name="current">Child</param>
        public static T GetParentDependencyObject<T>(DependencyObject current) where T : DependencyObject {
            // The starting object itself is returned when it already is a T. The type test accepts
            // derived types.
            do {
                if (current != null && current is T) {
                    return (T)current;
                }
                current = current == null ? null : VisualTreeHelper.GetParent(current);
            } while (current != null);
            return null;
        }

        /// <summary>
        /// Find parent childs dependencyobject
        /// </summary>
        /// <typeparam name="T">Parent dependecyobject type</typeparam>
        /// <param name="current">Child</param>
        /// <param name="skipCurrentItem">If true count current item as a valid dependecyobject</param>
        public static T GetParentDependencyObject<T>(DependencyObject current, bool skipCurrentItem) where T : DependencyObject {
            if (current == null) {
                return null;
            }
            // The search then begins at the visual parent, so current itself is never returned.
            if (skipCurrentItem) {
                return GetParentDependencyObject<T>(VisualTreeHelper.GetParent(current));
            }
            else {
                return GetParentDependencyObject<T>(current);
            }
        }

        /// <summary>
        /// Finds a Child of a given item in the visual tree. 
        /// </summary>
        /// <param name="parent">A direct parent of the queried item.</param>
        /// <typeparam name="T">The type of the queried item.</typeparam>
        /// <param name="childName">The name of the requested visual child.</param>
        /// <returns>
        /// The requested visual child of the specified object.
        /// </returns>
        public static T FindChildByName<T>(DependencyObject parent, string childName) where T : DependencyObject {
            if (parent == null)
                return null;

            T foundChild = null;

            // Depth-first in child order. When childName is null or empty, the first T found is
            // returned.
            var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < childrenCount; i++) {
                var child = VisualTreeHelper.GetChild(parent, i);

                var typedChild = child as T;
                if (typedChild == null) {
                    // Only non-T children are searched. A T whose name does not match is skipped
                    // together with its whole subtree.
                    foundChild = FindChildByName<T>(child, childName);

                    // If the child is not found in the first pass, move to the next child
                    if (foundChild == null)
                        continue;
                } else if (!string.IsNullOrEmpty(childName)) {
                    var frameworkElement = child as FrameworkElement;
                    // If the child's name is set for search
                    if (frameworkElement == null || frameworkElement.Name != childName)
                        continue;

                    foundChild = (T)child;
                } else {
                    // Child element found.
                    foundChild = (T)child;
                }
                break;
            }

            return foundChild;
        }

        /// <summary>
        /// Finds a Child of a given item in the visual tree. 
        /// </summary>
        /// <param name="parent">A direct parent of the queried item.</param>
        /// <param name="name">The name of the requested visual child.</param>
        /// <returns>
        /// The requested visual child of the specified object.
        /// </returns>
        public static DependencyObject FindChildByName(DependencyObject parent, string name) {
            if (parent == null || string.IsNullOrWhiteSpace(name))
                return null;

            // Depth-first, and the first match in child order wins. A null or whitespace name
            // returns null without searching. The element's own Name is compared only, without
            // namescope lookup.
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++) {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child == null)
                    continue;

                var frameworkElement = child as FrameworkElement;
                if (frameworkElement != null && frameworkElement.Name == name)
                    return child;

                var childOfChild = FindChildByName(child, name);
                if (childOfChild != null)
                    return childOfChild;
            }
            return null;
        }

        /// <summary>
        /// Each child is tested before its descendants, so the nearest T along the first branch
        /// wins.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++) {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child != null && child is T) {
                    return (T)child;
                }
                var childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null)
                    return childOfChild;
            }

            return null;
        }

        /// <summary>
        /// The search does not descend into a matched T, so Ts nested inside a match are not
        /// collected.
        /// </summary>
        public static List<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject {
            var children = new List<T>();
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++) {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child != null && child is T) {
                    children.Add(child as T);
                }
                else {
                    var childOfChild = FindVisualChildren<T>(child);
                    if (childOfChild.Count > 0)
                        children.AddRange(childOfChild);

                }
            }
            return children;
        }

        public static T FindVisualParent<T>(DependencyObject source) where T : DependencyObject {
            // This is an exact type comparison, unlike GetParentDependencyObject, so subclasses of
            // T are not matched. source is returned when it is exactly a T.
            while (source != null && source.GetType() != typeof(T)) {
                source = VisualTreeHelper.GetParent(source);
            }
            return source as T;
        }

        public static DataGridCell GetCell(DataGrid theGrid, int row, int column) {
            var rowContainer = GetRow(theGrid, row);
            if (rowContainer != null) {
                var presenter = FindVisualChild<DataGridCellsPresenter>(rowContainer);
                // The cell container may not exist yet under virtualization. Scrolling the column
                // into view generates it before the second lookup.
                var cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                if (cell == null) {
                    theGrid.ScrollIntoView(rowContainer.Item, theGrid.Columns[column]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                }
                return cell;
            }
            return null;
        }

        public static DataGridRow GetRow(DataGrid theGrid, int index) {
            var row = (DataGridRow)theGrid.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null) {
                // Layout is updated and the row scrolled into view so a virtualized row container
                // is generated. An index outside Items throws.
                theGrid.UpdateLayout();
                theGrid.ScrollIntoView(theGrid.Items[index]);
                row = (DataGridRow)theGrid.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        /// <summary>
        /// Determines whether the child item is within the visual area of the scroll viewer.
        /// </summary>
        /// <param name="childItem">The child item.</param>
        /// <param name="scrollViewer">The parent scroll viewer.</param>
        /// <returns><c>true</c> if the child is within the visual area of the parent; otherwise, <c>false</c>.</returns>
        public static Boolean IsItemFullyOrPartiallyVisible(FrameworkElement childItem, FrameworkElement scrollViewer) {
            // Any exception yields false, such as TransformToAncestor failing when childItem is
            // not a descendant of scrollViewer.
            try {
                if (childItem == null || scrollViewer == null) {
                    return false;
                }

                // Get the Rectangle for the TextBox based on the
                // ScrollContentPresenter's coordinate system.
                var transform = childItem.TransformToAncestor(scrollViewer);

                if (transform == null) {
                    return false;
                }

                // The child's bounds in scroll viewer coordinates. For example, a child 20 high at
                // offset 290 spans 290 to 310, which overlaps a viewer 300 high.
                var textBoxRectangle = transform.TransformBounds(new Rect(new Point(0, 0), childItem.RenderSize));

                // Check if the text box's bounds are partially contained
                // in the scroll viewer's bounds.
                var scrollViewerRectangle = new Rect(new Point(0, 0), scrollViewer.RenderSize);
                // Partial overlap counts as visible, and so does a shared edge.
                return (scrollViewerRectangle.IntersectsWith(textBoxRectangle));
            }
            catch (Exception) {
                return false;
            }
        }
    }
}
