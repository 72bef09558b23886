// Stand-in for Caliburn.Micro 1.x: finding the view of a view model by name.
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Caliburn.Micro
{
    /// <summary>
    /// The assemblies searched for views.
    /// </summary>
    public static class AssemblySource
    {
        public static readonly BindableCollection<Assembly> Instance = new BindableCollection<Assembly>();
    }

    /// <summary>
    /// Maps a view model type to its view type by name: namespace part "ViewModels" becomes
    /// "Views" and the suffix "ViewModel" becomes "View" (A.ViewModels.FooViewModel ->
    /// A.Views.FooView). With a context the name is A.Views.Foo.&lt;context&gt;. Views are
    /// taken from the container when it has them, else created.
    /// </summary>
    public static class ViewLocator
    {
        /// <summary>
        /// Replaceable: model type, display location, context -> view type or null.
        /// </summary>
        public static Func<Type, DependencyObject, object, Type> LocateTypeForModelType = (modelType, displayLocation, context) =>
        {
            var name = modelType.FullName;
            var tick = name.IndexOf('`');
            if (tick >= 0)
            {
                name = name.Substring(0, tick);
            }

            var dot = name.LastIndexOf('.');
            var ns = dot >= 0 ? name.Substring(0, dot) : string.Empty;
            var typeName = name.Substring(dot + 1);
            ns = string.Join(".", ns.Split('.').Select(part => part == "ViewModels" ? "Views" : part));

            string viewName;
            if (typeName.EndsWith("ViewModel", StringComparison.Ordinal))
            {
                typeName = typeName.Substring(0, typeName.Length - "ViewModel".Length);
                viewName = context == null ? typeName + "View" : typeName + "." + context;
            }
            else if (context == null)
            {
                return null;
            }
            else
            {
                viewName = typeName + "." + context;
            }

            var fullName = ns.Length == 0 ? viewName : ns + "." + viewName;
            var assemblies = AssemblySource.Instance.Concat(new[] { modelType.Assembly }).Distinct();
            return assemblies.Select(a => a.GetType(fullName, false)).FirstOrDefault(t => t != null);
        };

        /// <summary>
        /// The view already attached to the model for this context, else a located one.
        /// </summary>
        public static UIElement LocateForModel(object model, DependencyObject displayLocation, object context)
        {
            var viewAware = model as IViewAware;
            if (viewAware != null)
            {
                var view = viewAware.GetView(context) as UIElement;
                // A window is not reused: once closed it cannot be shown again.
                if (view != null && !(view is Window))
                {
                    return view;
                }
            }

            return LocateForModelType(model.GetType(), displayLocation, context);
        }

        public static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            var viewType = LocateTypeForModelType(modelType, displayLocation, context);
            if (viewType == null)
            {
                return new TextBlock { Text = string.Format("Cannot find view for {0}.", modelType) };
            }

            return GetOrCreateViewType(viewType);
        }

        public static UIElement GetOrCreateViewType(Type viewType)
        {
            UIElement view = null;
            try
            {
                view = IoC.GetAllInstances(viewType).FirstOrDefault() as UIElement;
            }
            catch (InvalidOperationException)
            {
                // No container yet.
            }

            if (view != null)
            {
                return view;
            }

            if (viewType.IsInterface || viewType.IsAbstract || !typeof(UIElement).IsAssignableFrom(viewType))
            {
                return new TextBlock { Text = string.Format("Cannot create {0}.", viewType.FullName) };
            }

            return (UIElement)Activator.CreateInstance(viewType);
        }
    }
}
