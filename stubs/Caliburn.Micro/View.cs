// Stand-in for Caliburn.Micro 1.x: the attached properties used in XAML (cal:View.Model, cal:Bind.ModelWithoutContext, Action.TargetWithoutContext).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.caliburnproject.org", "Caliburn.Micro")]
[assembly: XmlnsDefinition("http://caliburnmicro.com", "Caliburn.Micro")]

namespace Caliburn.Micro
{
    /// <summary>
    /// <c>View.Model</c> shows the view of a view model as the content of the element it is set
    /// on, located by <see cref="ViewLocator"/> and bound by <see cref="ViewModelBinder"/>.
    /// </summary>
    public static class View
    {
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.RegisterAttached("Model", typeof(object), typeof(View), new PropertyMetadata(null, OnModelChanged));

        public static readonly DependencyProperty ContextProperty =
            DependencyProperty.RegisterAttached("Context", typeof(object), typeof(View), new PropertyMetadata(null, OnContextChanged));

        /// <summary>
        /// Marks a window or popup made only to host a view.
        /// </summary>
        public static readonly DependencyProperty IsGeneratedProperty =
            DependencyProperty.RegisterAttached("IsGenerated", typeof(bool), typeof(View), new PropertyMetadata(false));

        public static object GetModel(DependencyObject d)
        {
            return d.GetValue(ModelProperty);
        }

        public static void SetModel(DependencyObject d, object value)
        {
            d.SetValue(ModelProperty, value);
        }

        public static object GetContext(DependencyObject d)
        {
            return d.GetValue(ContextProperty);
        }

        public static void SetContext(DependencyObject d, object value)
        {
            d.SetValue(ContextProperty, value);
        }

        public static bool GetIsGenerated(DependencyObject d)
        {
            return (bool)d.GetValue(IsGeneratedProperty);
        }

        /// <summary>
        /// For a generated host, the view it holds; otherwise the view itself.
        /// </summary>
        public static object GetFirstNonGeneratedView(object view)
        {
            var d = view as DependencyObject;
            if (d == null || !GetIsGenerated(d))
            {
                return view;
            }

            var contentControl = d as ContentControl;
            if (contentControl != null)
            {
                return contentControl.Content;
            }

            var popup = d as Popup;
            return popup != null ? popup.Child : view;
        }

        private static void OnModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
            {
                return;
            }

            Show(d, e.NewValue, GetContext(d));
        }

        private static void OnContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var model = GetModel(d);
            if (model != null && e.OldValue != e.NewValue)
            {
                Show(d, model, e.NewValue);
            }
        }

        private static void Show(DependencyObject host, object model, object context)
        {
            if (model == null)
            {
                SetContent(host, null);
                return;
            }

            var view = ViewLocator.LocateForModel(model, host, context);
            // A view still shown elsewhere is detached from its old host first.
            var oldHost = LogicalTreeHelper.GetParent(view) as ContentControl;
            if (oldHost != null && oldHost != host)
            {
                oldHost.Content = null;
            }

            ViewModelBinder.Bind(model, view, context);
            SetContent(host, view);
        }

        /// <summary>
        /// Only ContentControl, ContentPresenter and Decorator hosts take the view in this stub,
        /// and any other host is left unchanged; Caliburn.Micro instead sets whichever property the
        /// host's ContentProperty attribute names.
        /// </summary>
        private static void SetContent(DependencyObject host, object content)
        {
            var contentControl = host as ContentControl;
            if (contentControl != null)
            {
                contentControl.Content = content;
                return;
            }

            var presenter = host as ContentPresenter;
            if (presenter != null)
            {
                presenter.Content = content;
                return;
            }

            var decorator = host as Decorator;
            if (decorator != null)
            {
                decorator.Child = content as UIElement;
            }
        }
    }

    /// <summary>
    /// <c>Bind.ModelWithoutContext</c> binds an existing view to a view model by conventions,
    /// without making the model its DataContext.
    /// </summary>
    public static class Bind
    {
        public static readonly DependencyProperty ModelWithoutContextProperty =
            DependencyProperty.RegisterAttached("ModelWithoutContext", typeof(object), typeof(Bind), new PropertyMetadata(null, OnModelWithoutContextChanged));

        private static readonly DependencyProperty NoContextProperty =
            DependencyProperty.RegisterAttached("NoContext", typeof(bool), typeof(Bind), new PropertyMetadata(false));

        public static object GetModelWithoutContext(DependencyObject d)
        {
            return d.GetValue(ModelWithoutContextProperty);
        }

        public static void SetModelWithoutContext(DependencyObject d, object value)
        {
            d.SetValue(ModelWithoutContextProperty, value);
        }

        internal static bool GetNoContext(DependencyObject d)
        {
            return (bool)d.GetValue(NoContextProperty);
        }

        private static void OnModelWithoutContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // This stub binds the view at once, whether or not the element has loaded;
            // Caliburn.Micro's Bind waits until a FrameworkElement has loaded before binding it.
            if (e.NewValue != null)
            {
                d.SetValue(NoContextProperty, true);
                Action.SetTargetWithoutContext(d, e.NewValue);
                ViewModelBinder.Bind(e.NewValue, d, null);
            }
        }
    }

    /// <summary>
    /// The object on which the actions of an element and its descendants are invoked
    /// (<c>TargetWithoutContext</c>: it does not become the DataContext).
    /// </summary>
    public static class Action
    {
        public static readonly DependencyProperty TargetWithoutContextProperty =
            DependencyProperty.RegisterAttached("TargetWithoutContext", typeof(object), typeof(Action), new PropertyMetadata(null));

        public static object GetTargetWithoutContext(DependencyObject d)
        {
            return d.GetValue(TargetWithoutContextProperty);
        }

        public static void SetTargetWithoutContext(DependencyObject d, object target)
        {
            d.SetValue(TargetWithoutContextProperty, target);
        }

        /// <summary>
        /// The nearest target set on the element or its parents, else the element's DataContext.
        /// </summary>
        internal static object FindTarget(DependencyObject source)
        {
            for (var current = source; current != null; current = LogicalTreeHelper.GetParent(current) ?? (current is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(current) : null))
            {
                var target = current.GetValue(TargetWithoutContextProperty);
                if (target != null)
                {
                    return target;
                }
            }

            var element = source as FrameworkElement;
            var content = source as FrameworkContentElement;
            return element != null ? element.DataContext : content != null ? content.DataContext : null;
        }
    }
}
