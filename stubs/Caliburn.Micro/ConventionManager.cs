// Stand-in for Caliburn.Micro 1.x: name conventions, how a named element binds to a view model.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Caliburn.Micro
{
    /// <summary>
    /// How elements of one type bind: the property a same-named view model property binds to, the
    /// property passed as an action parameter and the event that triggers a same-named action.
    /// </summary>
    public class ElementConvention
    {
        public DependencyProperty BindableProperty { get; set; }

        public string ParameterProperty { get; set; }

        public string EventName { get; set; }
    }

    public static class ConventionManager
    {
        private static readonly Dictionary<Type, ElementConvention> _conventions = new Dictionary<Type, ElementConvention>();

        static ConventionManager()
        {
            AddElementConvention<FrameworkElement>(FrameworkElement.DataContextProperty, "DataContext", "Loaded");
            AddElementConvention<ContentControl>(View.ModelProperty, "DataContext", "Loaded");
            AddElementConvention<ButtonBase>(ContentControl.ContentProperty, "DataContext", "Click");
            AddElementConvention<ToggleButton>(ToggleButton.IsCheckedProperty, "IsChecked", "Click");
            AddElementConvention<TextBox>(TextBox.TextProperty, "Text", "TextChanged");
            AddElementConvention<TextBlock>(TextBlock.TextProperty, "Text", "Loaded");
            AddElementConvention<ItemsControl>(ItemsControl.ItemsSourceProperty, "DataContext", "Loaded");
            AddElementConvention<Selector>(ItemsControl.ItemsSourceProperty, "SelectedItem", "SelectionChanged");
        }

        /// <summary>
        /// Sets the convention for elements of type <typeparamref name="T"/> and types derived
        /// from it that have none of their own.
        /// </summary>
        public static ElementConvention AddElementConvention<T>(DependencyProperty bindableProperty, string parameterProperty, string eventName)
        {
            var convention = new ElementConvention
            {
                BindableProperty = bindableProperty,
                ParameterProperty = parameterProperty,
                EventName = eventName
            };
            _conventions[typeof(T)] = convention;
            return convention;
        }

        /// <summary>
        /// The convention of the nearest type in the element type's base chain.
        /// </summary>
        public static ElementConvention GetElementConvention(Type elementType)
        {
            for (var type = elementType; type != null; type = type.BaseType)
            {
                ElementConvention convention;
                if (_conventions.TryGetValue(type, out convention))
                {
                    return convention;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Finds the named elements of a view.
    /// </summary>
    public static class BindingScope
    {
        private static readonly List<KeyValuePair<Func<Type, bool>, Func<DependencyObject, IEnumerable<DependencyObject>>>> _resolvers =
            new List<KeyValuePair<Func<Type, bool>, Func<DependencyObject, IEnumerable<DependencyObject>>>>();

        /// <summary>
        /// For elements whose type passes <paramref name="filter"/>, <paramref name="resolver"/>
        /// gives the children to search instead of the default ones.
        /// </summary>
        public static void AddChildResolver(Func<Type, bool> filter, Func<DependencyObject, IEnumerable<DependencyObject>> resolver)
        {
            _resolvers.Add(new KeyValuePair<Func<Type, bool>, Func<DependencyObject, IEnumerable<DependencyObject>>>(filter, resolver));
        }

        /// <summary>
        /// The named elements under <paramref name="root"/>, not looking into nested user
        /// controls.
        /// </summary>
        public static List<FrameworkElement> GetNamedElements(DependencyObject root)
        {
            var found = new List<FrameworkElement>();
            var queue = new Queue<DependencyObject>();
            var seen = new HashSet<DependencyObject>();
            queue.Enqueue(root);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                if (!seen.Add(current))
                {
                    continue;
                }

                var element = current as FrameworkElement;
                if (element != null && !string.IsNullOrEmpty(element.Name))
                {
                    found.Add(element);
                }

                if (current is UserControl && current != root)
                {
                    continue;
                }

                foreach (var child in GetChildren(current))
                {
                    if (child != null)
                    {
                        queue.Enqueue(child);
                    }
                }
            }

            return found;
        }

        private static IEnumerable<DependencyObject> GetChildren(DependencyObject current)
        {
            var type = current.GetType();
            foreach (var resolver in _resolvers)
            {
                if (resolver.Key(type))
                {
                    return resolver.Value(current);
                }
            }

            var children = new List<DependencyObject>();
            var headered = current as HeaderedContentControl;
            if (headered != null)
            {
                children.Add(headered.Header as DependencyObject);
            }

            var headeredItems = current as HeaderedItemsControl;
            if (headeredItems != null)
            {
                children.Add(headeredItems.Header as DependencyObject);
            }

            var contentControl = current as ContentControl;
            if (contentControl != null)
            {
                children.Add(contentControl.Content as DependencyObject);
            }

            var itemsControl = current as ItemsControl;
            if (itemsControl != null)
            {
                children.AddRange(itemsControl.Items.OfType<DependencyObject>());
            }

            var panel = current as Panel;
            if (panel != null)
            {
                children.AddRange(panel.Children.OfType<DependencyObject>());
            }

            var decorator = current as Decorator;
            if (decorator != null)
            {
                children.Add(decorator.Child);
            }

            var popup = current as Popup;
            if (popup != null)
            {
                children.Add(popup.Child);
            }

            if (children.Count == 0)
            {
                // Anything else (controls built from templates and the like) is searched through
                // its logical children.
                children.AddRange(LogicalTreeHelper.GetChildren(current).OfType<DependencyObject>());
            }

            return children;
        }
    }
}
