/*
 * Hosts view models in a scrolling stack of cached views and shows one at a time. A change to
 * ViewModel or ViewContext, and the Loaded event, run one update pass. The pass records the scroll
 * offset of the old model and context pair, and makes the other property re-read its binding. It
 * then asks Caliburn.Micro for the view matching the pair: a child of the same type already in the
 * stack is shown and rebound, every other child is collapsed and unbound, and a new view is added
 * if none matched. Finally the offset saved for the new pair is restored, or the view scrolls to
 * the top.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Markup;
using Caliburn.Micro;
using Seagull.Wpf;
using Seagull.IntegrationUI.Builder.Main.ViewModels;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    internal class ContentView : ContentControl
    {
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

        public ContentView()
        {
            _verticalOffsetDictionary = new Dictionary<Tuple<object, object>, double>();
            
            // Property changes that arrive before loading are ignored, so Loaded runs the handler
            // once with default args. Those args have no Property or OldValue, so this pass saves
            // no offset and syncs no binding; it only builds the content.
            Loaded += (s,e) => OnModelContextPropertyChanged(this, default(DependencyPropertyChangedEventArgs));
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Builds the scroller and panel once; a repeat call leaves the existing tree alone.
            if (_scrollViewer != null)
                return;

            _scrollViewer = new ScrollViewer();
            _scrollViewer.Margin = new Thickness(5, 5, 0, 0);
            _scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            _scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            _scrollViewer.Focusable = false;
            _scrollViewer.IsTabStop = false;

            _contentDispatcher = new StackPanel();
            _scrollViewer.Content = _contentDispatcher;
            // Each hosted view gets its view model set directly in ShowContent, not through the
            // scroller.
            _scrollViewer.DataContext = null;
            this.Content = _scrollViewer;
        }

        #region Private Methods

        /// <summary>
        /// Shared change handler for both properties and for Loaded. It does nothing until the
        /// panel exists and the control is loaded. The _updating flag blocks re-entry, because
        /// making the other binding re-read can raise this handler again.
        /// </summary>
        private static void OnModelContextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = d as ContentView;
            if (view == null)
                return;

            if (view._contentDispatcher == null)
                return;

            if (view.IsLoaded == false)
                return;

            if ( view._updating == true)
                return;

            view._updating = true;
            try
            {
                // Records only a change away from a non-null value. For example, switching from
                // view model A to B saves the current offset under the key (A, current context).
                if ( e.OldValue != null)
                {
                    view.SaveOldVerticalOffset(e.Property, e.OldValue);
                }
                // The other property is synced before the content is chosen, so the located view
                // and the restored offset use an up-to-date pair.
                view.SyncViewModelContext(e.Property);
                view.UpdateContentDispatcher();

                double verticalOffset = view.GetSavedVerticalOffset();
                if (verticalOffset > 0)
                {
                    // Layout is updated first so the scroller knows the extent of the new content
                    // before the saved offset is applied.
                    view.UpdateLayout();
                    view._scrollViewer.ScrollToVerticalOffset(verticalOffset);
                }
                else
                {
                    view._scrollViewer.ScrollToTop();
                }
            }
            finally
            {
                // Reset in finally, so an exception in one pass does not block every later update.
                view._updating = false;
            }
        }

        private void UpdateContentDispatcher()
        {
            // With no view model, every child is hidden and none is removed, so cached views stay
            // in the panel for reuse.
            if (ViewModel == null)
            {
                foreach (var child in _contentDispatcher.Children)
                {
                    HideContent(child as FrameworkElement);
                }
            }
            else
            {
                // When a child of the same type already exists, the located view serves only as a
                // type sample for the comparison below.
                UIElement newContentView = ViewLocator.LocateForModel(ViewModel, null, ViewContext);

                bool displayed = false;
                foreach (var child in _contentDispatcher.Children)
                {
                    var childView = child as FrameworkElement;
                    if (childView != null)
                    {
                        // Matched by exact type. A view is added only when no child of its type
                        // exists, so each type occurs at most once in the panel.
                        if (Equals(childView.GetType(), newContentView.GetType()))
                        {
                            ShowContent(childView);
                            displayed = true;
                        }
                        else
                        {
                            HideContent(childView);
                        }
                    }
                }

                if (displayed == false)
                {
                    // An element that already has a visual parent cannot be added to this panel,
                    // so a fresh instance of the same type is made with its parameterless
                    // constructor.
                    if (VisualTreeHelper.GetParent(newContentView) != null)
                    {
                        newContentView = Activator.CreateInstance(newContentView.GetType()) as UserControl;
                    }

                    // Null here when a recreated view is not a UserControl; then nothing is added.
                    if (newContentView != null)
                    {
                        _contentDispatcher.Children.Add(newContentView);
                        ShowContent((newContentView) as UserControl);
                    }
                }
            }
        }

        /// <summary>
        /// Makes a cached view the current one: visible, targeted by Caliburn actions, announced to
        /// an options page, and bound to the current view model and context.
        /// </summary>
        private void ShowContent(FrameworkElement view)
        {
            if (view != null)
            {
                BusyCursor.Wait();

                view.Visibility = Visibility.Visible;
                // Action messages in the view target the view model directly, without looking up a
                // context.
                view.SetValue(Caliburn.Micro.Action.TargetWithoutContextProperty, ViewModel);

                var optionsPageVM = ViewModel as IOptionsPageViewModel;
                if ( optionsPageVM != null)
                {
                    // Called before DataContext and binding are set, so the options page gets the
                    // view before its bindings run.
                    optionsPageVM.OnViewAttaching(view, ViewContext);
                }
                // DataContext is cleared first so the bindings are evaluated again even when the
                // same view model is set once more.
                if (view.DataContext != null)
                    view.DataContext = null; 
                view.DataContext = ViewModel;
                ViewModelBinder.Bind(ViewModel, view, ViewContext);
            }
        }

        /// <summary>
        /// Collapses the view and clears its action target and DataContext, so a hidden view no
        /// longer refers to the old model.
        /// </summary>
        private static void HideContent(FrameworkElement view)
        {
            if (view != null)
            {
                view.Visibility = Visibility.Collapsed;
                view.ClearValue(Caliburn.Micro.Action.TargetWithoutContextProperty);
                view.DataContext = null;
            }
        }

        /// <summary>
        /// Saves the current scroll offset under the pair that was showing before the change: the
        /// old value of the changed property with the current value of the other one. Pairs with a
        /// null view model are not stored, and changes to any other property are ignored.
        /// </summary>
        private void SaveOldVerticalOffset(DependencyProperty oldProperty, Object oldValue)
        {
            if ( oldValue != null)
            {
                object viewModel = null, viewContext = null;

                if ( oldProperty == ViewModelProperty)
                {
                    viewModel = oldValue;
                    viewContext = ViewContext;
                }
                else if (oldProperty == ViewContextProperty)
                {
                    viewModel = ViewModel;
                    viewContext = oldValue;
                }
                else
                    return;

                if (viewModel != null)
                {
                    // Overwrites any earlier entry for the same pair. Tuple keys compare their
                    // items with Equals, so view models that compare equal share one entry.
                    _verticalOffsetDictionary[new Tuple<object, object>(viewModel, viewContext)] = _scrollViewer.VerticalOffset;
                }
            }
        }

        /// <summary>
        /// Gives 0 for a pair never stored, which the caller treats as scrolling to the top.
        /// </summary>
        private double GetSavedVerticalOffset()
        {
            Tuple<object, object> key = new Tuple<object, object>(ViewModel, ViewContext);
            if ( _verticalOffsetDictionary.ContainsKey(key))
            {
                return _verticalOffsetDictionary[key];
            }
            return 0.0;
        }

        /// <summary>
        /// Makes the other property re-read its binding source; a property without a binding is
        /// left as it is. A null or unrelated property, as in the Loaded pass, does nothing.
        /// </summary>
        private void SyncViewModelContext(DependencyProperty updatingProperty)
        {
            if (updatingProperty == ViewModelProperty)
            {
                // UpdateTarget the view context.
                BindingExpression viewContextBindingExp = BindingOperations.GetBindingExpression(this, ViewContextProperty);
                if (viewContextBindingExp != null)
                {
                    viewContextBindingExp.UpdateTarget();
                }
            }
            else if (updatingProperty == ViewContextProperty)
            {
                // UpdateTarget the view model.
                BindingExpression viewModelBindingExp = BindingOperations.GetBindingExpression(this, ViewModelProperty);
                if (viewModelBindingExp != null)
                {
                    viewModelBindingExp.UpdateTarget();
                }
            }
        }
        #endregion

        #region Dependency Properties

        /// <summary>
        /// Both properties use the same change callback, so changing either one runs a full content
        /// update.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel",
                                        typeof(Object), typeof(ContentView),
                                        new UIPropertyMetadata(null, OnModelContextPropertyChanged));

        public static readonly DependencyProperty ViewContextProperty =
            DependencyProperty.Register("ViewContext",
                                        typeof(Object), typeof(ContentView),
                                        new UIPropertyMetadata(null, OnModelContextPropertyChanged));
        #endregion

        #region Private Fields

        private ScrollViewer _scrollViewer;
        /// <summary>
        /// Holds at most one child per view type, with only the current one visible.
        /// </summary>
        private StackPanel _contentDispatcher;
        private bool _updating;
        /// <summary>
        /// Maps each (view model, view context) pair to the vertical offset last recorded when
        /// leaving it.
        /// </summary>
        private Dictionary<Tuple<object, object>, double> _verticalOffsetDictionary;
        #endregion
    }
}
