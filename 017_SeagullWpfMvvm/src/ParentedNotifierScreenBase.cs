/*
 * A Caliburn.Micro screen that, when NeedsParenting is set, makes the window showing its view an
 * owned window of the window showing its parent screen's view. OnViewAttached does this as the
 * view is attached, and SetProperty forwards property updates to PropertyNotifyExtensions.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using Caliburn.Micro;

namespace Seagull.Wpf.Mvvm
{
    public class ParentedNotifierScreenBase : Screen
    {
        public bool NeedsParenting { get; set; }

        protected override void OnViewAttached(object view,
                                               object context)
        {
            try
            {
                // Each missing link ends the method early without changing ownership: the flag is
                // off, there is no hosting window, the parent is not a Screen, or the parent has
                // no view or window.
                if (!NeedsParenting)
                {
                    return;
                }

                // Try to get the window that possibly hosts this ViewModel
                var thisWindow = Window.GetWindow(view as DependencyObject);
                if (thisWindow == null)
                {
                    return;
                }
                var parentScreen = Parent as Screen;
                if (parentScreen == null)
                {
                    return;
                }

                var parentView = parentScreen.GetView(null) as DependencyObject;
                if (parentView == null)
                {
                    return;
                }

                var parentWindow = Window.GetWindow(parentView);
                if (parentWindow == null)
                {
                    return;
                }

                // Ownership is set only across distinct windows, because WPF does not allow a
                // window to own itself.
                if (!ReferenceEquals(thisWindow,
                                     parentWindow))
                {
                    thisWindow.Owner = parentWindow;
                }
            }
            finally
            {
                // Placed in finally so Caliburn's own attach handling runs after ownership is set,
                // and also on every early return or exception.
                base.OnViewAttached(view,
                                    context);
            }
        }

        public bool SetProperty<T>(ref T property,
                                   T value,
                                   Expression<Func<T>> propertyIdentifier)
        {
            return PropertyNotifyExtensions.SetProperty(this,
                                                        ref property,
                                                        value,
                                                        propertyIdentifier);
        }
    }
}
