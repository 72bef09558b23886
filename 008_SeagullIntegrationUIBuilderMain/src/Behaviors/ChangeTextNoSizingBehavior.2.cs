using System;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Editors;
using Seagull.Wpf.Interactivity.Behaviors;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    /// <summary>
    /// Sets size once, and there will be no changes in control's size when text changed
    /// </summary>
    class ChangeTextNoSizingBehavior : BehaviorBase<FrameworkElement>      
    {
        bool _autoWidth;
        bool _autoHeight;
        Window _rootWindow;
        
        public override void OnConnectHandlers()
        {
            base.OnConnectHandlers();

            // Attaching to anything other than a BaseEdit fails here rather than silently doing
            // nothing.
            if (AssociatedBaseEdit == null)
            {
                throw new InvalidOperationException("This behavior only works for DevExpress.Xpf.Editors");
            }

            // check whether the size is set,
            // cancel the behavior process if NOT set
            _autoWidth = double.IsNaN(AssociatedBaseEdit.Width);
            // NaN means the size is automatic; only an automatic dimension is ever pinned or
            // released, so an explicit Width or Height is left alone.
            _autoHeight = double.IsNaN(AssociatedBaseEdit.Height);
            // With both dimensions fixed there is nothing to manage, so no handlers are attached
            // and disconnecting later only removes handlers that were never added.
            if (!_autoWidth && !_autoHeight)
            {
                return;
            }

            // when text changed, set the editor's size
            // and register the value changed event
            AssociatedBaseEdit.EditValueChanging += OnEditValueChanging;

            // get the root window in order to set the editor's size back
            // when window size changed
            _rootWindow = GetRootWindow(AssociatedBaseEdit);
            // The parent walk fails while the editor is not yet in a window's logical tree, so the
            // active window is used instead.
            if (_rootWindow == null)
            {
                // SingleOrDefault throws if more than one window reports IsActive.
                _rootWindow = Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive);
            }

            if (_rootWindow != null)
            {
                // Without this handler a pinned size would never be released, and the editor would
                // not follow the window when it is resized.
                _rootWindow.SizeChanged += OnWindowSizeChanged;
            }
        }

        public override void OnDisconnectHandlers()
        {
            AssociatedBaseEdit.EditValueChanging -= OnEditValueChanging;

            if (_rootWindow != null)
            {
                _rootWindow.SizeChanged -= OnWindowSizeChanged;
            }

            base.OnDisconnectHandlers();
        }

        DevExpress.Xpf.Editors.BaseEdit AssociatedBaseEdit
        {
            get
            {
                return AssociatedObject as DevExpress.Xpf.Editors.BaseEdit;
            }
        }

        /// <summary>
        /// Get the root window
        /// </summary>
        Window GetRootWindow(FrameworkElement obj)
        {
            // Only logical parents are followed; an element hosted in a template has no Parent and
            // yields null.
            if (obj == null || obj.Parent == null)
            {
                return null;
            }

            if (obj.Parent is Window)
            {
                return obj.Parent as Window;
            }
            else
            {
                // The cast throws if a logical parent is not a FrameworkElement.
                return GetRootWindow((FrameworkElement)obj.Parent);
            }
        }

        /// <summary>
        /// Fix the control's current size
        /// </summary>
        void OnEditValueChanging(object sender, EditValueChangingEventArgs e)
        {
            BaseEdit editor = (sender as BaseEdit);
            // Pinning to ActualWidth freezes the current size before the new text can grow or
            // shrink the editor; clearing to empty text leaves it unpinned. A non-string value is
            // converted to its text form.
            if (_autoWidth && !string.IsNullOrEmpty(Convert.ToString(e.NewValue)))
            {
                editor.Width = editor.ActualWidth;
            }
            if (_autoHeight && !string.IsNullOrEmpty(Convert.ToString(e.NewValue)))
            {
                editor.Height = editor.ActualHeight;
            }
        }

        /// <summary>
        /// Re-adjust control's size when root window size changed
        /// </summary>
        void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Resetting to NaN lets the layout resize the editor to fit the window; the next text
            // change pins the new size.
            if (_autoWidth)
            {
                AssociatedBaseEdit.Width = double.NaN;
            }
            if (_autoHeight)
            {
                AssociatedBaseEdit.Height = double.NaN;
            }
        }        
    }
}
