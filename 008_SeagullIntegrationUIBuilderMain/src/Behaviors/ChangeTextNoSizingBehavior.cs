using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Seagull.Wpf.Interactivity.Behaviors;

using DevExpress.Xpf.Editors;


namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    /// <summary>
    /// BaseEdit behavior to support DevExpress editors that dynamically change size after changing text
    /// </summary>
    internal class ChangeTextNoSizingBehavior : BehaviorBase<FrameworkElement>
    {
        /// <summary>
        /// These are set when the handlers connect. They are true only if that dimension was auto
        /// (NaN), and only those dimensions get pinned and restored.
        /// </summary>
        private bool _autoWidth;
        private bool _autoHeight;
        private Window _rootWindow;

        /// <summary>
        /// Called when the FrameworkElement has been loaded.
        /// Override this to hook-up events/bindings/etc. to the view.Don't forget to override OnDisconnectHandlers!
        /// </summary>
        public override void OnConnectHandlers()
        {
            base.OnConnectHandlers();

            if (AssociatedBaseEdit == null)
            {
                throw new InvalidOperationException("This behavior only works for DevExpress.Xpf.Editors");
            }

            _autoWidth = Double.IsNaN(AssociatedBaseEdit.Width);
            _autoHeight = Double.IsNaN(AssociatedBaseEdit.Height);

            // A fixed-size editor needs no handling. Removing the handlers that were never added
            // in OnDisconnectHandlers does nothing.
            if (!_autoWidth && !_autoHeight)
            {
                return;
            }

            AssociatedBaseEdit.EditValueChanging += OnEditValueChanging;

            // This walks the logical Parent chain. An editor that is not under a Window there
            // falls back to the currently active window.
            _rootWindow = GetRootWindow(AssociatedBaseEdit);

            if (_rootWindow == null)
            {
                _rootWindow = Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive);
            }

            if (_rootWindow != null)
            {
                _rootWindow.SizeChanged += OnWindowSizeChanged;
            }
        }


        /// <summary>
        /// Called when disconnecting from the FrameworkElement's Loaded event.
        /// Override this to unhook events from the AssociatedObject.
        /// </summary>
        public override void OnDisconnectHandlers()
        {
            AssociatedBaseEdit.EditValueChanging -= OnEditValueChanging;

            if (_rootWindow != null)
            {
                _rootWindow.SizeChanged -= OnWindowSizeChanged;
            }

            base.OnDisconnectHandlers();
        }


        private BaseEdit AssociatedBaseEdit
        {
            get
            {
                return AssociatedObject as BaseEdit;
            }
        }


        /// <summary>
        /// Each Parent is cast to FrameworkElement, so a parent of any other type throws
        /// InvalidCastException.
        /// </summary>
        private Window GetRootWindow(FrameworkElement obj)
        {
            if (obj == null || obj.Parent == null)
            {
                return null;
            }
            else if (obj.Parent is Window)
            {
                return obj.Parent as Window;
            }
            else
            {
                return GetRootWindow((FrameworkElement)obj.Parent);
            }
        }


        private void OnEditValueChanging(object sender, EditValueChangingEventArgs e)
        {
            var edit = sender as BaseEdit;

            // NewValue of any type is converted to its text form before checking for empty text.
            // Pinning the current actual size before the new text applies stops the editor from
            // resizing to fit it. Empty text leaves the size alone.
            if (_autoWidth && !String.IsNullOrEmpty(Convert.ToString(e.NewValue)))
            {
                edit.Width = edit.ActualWidth;
            }
            if (_autoHeight && !String.IsNullOrEmpty(Convert.ToString(e.NewValue)))
            {
                edit.Height = edit.ActualHeight;
            }
        }


        /// <summary>
        /// Resizing the window brings back auto sizing so the editor can follow the new layout, and
        /// the next text change pins it again.
        /// </summary>
        private void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_autoWidth)
            {
                AssociatedBaseEdit.Width = Double.NaN;  // back to auto sizing
            }
            if (_autoHeight)
            {
                AssociatedBaseEdit.Height = Double.NaN;
            }
        }
    }
}
