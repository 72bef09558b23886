// Stand-in for Caliburn.Micro 1.x: binding a view to its view model by name conventions.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Caliburn.Micro
{
    /// <summary>
    /// Binds a view to a view model: the view becomes the model's view, its DataContext and
    /// action target; each named element whose name is a public method of the model triggers that
    /// method on its default event, and each named element whose name is a property of the model
    /// binds its default property to it (an items control also binds SelectedItem to
    /// Active/Selected/Current + singular name when the model has it). Existing bindings and
    /// messages are left alone. Conventions are applied once per view.
    /// </summary>
    public static class ViewModelBinder
    {
        private static readonly DependencyProperty ConventionsAppliedProperty =
            DependencyProperty.RegisterAttached("ConventionsApplied", typeof(bool), typeof(ViewModelBinder), new PropertyMetadata(false));

        public static void Bind(object viewModel, DependencyObject view, object context)
        {
            var viewAware = viewModel as IViewAware;
            if (viewAware != null)
            {
                viewAware.AttachView(view, context);
            }

            var element = View.GetFirstNonGeneratedView(view) as FrameworkElement;
            if (element == null)
            {
                return;
            }

            // With NoContext set, this stub sets neither the DataContext nor the action target,
            // unlike Caliburn.Micro, which still sets the target without a context.
            if (!Caliburn.Micro.Bind.GetNoContext(view))
            {
                element.DataContext = viewModel;
                Action.SetTargetWithoutContext(element, viewModel);
            }

            // This stub applies conventions whatever View.ApplyConventions holds, unlike
            // Caliburn.Micro, which skips them for a view where it is false.
            if ((bool)element.GetValue(ConventionsAppliedProperty))
            {
                return;
            }

            var viewModelType = viewModel.GetType();
            var named = BindingScope.GetNamedElements(element);

            foreach (var method in viewModelType.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => !m.IsSpecialName))
            {
                var target = named.FirstOrDefault(e => string.Equals(e.Name, method.Name, StringComparison.OrdinalIgnoreCase));
                if (target == null || !string.IsNullOrEmpty(Message.GetAttach(target)))
                {
                    continue;
                }

                var convention = ConventionManager.GetElementConvention(target.GetType());
                if (convention == null || convention.EventName == null)
                {
                    continue;
                }

                var parameters = string.Join(",", method.GetParameters().Select(p => "$" + p.Name));
                Message.SetAttach(target, string.Format("[Event {0}] = [Action {1}({2})]", convention.EventName, method.Name, parameters));
                named.Remove(target);
            }

            foreach (var target in named)
            {
                BindProperty(target, viewModelType);
            }

            element.SetValue(ConventionsAppliedProperty, true);
        }

        private static void BindProperty(FrameworkElement target, Type viewModelType)
        {
            // Foo_Bar binds to Foo.Bar.
            var path = target.Name.Replace('_', '.');
            var type = viewModelType;
            PropertyInfo property = null;
            foreach (var part in path.Split('.'))
            {
                property = type.GetProperty(part, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null)
                {
                    return;
                }

                type = property.PropertyType;
            }

            var convention = ConventionManager.GetElementConvention(target.GetType());
            if (convention == null || convention.BindableProperty == null)
            {
                return;
            }

            var bindable = convention.BindableProperty;
            if (bindable == View.ModelProperty && (type == typeof(string) || type.IsValueType))
            {
                bindable = ContentControl.ContentProperty;
            }

            if (BindingOperations.GetBindingBase(target, bindable) != null || target.ReadLocalValue(bindable) != DependencyProperty.UnsetValue)
            {
                return;
            }

            var binding = new Binding(path)
            {
                Mode = property.CanWrite && property.GetSetMethod() != null && !bindable.ReadOnly ? BindingMode.TwoWay : BindingMode.OneWay,
                ValidatesOnDataErrors = typeof(IDataErrorInfo).IsAssignableFrom(viewModelType)
            };
            BindingOperations.SetBinding(target, bindable, binding);

            var selector = target as Selector;
            if (selector != null && BindingOperations.GetBindingBase(selector, Selector.SelectedItemProperty) == null)
            {
                var baseName = path.Split('.').Last();
                var singular = baseName.EndsWith("ies", StringComparison.Ordinal) ? baseName.Substring(0, baseName.Length - 3) + "y"
                    : baseName.EndsWith("s", StringComparison.Ordinal) ? baseName.Substring(0, baseName.Length - 1) : baseName;
                var prefix = path.Contains('.') ? path.Substring(0, path.LastIndexOf('.') + 1) : string.Empty;
                foreach (var candidate in new[] { "Active" + singular, "Selected" + singular, "Current" + singular })
                {
                    var selected = viewModelType.GetProperty(candidate, BindingFlags.Public | BindingFlags.Instance);
                    if (prefix.Length == 0 && selected != null)
                    {
                        BindingOperations.SetBinding(selector, Selector.SelectedItemProperty, new Binding(candidate) { Mode = BindingMode.TwoWay });
                        break;
                    }
                }
            }
        }
    }
}
