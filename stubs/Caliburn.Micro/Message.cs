// Stand-in for Caliburn.Micro 1.x: cal:Message.Attach, invoking view model methods from element events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;

namespace Caliburn.Micro
{
    /// <summary>
    /// <c>Message.Attach</c> takes messages separated by ';', each
    /// <c>[Event Name] = [Action Method(params)]</c> or just <c>Method(params)</c>, which uses the
    /// element's default event (see <see cref="ConventionManager"/>). When the event fires the
    /// method of that name is called on the action target (<see cref="Action"/>), with the
    /// parameters $source (the element), $eventArgs, $dataContext, $this, a quoted or plain literal,
    /// or the element's convention value for any other $name. A property or method "Can" + method
    /// guards the call and, on a property, also sets the element's IsEnabled. A method returning
    /// results runs them as a coroutine.
    /// </summary>
    public static class Message
    {
        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(string), typeof(Message), new PropertyMetadata(null, OnAttachChanged));

        private static readonly DependencyProperty HandlersProperty =
            DependencyProperty.RegisterAttached("Handlers", typeof(List<ActionHandler>), typeof(Message), new PropertyMetadata(null));

        private static readonly Regex LongForm = new Regex(@"^\s*\[\s*Event\s+(?<event>\w+)\s*\]\s*=\s*\[\s*Action\s+(?<action>.+)\]\s*$");

        public static string GetAttach(DependencyObject d)
        {
            return (string)d.GetValue(AttachProperty);
        }

        public static void SetAttach(DependencyObject d, string value)
        {
            d.SetValue(AttachProperty, value);
        }

        private static void OnAttachChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var old = (List<ActionHandler>)d.GetValue(HandlersProperty);
            if (old != null)
            {
                old.ForEach(h => h.Detach());
                d.ClearValue(HandlersProperty);
            }

            var text = e.NewValue as string;
            if (string.IsNullOrWhiteSpace(text) || !(d is FrameworkElement || d is FrameworkContentElement))
            {
                return;
            }

            var handlers = new List<ActionHandler>();
            foreach (var message in text.Split(';').Where(m => !string.IsNullOrWhiteSpace(m)))
            {
                string eventName, action;
                var match = LongForm.Match(message);
                if (match.Success)
                {
                    eventName = match.Groups["event"].Value;
                    action = match.Groups["action"].Value.Trim();
                }
                else
                {
                    var convention = ConventionManager.GetElementConvention(d.GetType());
                    eventName = convention != null ? convention.EventName : "Loaded";
                    action = message.Trim();
                }

                handlers.Add(new ActionHandler(d, eventName, action));
            }

            d.SetValue(HandlersProperty, handlers);
        }

        /// <summary>
        /// One message on an element (FrameworkElement or, as for bar items, FrameworkContentElement).
        /// </summary>
        private class ActionHandler
        {
            private readonly DependencyObject _element;
            private readonly EventInfo _event;
            private readonly Delegate _handler;
            private readonly string _methodName;
            private readonly string[] _parameters;
            private INotifyPropertyChanged _guardSource;

            public ActionHandler(DependencyObject element, string eventName, string action)
            {
                _element = element;
                var open = action.IndexOf('(');
                _methodName = (open < 0 ? action : action.Substring(0, open)).Trim();
                _parameters = open < 0
                    ? new string[0]
                    : action.Substring(open + 1, action.LastIndexOf(')') - open - 1).Split(',').Select(p => p.Trim()).Where(p => p.Length > 0).ToArray();

                _event = element.GetType().GetEvent(eventName);
                if (_event == null)
                {
                    throw new ArgumentException(string.Format("{0} has no event {1}.", element.GetType().Name, eventName));
                }

                _handler = Delegate.CreateDelegate(_event.EventHandlerType, this, typeof(ActionHandler).GetMethod("OnEvent", BindingFlags.NonPublic | BindingFlags.Instance));
                _event.AddEventHandler(element, _handler);

                HookContext(true);
                UpdateGuard();
            }

            public void Detach()
            {
                _event.RemoveEventHandler(_element, _handler);
                HookContext(false);
                SetGuardSource(null);
            }

            /// <summary>
            /// The target can change when the element loads or its DataContext changes.
            /// </summary>
            private void HookContext(bool hook)
            {
                var element = _element as FrameworkElement;
                var content = _element as FrameworkContentElement;
                if (hook && element != null)
                {
                    element.Loaded += OnContextMayHaveChanged;
                    element.DataContextChanged += OnDataContextChanged;
                }
                else if (element != null)
                {
                    element.Loaded -= OnContextMayHaveChanged;
                    element.DataContextChanged -= OnDataContextChanged;
                }
                else if (hook)
                {
                    content.Loaded += OnContextMayHaveChanged;
                    content.DataContextChanged += OnDataContextChanged;
                }
                else
                {
                    content.Loaded -= OnContextMayHaveChanged;
                    content.DataContextChanged -= OnDataContextChanged;
                }
            }

            private object DataContext
            {
                get
                {
                    var element = _element as FrameworkElement;
                    return element != null ? element.DataContext : ((FrameworkContentElement)_element).DataContext;
                }
            }

            private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
            {
                UpdateGuard();
            }

            private void OnContextMayHaveChanged(object sender, RoutedEventArgs e)
            {
                UpdateGuard();
            }

            private void SetGuardSource(INotifyPropertyChanged source)
            {
                if (_guardSource != null)
                {
                    _guardSource.PropertyChanged -= OnTargetPropertyChanged;
                }

                _guardSource = source;
                if (_guardSource != null)
                {
                    _guardSource.PropertyChanged += OnTargetPropertyChanged;
                }
            }

            private void OnTargetPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == "Can" + _methodName)
                {
                    UpdateGuard();
                }
            }

            /// <summary>
            /// Follows the current target's "Can" property into the element's IsEnabled.
            /// </summary>
            private void UpdateGuard()
            {
                var target = Action.FindTarget(_element);
                var guard = target == null ? null : target.GetType().GetProperty("Can" + _methodName, BindingFlags.Public | BindingFlags.Instance);
                SetGuardSource(guard != null ? target as INotifyPropertyChanged : null);
                if (guard != null && guard.PropertyType == typeof(bool))
                {
                    var enabled = (bool)guard.GetValue(target, null);
                    var element = _element as UIElement;
                    if (element != null)
                    {
                        element.IsEnabled = enabled;
                    }
                    else
                    {
                        ((ContentElement)_element).IsEnabled = enabled;
                    }
                }
            }

            private void OnEvent(object sender, EventArgs e)
            {
                var target = Action.FindTarget(_element);
                if (target == null)
                {
                    throw new InvalidOperationException(string.Format("No target found for method {0}.", _methodName));
                }

                var method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == _methodName && m.GetParameters().Length == _parameters.Length);
                if (method == null)
                {
                    throw new InvalidOperationException(string.Format("No method {0} with {1} parameters on {2}.", _methodName, _parameters.Length, target.GetType().Name));
                }

                var args = method.GetParameters().Select((p, i) => Convert(Evaluate(_parameters[i], e), p.ParameterType)).ToArray();

                if (!CanInvoke(target, args))
                {
                    return;
                }

                object returned;
                try
                {
                    returned = method.Invoke(target, args);
                }
                catch (TargetInvocationException ex)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    throw;
                }

                var context = new ActionExecutionContext { Target = target, Method = method, EventArgs = e };
                var single = returned as IResult;
                if (single != null)
                {
                    Coroutine.BeginExecute(new List<IResult> { single }.GetEnumerator(), context);
                }

                var many = returned as IEnumerable<IResult>;
                if (many != null)
                {
                    Coroutine.BeginExecute(many.GetEnumerator(), context);
                }
            }

            private bool CanInvoke(object target, object[] args)
            {
                var type = target.GetType();
                var property = type.GetProperty("Can" + _methodName, BindingFlags.Public | BindingFlags.Instance);
                if (property != null && property.PropertyType == typeof(bool))
                {
                    return (bool)property.GetValue(target, null);
                }

                var guard = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == "Can" + _methodName && m.ReturnType == typeof(bool) && m.GetParameters().Length == args.Length);
                return guard == null || (bool)guard.Invoke(target, args);
            }

            private object Evaluate(string parameter, EventArgs e)
            {
                switch (parameter.ToLowerInvariant())
                {
                    case "$source":
                    case "$this":
                        return _element;
                    case "$eventargs":
                        return e;
                    case "$datacontext":
                        return DataContext;
                }

                // Here $view and $executionContext fall through to the element's convention value.
                // Caliburn.Micro resolves them to the view and to the ActionExecutionContext.
                if (parameter.StartsWith("$", StringComparison.Ordinal))
                {
                    // Any other $name is the element's own convention value.
                    var convention = ConventionManager.GetElementConvention(_element.GetType());
                    var property = convention == null ? null : _element.GetType().GetProperty(convention.ParameterProperty);
                    return property == null ? null : property.GetValue(_element, null);
                }

                if (parameter.Length >= 2 && parameter[0] == '\'' && parameter[parameter.Length - 1] == '\'')
                {
                    return parameter.Substring(1, parameter.Length - 2);
                }

                // This stub passes a plain word on as text. Caliburn.Micro binds it to the default
                // property of the element with that name.
                return parameter;
            }

            private static object Convert(object value, Type type)
            {
                if (value == null || type.IsInstanceOfType(value))
                {
                    return value;
                }

                var converter = TypeDescriptor.GetConverter(type);
                return converter.CanConvertFrom(value.GetType()) ? converter.ConvertFrom(value) : value;
            }
        }
    }
}
