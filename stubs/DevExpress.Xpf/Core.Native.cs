// Stand-in for DevExpress WPF: DevExpress.Xpf.Core.Native.LayoutHelper (visual tree searches).
using System;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.Native
{
    public static class LayoutHelper
    {
        /// <summary>First element of <paramref name="type"/> (or derived) in the visual tree under and including <paramref name="element"/>; null if none.</summary>
        public static FrameworkElement FindElementByType(FrameworkElement element, Type type)
        {
            FrameworkElement found = null;
            ForEachElement(element, e =>
            {
                if (found == null && type.IsInstanceOfType(e))
                    found = e;
            });
            return found;
        }

        /// <summary>Calls <paramref name="action"/> for <paramref name="element"/> and every framework element below it, depth first.</summary>
        public static void ForEachElement(FrameworkElement element, Action<FrameworkElement> action)
        {
            if (element == null)
                return;
            action(element);
            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
                ForEachElement(VisualTreeHelper.GetChild(element, i) as FrameworkElement, action);
        }

        /// <summary>Nearest ancestor (visual, else logical) of type <typeparamref name="T"/>; null if none.</summary>
        public static T FindParentObject<T>(DependencyObject child) where T : class
        {
            for (DependencyObject parent = GetParent(child); parent != null; parent = GetParent(parent))
            {
                T result = parent as T;
                if (result != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// Topmost ancestor of <paramref name="element"/>. With <paramref name="useLogicalTree"/> false the visual
        /// tree is followed (falling back to the logical parent where there is no visual one).
        /// </summary>
        public static DependencyObject FindRoot(DependencyObject element, bool useLogicalTree)
        {
            if (element == null)
                return null;
            DependencyObject root = element;
            while (true)
            {
                DependencyObject parent = useLogicalTree ? LogicalTreeHelper.GetParent(root) : GetParent(root);
                if (parent == null)
                    return root;
                root = parent;
            }
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
                return VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);
            return LogicalTreeHelper.GetParent(element);
        }
    }
}
