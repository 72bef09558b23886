// Stand-in for Caliburn.Micro 1.x: screens with a lifecycle (initialize, activate, deactivate, close).
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Caliburn.Micro
{
    public interface IHaveDisplayName
    {
        string DisplayName { get; set; }
    }

    public interface IActivate
    {
        bool IsActive { get; }

        void Activate();

        event EventHandler<ActivationEventArgs> Activated;
    }

    /// <summary>
    /// This stub's interface has no AttemptingDeactivation event, unlike Caliburn.Micro's, which a
    /// screen raises before it deactivates; Deactivated is the only deactivation event here.
    /// </summary>
    public interface IDeactivate
    {
        void Deactivate(bool close);

        event EventHandler<DeactivationEventArgs> Deactivated;
    }

    public interface IClose
    {
        void TryClose();
    }

    public interface IGuardClose : IClose
    {
        /// <summary>
        /// Calls <paramref name="callback"/> with true when the object may close.
        /// </summary>
        void CanClose(System.Action<bool> callback);
    }

    public interface IChild
    {
        object Parent { get; set; }
    }

    public interface IViewAware
    {
        void AttachView(object view, object context = null);

        object GetView(object context = null);
    }

    public interface IScreen : IHaveDisplayName, IActivate, IDeactivate, IGuardClose, INotifyPropertyChangedEx
    {
    }

    /// <summary>
    /// These arguments carry no WasInitialized flag in this stub, unlike Caliburn.Micro, where it
    /// tells handlers whether the activation also initialized the screen.
    /// </summary>
    public class ActivationEventArgs : EventArgs
    {
    }

    public class DeactivationEventArgs : EventArgs
    {
        public bool WasClosed { get; set; }
    }

    /// <summary>
    /// Remembers the views attached to it, one per context.
    /// </summary>
    public class ViewAware : PropertyChangedBase, IViewAware
    {
        /// <summary>
        /// The key under which a view attached without a context is kept.
        /// </summary>
        public static readonly object DefaultContext = new object();

        [NonSerialized]
        private Dictionary<object, object> _views = new Dictionary<object, object>();

        protected Dictionary<object, object> Views
        {
            get { return _views ?? (_views = new Dictionary<object, object>()); }
        }

        public virtual void AttachView(object view, object context = null)
        {
            Views[context ?? DefaultContext] = view;

            var element = View.GetFirstNonGeneratedView(view) as FrameworkElement;
            if (element != null)
            {
                if (element.IsLoaded)
                {
                    OnViewLoaded(element);
                }
                else
                {
                    RoutedEventHandler loaded = null;
                    loaded = (s, e) =>
                    {
                        element.Loaded -= loaded;
                        OnViewLoaded(element);
                    };
                    element.Loaded += loaded;
                }
            }

            OnViewAttached(view, context);
        }

        protected virtual void OnViewAttached(object view, object context)
        {
        }

        protected virtual void OnViewLoaded(object view)
        {
        }

        public virtual object GetView(object context = null)
        {
            object view;
            Views.TryGetValue(context ?? DefaultContext, out view);
            return view;
        }
    }

    /// <summary>
    /// A view model with a lifecycle: initialized once on first activation, then activated and
    /// deactivated any number of times, and closed through its parent conductor or its window.
    /// </summary>
    public class Screen : ViewAware, IScreen, IChild
    {
        private bool _isActive;
        private bool _isInitialized;
        private object _parent;
        private string _displayName;

        public Screen()
        {
            _displayName = GetType().FullName;
        }

        public event EventHandler<ActivationEventArgs> Activated;

        public event EventHandler<DeactivationEventArgs> Deactivated;

        public virtual object Parent
        {
            get { return _parent; }
            set
            {
                _parent = value;
                NotifyOfPropertyChange("Parent");
            }
        }

        public virtual string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                NotifyOfPropertyChange("DisplayName");
            }
        }

        public bool IsActive
        {
            get { return _isActive; }
            private set
            {
                _isActive = value;
                NotifyOfPropertyChange("IsActive");
            }
        }

        public bool IsInitialized
        {
            get { return _isInitialized; }
            private set
            {
                _isInitialized = value;
                NotifyOfPropertyChange("IsInitialized");
            }
        }

        public void Activate()
        {
            if (IsActive)
            {
                return;
            }

            if (!IsInitialized)
            {
                IsInitialized = true;
                OnInitialize();
            }

            IsActive = true;
            OnActivate();

            var handler = Activated;
            if (handler != null)
            {
                handler(this, new ActivationEventArgs());
            }
        }

        public void Deactivate(bool close)
        {
            if (!IsActive && !(IsInitialized && close))
            {
                return;
            }

            IsActive = false;
            OnDeactivate(close);

            var handler = Deactivated;
            if (handler != null)
            {
                handler(this, new DeactivationEventArgs { WasClosed = close });
            }

            if (close)
            {
                Views.Clear();
            }
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate(bool close)
        {
        }

        public virtual void CanClose(System.Action<bool> callback)
        {
            callback(true);
        }

        public void TryClose()
        {
            Close(null);
        }

        /// <summary>
        /// Closes the screen; a dialog window showing it ends with <paramref name="dialogResult"/>.
        /// </summary>
        public virtual void TryClose(bool? dialogResult)
        {
            Close(dialogResult);
        }

        private void Close(bool? dialogResult)
        {
            var conductor = Parent as IConductor;
            if (conductor != null)
            {
                conductor.DeactivateItem(this, true);
                return;
            }

            CloseView(dialogResult);
        }

        /// <summary>
        /// Kept apart from <see cref="Close"/> so that closing through a conductor never touches
        /// the WPF types.
        /// </summary>
        private void CloseView(bool? dialogResult)
        {
            foreach (var view in Views.Values)
            {
                // The model's own window: its view, or the window generated around its view.
                var window = view as Window;
                var element = view as FrameworkElement;
                if (window == null && element != null && element.Parent is Window && View.GetIsGenerated((Window)element.Parent))
                {
                    window = (Window)element.Parent;
                }

                if (window != null)
                {
                    try
                    {
                        // Setting DialogResult closes a window shown with ShowDialog.
                        window.DialogResult = dialogResult;
                    }
                    catch (InvalidOperationException)
                    {
                        // Not shown as a dialog.
                        window.Close();
                    }

                    if (dialogResult == null && window.IsVisible)
                    {
                        window.Close();
                    }

                    return;
                }

                var popup = view as Popup;
                if (popup != null)
                {
                    popup.IsOpen = false;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Lifecycle helpers.
    /// </summary>
    public static class ScreenExtensions
    {
        public static void TryActivate(object potentialActivatable)
        {
            var activate = potentialActivatable as IActivate;
            if (activate != null)
            {
                activate.Activate();
            }
        }

        public static void TryDeactivate(object potentialDeactivatable, bool close)
        {
            var deactivate = potentialDeactivatable as IDeactivate;
            if (deactivate != null)
            {
                deactivate.Deactivate(close);
            }
        }

        /// <summary>
        /// Activates <paramref name="child"/> whenever <paramref name="parent"/> activates.
        /// </summary>
        public static void ActivateWith(this IActivate child, IActivate parent)
        {
            parent.Activated += (s, e) => child.Activate();
        }

        /// <summary>
        /// Deactivates (and closes) <paramref name="child"/> whenever <paramref name="parent"/>
        /// does.
        /// </summary>
        public static void DeactivateWith(this IDeactivate child, IDeactivate parent)
        {
            parent.Deactivated += (s, e) => child.Deactivate(e.WasClosed);
        }

        /// <summary>
        /// Ties the child's activation and deactivation to the parent's.
        /// </summary>
        public static void ConductWith<TChild, TParent>(this TChild child, TParent parent)
            where TChild : IActivate, IDeactivate
            where TParent : IActivate, IDeactivate
        {
            child.ActivateWith(parent);
            child.DeactivateWith(parent);
        }
    }
}
