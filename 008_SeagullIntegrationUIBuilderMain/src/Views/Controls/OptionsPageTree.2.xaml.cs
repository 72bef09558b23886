/*
 * Shows a tree of options pages taken from an assigned container and keeps the tree's selection in
 * step with the container's selected page. Setting OptionsPageContainer binds two private
 * dependency properties to the container's page collection and selected page. A change of
 * collection then feeds the tree's ItemsSource and rebinds the selection behavior to the
 * selected-page property, so selection passes from the container to the control to the tree and
 * back. Edit and move commands receive the tree's selected item, and the handlers below steer
 * keyboard focus so arrow keys, right-clicks and the context menu act on the right item.
 */
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels;
using Seagull.Wpf.Interactivity.Behaviors;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    public partial class OptionsPageTree : UserControl
    {
        #region Public Dependency Properties

        /// <summary>
        /// Changing this runs the rebinding in OnOptionsPageContainerChanged; null detaches the
        /// tree from the previous container.
        /// </summary>
        public static readonly DependencyProperty OptionsPageContainerProperty = DependencyProperty.Register("OptionsPageContainer", typeof(OptionsPageContainerBase), typeof(OptionsPageTree), new UIPropertyMetadata(null, OnOptionsPageContainerChanged));

        public OptionsPageContainerBase OptionsPageContainer
        {
            get { return (OptionsPageContainerBase)GetValue(OptionsPageContainerProperty); }
            set { SetValue(OptionsPageContainerProperty, value); }
        }

        #endregion

        #region Private Dependency Properties

        /// <summary>
        /// Bound to the container's page collection; its change callback fills the tree and rebinds
        /// selection.
        /// </summary>
        private static readonly DependencyProperty OptionsPageCollectionProperty = DependencyProperty.Register("OptionsPageCollection", typeof(ObservableCollection<IOptionsPage>), typeof(OptionsPageTree), new UIPropertyMetadata(null, OnOptionsPageCollectionChanged));

        /// <summary>
        /// Two-way by default, so the container binding made without a mode can write a selection
        /// from the tree back to the container.
        /// </summary>
        private static readonly DependencyProperty SelectedOptionsPageProperty = DependencyProperty.Register("SelectedOptionsPage", typeof(IOptionsPage), typeof(OptionsPageTree), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        #endregion

        #region Public Properties

        /// <summary>
        /// Optional callback run on preview mouse down over a tree item; when null, nothing
        /// happens.
        /// </summary>
        public Action OptionsItemMouseDown { get; set; }

        #endregion

        #region Constructors

        public OptionsPageTree()
        {
            InitializeComponent();

            // Each command is paired with a function that returns the tree's currently selected
            // item, not with a fixed object.
            CommandBindings.Add(new Utilities.CommandExecutor(ApplicationCommands.Copy, () => OptionsPageTreeView.SelectedItem));
            CommandBindings.Add(new Utilities.CommandExecutor(ApplicationCommands.Cut, () => OptionsPageTreeView.SelectedItem));
            CommandBindings.Add(new Utilities.CommandExecutor(ApplicationCommands.Paste, () => OptionsPageTreeView.SelectedItem));
            CommandBindings.Add(new Utilities.CommandExecutor(ApplicationCommands.Delete, () => OptionsPageTreeView.SelectedItem));
            CommandBindings.Add(new Utilities.CommandExecutor(CustomCommands.MoveUp, () => OptionsPageTreeView.SelectedItem));
            CommandBindings.Add(new Utilities.CommandExecutor(CustomCommands.MoveDown, () => OptionsPageTreeView.SelectedItem));
            CommandBindings.Add(new Utilities.CommandExecutor(CustomCommands.Duplicate, () => OptionsPageTreeView.SelectedItem));
            // This binding also gets the name of IOptionsPage.ExecuteNew, taken from an expression
            // rather than a string literal.
            CommandBindings.Add(new Utilities.CommandExecutor(CustomCommands.MenuItemNewAction, () => OptionsPageTreeView.SelectedItem, Utility.GetMethodName<IOptionsPage>(x => x.ExecuteNew())));

            // A context menu lies outside the control's visual tree, so it is given the control's
            // name scope to let element names resolve inside it.
            NameScope.SetNameScope(OptionsPageTreeView.ContextMenu, NameScope.GetNameScope(this));
            OptionsPageTreeView.ContextMenuOpening += OptionsPageTreeView_ContextMenuOpening;
        }

        #endregion

        #region Private Methods

        private static void OnOptionsPageContainerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as OptionsPageTree;

            if (control != null)
            {
                control.OnOptionsPageContainerChanged((OptionsPageContainerBase)e.OldValue, (OptionsPageContainerBase)e.NewValue);
            }
        }

        private void OnOptionsPageContainerChanged(OptionsPageContainerBase oldOptionsPageContainer, OptionsPageContainerBase newOptionsPageContainer)
        {
            // Assigning the same container again does nothing, which leaves the bindings and the
            // event subscription as they are.
            if (oldOptionsPageContainer == newOptionsPageContainer) { return; }

            // Clearing the collection binding sets the property back to null; if it held a
            // collection, this fires the collection callback and empties the tree. With a null new
            // container, all three bindings stay cleared.
            BindingOperations.ClearBinding(this, OptionsPageCollectionProperty);
            BindingOperations.ClearBinding(this, SelectedOptionsPageProperty);
            BindingOperations.ClearBinding(this.SelectedItemBindingBehavior, TreeViewSelectedItemBindingBehavior.SelectedItemProperty);

            if (oldOptionsPageContainer != null)
            {
                // Unsubscribing stops the previous container from still moving focus into this
                // tree.
                oldOptionsPageContainer.CollectionChanged -= OptionsPageContainer_CollectionChanged;
            }

            if (newOptionsPageContainer != null)
            {
                newOptionsPageContainer.CollectionChanged += OptionsPageContainer_CollectionChanged;

                // The selected-page binding is made first because the collection callback, fired
                // by the next binding, looks up this binding's expression to refresh it.
                var newBinding = new Binding
                {
                    Source = newOptionsPageContainer,
                    Path = new PropertyPath(Utility.GetPropertyName<IOptionsPage>(() => newOptionsPageContainer.SelectedOptionsPage)),
                };
                BindingOperations.SetBinding(this, SelectedOptionsPageProperty, newBinding);

                newBinding = new Binding
                {
                    Source = newOptionsPageContainer,
                    Path = new PropertyPath(Utility.GetPropertyName<ObservableCollection<IOptionsPage>>(() => newOptionsPageContainer.OptionsPageCollection)),
                };
                BindingOperations.SetBinding(this, OptionsPageCollectionProperty, newBinding);
            }

        }

        #endregion

        #region OptionsPageContainer Changed

        /// <summary>
        /// The container raises this with a flag; focus returns to the tree unless the change was
        /// made for creation.
        /// </summary>
        private void OptionsPageContainer_CollectionChanged(object sender, bool changedForCreation)
        {
            if (!changedForCreation)
            {
                OptionsPageTreeView.Focus();
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// A preview event, so the host is told of a click on an item before the item itself
        /// handles it.
        /// </summary>
        private void OptionsPageTreeViewItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (OptionsItemMouseDown != null) { OptionsItemMouseDown(); }
        }

        private static void OnOptionsPageCollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as OptionsPageTree;
            if (control == null) { return; }

            // The selection behavior stays detached while ItemsSource is replaced and is attached
            // again afterwards, so the swap happens with no link between the tree's selection and
            // SelectedOptionsPage.
            BindingOperations.ClearBinding(control.SelectedItemBindingBehavior, TreeViewSelectedItemBindingBehavior.SelectedItemProperty);
            // Refreshing from the container makes SelectedOptionsPage hold the container's current
            // page before the behavior binds to it again.
            BindingExpression selectedItemExpression = BindingOperations.GetBindingExpression(control, SelectedOptionsPageProperty);
            if (selectedItemExpression != null)
            {
                selectedItemExpression.UpdateTarget();
            }

            // A null or non-enumerable value leaves the tree empty.
            control.OptionsPageTreeView.ItemsSource = e.NewValue as IEnumerable;

            // This two-way binding runs from the behavior to this control's private
            // SelectedOptionsPage, which is itself bound to the container.
            var binding = new Binding
            {
                Source = control,
                Path = new PropertyPath(SelectedOptionsPageProperty.Name),
                Mode = BindingMode.TwoWay
            };

            BindingOperations.SetBinding(control.SelectedItemBindingBehavior, TreeViewSelectedItemBindingBehavior.SelectedItemProperty, binding);
        }

        private void OptionsPageTreeView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Taking focus on a click means keyboard input and routed commands start from the
            // tree.
            OptionsPageTreeView.Focus();
        }

        private void OptionsPageTreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The clicked element is walked up to its TreeViewItem, and that item gets focus so
            // the context menu acts on it. Clicks outside any item, or on an item that is already
            // focused, change nothing.
            TreeViewItem treeViewItem = VisualTreeHelperEx.FindParent<TreeViewItem>(e.OriginalSource as DependencyObject);

            if (treeViewItem == null) { return; }

            if (treeViewItem.IsFocused || treeViewItem.IsKeyboardFocused) { return; }

            treeViewItem.Focus();
        }

        private void OptionsPageTreeView_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Items that are not MenuItems, such as separators, are skipped.
            foreach (var item in OptionsPageTreeView.ContextMenu.Items)
            {
                var menuItem = item as MenuItem;
                if (menuItem != null)
                {
                    var command = menuItem.Command;

                    // One executable command is enough to let the menu open.
                    if (command != null && command.CanExecute(null)) { return; }
                }
            }

            // Marking the event handled cancels the opening when no menu command can run.
            e.Handled = true;
        }

        private void OptionsPageTreeView_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Focus is kept from leaving the tree only while Alt is held.
            e.Handled = e.KeyboardDevice.Modifiers == ModifierKeys.Alt;
        }

        private void OptionsPageTreeView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Keys are ignored unless the tree or an element inside it has focus.
            if (OptionsPageTreeView.IsFocused == false &&
               OptionsPageTreeView.IsKeyboardFocused == false &&
               OptionsPageTreeView.IsKeyboardFocusWithin == false)
            { return; }

            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                // In preview, before the tree handles Up or Down, the container whose DataContext
                // is the selected item is found and focused if it isn't already, so the arrow key
                // is handled from the current selection.
                TreeViewItem treeViewItem = VisualTreeHelperEx.FindChild<TreeViewItem>(OptionsPageTreeView, x => x.DataContext == OptionsPageTreeView.SelectedItem);

                if (treeViewItem != null && treeViewItem.IsFocused == false)
                {
                    treeViewItem.Focus();
                }
            }
        }

        #endregion
    }
}
