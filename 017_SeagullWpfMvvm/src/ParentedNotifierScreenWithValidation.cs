/*
 * A validating Caliburn.Micro screen that, when NeedsParenting is set, makes the window hosting
 * its view owned by the window hosting its parent screen's view. The base attach handling runs
 * first, and ownership is set afterwards.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;

namespace Seagull.Wpf.Mvvm
{
    /// <summary>
    /// The type argument must be the deriving class itself.
    /// </summary>
    public class ParentedNotifierScreenWithValidation<TViewModel> : ScreenWithValidation<TViewModel>
        where TViewModel : ParentedNotifierScreenWithValidation<TViewModel>
    {
        public bool NeedsParenting { get; set; }

        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);

            // Any missing link returns without changing ownership: the flag is off, there is no
            // window for this view, the parent is not a Screen, or the parent has no view or
            // window.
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

            // Ownership is set only across distinct windows, because WPF does not allow a window
            // to own itself.
            if (!ReferenceEquals(thisWindow, parentWindow))
            {
                thisWindow.Owner = parentWindow;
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
