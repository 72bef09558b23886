/*
 * Hosts the view for the current ViewModel and ViewContext inside a ScrollViewer whose StackPanel
 * keeps one child view per view type. A change to either property, or loading the control, runs
 * OnModelContextPropertyChanged. It saves the outgoing pair's scroll offset and refreshes the
 * other property's binding. It then locates the view through Caliburn's ViewLocator, shows the
 * child of that type (adding it if absent) and collapses the rest. Finally it restores the offset
 * saved for the incoming pair. Changes that arrive before initialization or loading are ignored,
 * and the Loaded handler makes up for them.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using C = Caliburn.Micro;
    using Seagull.IntegrationUI.Builder.Main.ViewModels;
    using Seagull.Wpf;
    using Action = System.Action;

    /// <summary>
    /// Provides a UI frame for a screen.  It attempts to compose the view and bind it to itself.
    /// </summary>
    internal class ContentView : ContentControl
    {
        #region Static Fields
        /// <summary>
        /// Both properties share one change callback, so changing either the model or the context
        /// re-runs the same view switch.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(object), typeof(ContentView),
                                        new UIPropertyMetadata(null, OnModelContextPropertyChanged));
        public static readonly DependencyProperty ViewContextProperty =
            DependencyProperty.Register("ViewContext", typeof(object), typeof(ContentView),
                                        new UIPropertyMetadata(null, OnModelContextPropertyChanged));
        #endregion

        public object ViewModel
        {
            get { return GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        public object ViewContext
        {
            get { return GetValue(ViewContextProperty); }
            set { SetValue(ViewContextProperty, value); }
        }

        /// <summary>
        /// Maps each (ViewModel, ViewContext) pair to its last vertical offset; Tuple equality
        /// compares both parts with Equals, so returning to a pair finds its entry.
        /// </summary>
        public ContentView()
        {
            _verticalOffsetDictionary = new Dictionary<Tuple<object, object>, double>();

            // Changes made before loading were skipped by the IsLoaded check, so this call builds
            // the view for the values present at load. Its empty arguments have a null Property
            // and OldValue, which skip the save and sync steps.
            Loaded += delegate
                {
                    OnModelContextPropertyChanged(this, new DependencyPropertyChangedEventArgs());
                };
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // The guard keeps the container from being built twice; the ScrollViewer then replaces
            // any Content already set on the control.
            if (_scrollViewer != null)
            {
                return;
            }

            _scrollViewer = new ScrollViewer
            {
                Margin = new Thickness(5, 5, 0, 0),
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                Focusable = false,
                IsTabStop = false
            };

            _contentDispatcher = new StackPanel();
            _scrollViewer.Content = _contentDispatcher;
            // A local null value also stops the ScrollViewer and its children from inheriting this
            // control's DataContext; ShowContent gives each child view the model explicitly.
            _scrollViewer.DataContext = null; // need to clear the data-context from the scrollViewer container before setting our content.

            Content = _scrollViewer;
        }

        private static void OnModelContextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var contentView = d as ContentView;
            if (contentView == null)
            {
                return;
            }

            // Also skipped if OnInitialized has not yet created the StackPanel.
            if (contentView._contentDispatcher == null)
            {
                return;
            }

            if (!contentView.IsLoaded)
            {
                return;
            }

            // UpdateTarget in SyncViewModelContext can change the other property and call back in
            // here; the flag makes that nested call return, and finally resets it even if a step
            // throws.
            if (contentView._updating)
            {
                return;
            }
            contentView._updating = true;

            try
            {
                // Saved before switching, because afterwards the scroll position belongs to the
                // new view.
                if (e.OldValue != null)
                {
                    contentView.SaveOldVerticalOffset(e.Property, e.OldValue);
                }
                contentView.SyncViewModelContext(e.Property);
                contentView.UpdateContentDispatcher();

                double previousVerticalOffset = contentView.GetSavedVerticalOffset();

                // A saved offset above zero is restored after UpdateLayout measures the newly
                // shown view, so the extent can reach it. Example: leave a page at 120 and return,
                // and 120 comes back; a first visit finds 0 and scrolls to top.
                if (previousVerticalOffset > 0)
                {
                    contentView.UpdateLayout();
                    contentView._scrollViewer.ScrollToVerticalOffset(previousVerticalOffset);
                }
                else
                {
                    contentView._scrollViewer.ScrollToTop();
                }
            }
            finally
            {
                contentView._updating = false;
            }
        }

        /// <summary>
        /// Views are matched by type: a child of the located view's type is reused and shown and
        /// every other child is collapsed, so at most one child per type is ever added.
        /// </summary>
        private void UpdateContentDispatcher()
        {
            if (ViewModel == null)
            {
                // With no ViewModel every child is collapsed and unbound, and no view is located.
                foreach (var child in this._contentDispatcher.Children)
                {
                    HideContent(child as FrameworkElement);
                }
                return;
            }

            // ViewContext lets Caliburn pick among alternative views for the same model type.
            var newView = C.ViewLocator.LocateForModel(ViewModel, null, ViewContext);
            bool viewDisplayed = false;

            foreach (var child in _contentDispatcher.Children)
            {
                var v = child as FrameworkElement;
                if (v != null)
                {
                    if (object.Equals(v.GetType(), newView.GetType()))
                    {
                        ShowContent(v);
                        viewDisplayed = true;
                    }
                    else
                    {
                        HideContent(v);
                    }
                }
            }

            if (!viewDisplayed)
            {
                // A view that already has a visual parent cannot join this panel, so a fresh
                // instance of its type is made through its parameterless constructor. If that type
                // is not a UserControl the cast gives null and nothing is added.
                if (VisualTreeHelper.GetParent(newView) != null)
                {
                    // Can't add an instance of the new view to the control
                    newView = Activator.CreateInstance(newView.GetType()) as UserControl;
                }

                if (newView != null)
                {
                    _contentDispatcher.Children.Add(newView);
                    ShowContent((newView as UserControl));
                }
            }
        }

        private void ShowContent(FrameworkElement view)
        {
            if (view != null)
            {
                BusyCursor.Wait();
                
                view.Visibility = Visibility.Visible;

                // Makes Caliburn actions inside the view target this view model.
                view.SetValue(Caliburn.Micro.Action.TargetWithoutContextProperty, this.ViewModel);

                // The options-page hook runs before the DataContext is assigned, so it sees the
                // view before the new bindings apply.
                if (this.ViewModel is IOptionsPageViewModel)
                {
                    (this.ViewModel as IOptionsPageViewModel).OnViewAttaching(view, this.ViewContext);
                }

                // Looks like we need to clean the DataContext first for the new DevExpress.Xpf.Scheduling version.  Otherwise, the binding on the control won't be refreshed....
                if (view.DataContext != null)
                {
                    view.DataContext = null;
                }
                
                view.DataContext = this.ViewModel;

                C.ViewModelBinder.Bind(this.ViewModel, view, this.ViewContext);
            }
        }

        /// <summary>
        /// Clearing the action target and DataContext detaches a collapsed view from its model
        /// until ShowContent binds it again.
        /// </summary>
        private static void HideContent(FrameworkElement view)
        {
            if (view != null)
            {
                view.Visibility = Visibility.Collapsed;
                view.ClearValue(C.Action.TargetWithoutContextProperty);
                view.DataContext = null;
            }
        }

        /// <summary>
        /// Rebuilds the key of the pair active before the change: the changed property's old value
        /// with the other property's current value. Example: switching ViewModel from M1 to M2
        /// under context C stores the offset under (M1, C). An outgoing pair with no view model is
        /// not stored.
        /// </summary>
        private void SaveOldVerticalOffset(DependencyProperty oldProperty, object oldValue)
        {
            if (oldValue == null)
            {
                return;
            }
            object oldViewModel;
            object oldViewContext;
            if (oldProperty == ViewModelProperty)
            {
                oldViewModel = oldValue;
                oldViewContext = ViewContext;
            }
            else if (oldProperty == ViewContextProperty)
            {
                oldViewModel = ViewModel;
                oldViewContext = oldValue;
            }
            else
            {
                return;
            }

            if (oldViewModel != null)
            {
                this._verticalOffsetDictionary[new Tuple<object, object>(oldViewModel, oldViewContext)] = this._scrollViewer.VerticalOffset;
            }
        }

        /// <summary>
        /// Returns 0 for a pair never saved, which makes the caller scroll to the top.
        /// </summary>
        private double GetSavedVerticalOffset()
        {
            var key = new Tuple<object, object>(ViewModel, ViewContext);
            if (this._verticalOffsetDictionary.ContainsKey(key))
            {
                return this._verticalOffsetDictionary[key];
            }

            return 0;
        }

        /// <summary>
        /// To resolved the problem whereby updating only 1 data, but the other dependency property (view, viewmodel) might not be updated was resolved. 
        /// </summary>
        /// <param name="updatingProperty">The updating property.</param>
        private void SyncViewModelContext(DependencyProperty updatingProperty)
        {
            // Pulls the other property's value from its binding source so both are current before
            // the view is located; a ViewModel change refreshes the ViewContext binding, and the
            // reverse.
            if (updatingProperty == ViewModelProperty)
            {
                var exp = BindingOperations.GetBindingExpression(this, ViewContextProperty);
                if (exp != null)
                {
                    exp.UpdateTarget();
                }
            }
            else if (updatingProperty == ViewContextProperty)
            {
                var exp = BindingOperations.GetBindingExpression(this, ViewModelProperty);
                if (exp != null)
                {
                    exp.UpdateTarget();
                }
            }
        }

        private ScrollViewer _scrollViewer;
        /// <summary>
        /// Holds one child view per view type; views that are not current are collapsed, not
        /// removed.
        /// </summary>
        private StackPanel _contentDispatcher;
        /// <summary>
        /// Re-entrancy flag for OnModelContextPropertyChanged.
        /// </summary>
        private bool _updating;
        private Dictionary<Tuple<object, object>, double> _verticalOffsetDictionary;
    }
}
