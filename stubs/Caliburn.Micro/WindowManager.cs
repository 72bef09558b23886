// Stand-in for Caliburn.Micro 1.x: showing view models in windows, dialogs and popups.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Caliburn.Micro
{
    public interface IWindowManager
    {
        bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null);

        void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null);

        void ShowPopup(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }

    /// <summary>
    /// Locates the view of a model, wraps it in a window or popup, binds it, and conducts the
    /// model: it is activated when shown and deactivated (closed) when the window closes. A model
    /// that guards its closing is asked before the window closes. Each setting is assigned to the
    /// window or popup property of the same name.
    /// </summary>
    public class WindowManager : IWindowManager
    {
        public virtual bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            return CreateWindow(rootModel, true, context, settings).ShowDialog();
        }

        public virtual void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            // This stub always opens a new window, unlike Caliburn.Micro, which navigates a main
            // NavigationWindow to the model's page when there is one.
            CreateWindow(rootModel, false, context, settings).Show();
        }

        public virtual void ShowPopup(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            // This stub sets no PlacementTarget, unlike Caliburn.Micro, which places the popup
            // relative to the active window when no settings are given.
            var popup = new Popup { Placement = PlacementMode.MousePoint, AllowsTransparency = true };
            ApplySettings(popup, settings);
            var view = ViewLocator.LocateForModel(rootModel, popup, context);
            popup.Child = view;
            popup.SetValue(View.IsGeneratedProperty, true);
            ViewModelBinder.Bind(rootModel, popup, null);
            Action.SetTargetWithoutContext(view, rootModel);

            ScreenExtensions.TryActivate(rootModel);
            popup.Closed += (s, e) => ScreenExtensions.TryDeactivate(rootModel, true);

            // Opened whatever the settings say, once the model is bound and active.
            popup.IsOpen = true;
            popup.CaptureMouse();
        }

        protected virtual Window CreateWindow(object rootModel, bool isDialog, object context, IDictionary<string, object> settings)
        {
            var view = ViewLocator.LocateForModel(rootModel, null, context);
            var window = view as Window;
            if (window == null)
            {
                window = new Window
                {
                    Content = view,
                    SizeToContent = SizeToContent.WidthAndHeight
                };
                window.SetValue(View.IsGeneratedProperty, true);
            }

            var owner = InferOwner();
            if (owner != null && owner != window)
            {
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            ViewModelBinder.Bind(rootModel, window, context);

            if (rootModel is IHaveDisplayName && BindingOperations.GetBindingBase(window, Window.TitleProperty) == null)
            {
                window.SetBinding(Window.TitleProperty, new Binding("DisplayName") { Mode = BindingMode.TwoWay });
            }

            ApplySettings(window, settings);
            Conduct(rootModel, window);
            return window;
        }

        private static void Conduct(object model, Window window)
        {
            ScreenExtensions.TryActivate(model);

            bool closingConfirmed = false;
            var guard = model as IGuardClose;
            if (guard != null)
            {
                window.Closing += (s, e) =>
                {
                    if (closingConfirmed || e.Cancel)
                    {
                        return;
                    }

                    bool answered = false, canClose = false;
                    // In this stub, a true answer given after this handler returns never closes
                    // the window, unlike Caliburn.Micro, whose window conductor then closes it.
                    guard.CanClose(result =>
                    {
                        answered = true;
                        canClose = result;
                    });

                    // A guard that answers later closes the window itself when it answers.
                    e.Cancel = !answered || !canClose;
                };
            }

            window.Closed += (s, e) =>
            {
                closingConfirmed = true;
                ScreenExtensions.TryDeactivate(model, true);
            };

            var deactivate = model as IDeactivate;
            if (deactivate != null)
            {
                deactivate.Deactivated += (s, e) =>
                {
                    if (e.WasClosed && !closingConfirmed)
                    {
                        closingConfirmed = true;
                        window.Close();
                    }
                };
            }
        }

        private static Window InferOwner()
        {
            var application = Application.Current;
            if (application == null)
            {
                return null;
            }

            var active = application.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            return active ?? application.MainWindow;
        }

        private static void ApplySettings(object target, IEnumerable<KeyValuePair<string, object>> settings)
        {
            if (settings == null)
            {
                return;
            }

            var type = target.GetType();
            foreach (var pair in settings)
            {
                var property = type.GetProperty(pair.Key);
                if (property != null && property.CanWrite)
                {
                    var value = pair.Value;
                    // This stub converts a mismatched value with the property's type converter,
                    // unlike Caliburn.Micro, which assigns each setting unchanged.
                    if (value != null && !property.PropertyType.IsInstanceOfType(value))
                    {
                        value = TypeDescriptor.GetConverter(property.PropertyType).ConvertFrom(value);
                    }

                    property.SetValue(target, value, null);
                }
            }
        }
    }
}
