/*
 * Hosts a tree of options pages and keeps it in step with a container object assigned through
 * OptionsPageContainer. Setting the container binds two private dependency properties to the
 * container's page collection and its selected page. The collection's change callback feeds the
 * tree's ItemsSource and rebinds a behavior's SelectedItem two-way to the selected page, so
 * selection flows between the tree and the container. Clipboard, delete, reorder, duplicate and
 * new-action commands act on the tree's selected item. The event handlers keep keyboard focus on
 * the right tree item for clicks and arrow keys, and suppress the context menu when none of its
 * commands can run.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
	using System;
	using System.Linq.Expressions;
	using System.Collections.ObjectModel;
    using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Input;

    using Seagull.IntegrationUI.Builder.Main.ViewModels;
    using Seagull.IntegrationUI.Builder.Main.Utilities;

    using DevExpress.Xpf.Grid;

	/// <summary>
    /// Interaction logic for OptionsPageTree.xaml
    /// </summary>
    public partial class OptionsPageTree : UserControl
    {
        /// <summary>
        /// Public entry point; its change callback tears down and rebuilds the control's bindings
        /// against the new container.
        /// </summary>
        public static readonly DependencyProperty OptionsPageContainerProperty = DependencyProperty.Register("OptionsPageContainer", typeof(OptionsPageContainerBase), typeof(OptionsPageTree), new UIPropertyMetadata(null, OnOptionsPageContainerChanged));
        /// <summary>
        /// Private bridge to the container's page collection, set only through the binding made in
        /// OnOptionsPageContainerChanged; its callback refills the tree.
        /// </summary>
        private static readonly DependencyProperty OptionsPageCollectionProperty = DependencyProperty.Register("OptionsPageCollection", typeof(ObservableCollection<IOptionsPage>), typeof(OptionsPageTree), new UIPropertyMetadata(null, OnOptionsPageCollectionChanged));
        /// <summary>
        /// Private bridge for the selected page with no callback. It is two-way by default, so both
        /// the container binding and the behavior binding can write back through it.
        /// </summary>
        private static readonly DependencyProperty SelectedOptionsPageProperty = DependencyProperty.Register("SelectedOptionsPage", typeof(IOptionsPage), typeof(OptionsPageTree), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public OptionsPageTree()
        {
            this.InitializeComponent();
            // Each binding receives a delegate rather than a value, so the selection it reads is
            // whatever is selected when CommandExecutor calls it, not what was selected at
            // construction.
            this.CommandBindings.Add(new CommandExecutor(ApplicationCommands.Copy, () => this.OptionsPageTreeView.SelectedItem));
            this.CommandBindings.Add(new CommandExecutor(ApplicationCommands.Cut, () => this.OptionsPageTreeView.SelectedItem));
            this.CommandBindings.Add(new CommandExecutor(ApplicationCommands.Paste, () => this.OptionsPageTreeView.SelectedItem));
            this.CommandBindings.Add(new CommandExecutor(ApplicationCommands.Delete, () => this.OptionsPageTreeView.SelectedItem));
            this.CommandBindings.Add(new CommandExecutor(CustomCommands.MoveUp, () => this.OptionsPageTreeView.SelectedItem));
            this.CommandBindings.Add(new CommandExecutor(CustomCommands.MoveDown, () => this.OptionsPageTreeView.SelectedItem));
            this.CommandBindings.Add(new CommandExecutor(CustomCommands.Duplicate, () => this.OptionsPageTreeView.SelectedItem));
            // This binding also receives the name of IOptionsPage.ExecuteNew, obtained from a
            // lambda by Utility.GetMethodName instead of a string literal.
            this.CommandBindings.Add(new CommandExecutor(CustomCommands.MenuItemNewAction, () => this.OptionsPageTreeView.SelectedItem, Utility.GetMethodName<IOptionsPage>(x => x.ExecuteNew())));
            NameScope.SetNameScope(this.OptionsPageTreeView.ContextMenu, NameScope.GetNameScope(this)); // workaround for WPF issue: ContextMenu's NameScope
            this.OptionsPageTreeView.ContextMenuOpening += this.OptionsPageTreeView_ContextMenuOpening;
        }

        public OptionsPageContainerBase OptionsPageContainer
        {
            get { return (OptionsPageContainerBase)this.GetValue(OptionsPageContainerProperty); }
            set { this.SetValue(OptionsPageContainerProperty, value); }
        }

        public Action OptionsItemMouseDown { get; set; }

        private static void OnOptionsPageContainerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OptionsPageTree optionsPageTree = d as OptionsPageTree;
            
            if (optionsPageTree != null)
            {
                optionsPageTree.OnOptionsPageContainerChanged(e.OldValue as OptionsPageContainerBase, e.NewValue as OptionsPageContainerBase);
            }
        }

        private void OnOptionsPageContainerChanged(OptionsPageContainerBase oldOptionsPageContainer, OptionsPageContainerBase newOptionsPageContainer)
        {
            // Assigning the same container again would otherwise subscribe its CollectionChanged
            // handler a second time and rebuild identical bindings.
            if (oldOptionsPageContainer == newOptionsPageContainer)
            {
                return;
            }

            // If a collection was set, clearing it resets OptionsPageCollection to null, which
            // runs OnOptionsPageCollectionChanged, empties the tree and rebinds the behavior. The
            // following line removes that behavior binding again, so a null new container leaves
            // the tree empty and unbound.
            BindingOperations.ClearBinding(this, OptionsPageCollectionProperty);
            BindingOperations.ClearBinding(this, SelectedOptionsPageProperty);
            BindingOperations.ClearBinding(this.SelectedItemBindingBehavior, Seagull.Wpf.Interactivity.Behaviors.TreeViewSelectedItemBindingBehavior.SelectedItemProperty);

            if (oldOptionsPageContainer != null)
            {
                oldOptionsPageContainer.CollectionChanged -= this.OptionsPageContainer_CollectionChanged;
            }

            if (newOptionsPageContainer != null)
            {
                newOptionsPageContainer.CollectionChanged += this.OptionsPageContainer_CollectionChanged;

                // The selected page must be bound before the collection. Setting the collection
                // binding runs OnOptionsPageCollectionChanged, which fetches this selection
                // binding to refresh it; in the reverse order that lookup returns null and the
                // refresh is skipped.
                Binding binding = new Binding();
                binding.Source = newOptionsPageContainer;
                binding.Path = new PropertyPath(Utility.GetPropertyName<IOptionsPage>(() => newOptionsPageContainer.SelectedOptionsPage));
                BindingOperations.SetBinding(this, SelectedOptionsPageProperty, binding);

                binding = new Binding();
                binding.Source = newOptionsPageContainer;
                binding.Path = new PropertyPath(Utility.GetPropertyName<ObservableCollection<IOptionsPage>>(() => newOptionsPageContainer.OptionsPageCollection));
                BindingOperations.SetBinding(this, OptionsPageCollectionProperty, binding);
            }
        }

        /// <summary>
        /// Moves focus to the tree after the container reports a change, except when the change is
        /// flagged as part of a creation.
        /// </summary>
        private void OptionsPageContainer_CollectionChanged(object sender, bool changedForCreation)
        {
            if (changedForCreation)
            {
                return;
            }

            this.OptionsPageTreeView.Focus();
        }

        /// <summary>
        /// Invokes the optional OptionsItemMouseDown callback on any press over an item; nothing
        /// happens when the callback is unset.
        /// </summary>
        private void OptionsPageTreeViewItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.OptionsItemMouseDown != null)
            {
                this.OptionsItemMouseDown();
            }
        }

        /// <summary>
        /// The behavior binding is removed first so that the selection shifting while ItemsSource
        /// is replaced is not pushed into SelectedOptionsPage. The selection is then re-read from
        /// the container, and only afterwards is the two-way chain from tree to SelectedOptionsPage
        /// to container restored.
        /// </summary>
        private static void OnOptionsPageCollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OptionsPageTree optionsPageTree = d as OptionsPageTree;
            
            if (optionsPageTree == null)
            {
                return;
            }

            BindingOperations.ClearBinding(optionsPageTree.SelectedItemBindingBehavior, Seagull.Wpf.Interactivity.Behaviors.TreeViewSelectedItemBindingBehavior.SelectedItemProperty);

            BindingExpression bindingExpression = BindingOperations.GetBindingExpression(optionsPageTree, SelectedOptionsPageProperty);

            if (bindingExpression != null)
            {
                bindingExpression.UpdateTarget();
            }

            // A null or non-enumerable value leaves the tree with no items.
            optionsPageTree.OptionsPageTreeView.ItemsSource = e.NewValue as System.Collections.IEnumerable;

            Binding binding = new Binding();
            binding.Source = optionsPageTree;
            binding.Path = new PropertyPath(SelectedOptionsPageProperty.Name);
            binding.Mode = BindingMode.TwoWay;
            BindingOperations.SetBinding(optionsPageTree.SelectedItemBindingBehavior, Seagull.Wpf.Interactivity.Behaviors.TreeViewSelectedItemBindingBehavior.SelectedItemProperty, binding);
        }

        /// <summary>
        /// Clicks on the tree's own surface also take keyboard focus, so the focus and key handlers
        /// below apply to it.
        /// </summary>
        private void OptionsPageTreeView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.OptionsPageTreeView.Focus();
        }

        /// <summary>
        /// Focusing the TreeViewItem under the pointer also selects it, so a right-click moves the
        /// selection there before the context menu commands read it.
        /// </summary>
        private void OptionsPageTreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem treeViewItem = VisualTreeHelperEx.FindParent<TreeViewItem>(e.OriginalSource as DependencyObject);

            if (treeViewItem == null)
            {
                return;
            }

            if (treeViewItem.IsFocused || treeViewItem.IsKeyboardFocused)
            {
                return;
            }

            treeViewItem.Focus();
        }

        /// <summary>
        /// Only top-level entries are checked, and each command is tested with a null parameter.
        /// The first command that can execute lets the menu open normally. If none can, for example
        /// when every entry is disabled for the current selection, marking the event handled keeps
        /// the menu from showing.
        /// </summary>
        private void OptionsPageTreeView_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            foreach (object item in this.OptionsPageTreeView.ContextMenu.Items)
            {
                MenuItem menuItem = item as MenuItem;

                if (menuItem == null)
                {
                    continue;
                }

                ICommand command = menuItem.Command;

                if (command == null)
                {
                    continue;
                }

                if (command.CanExecute(null))
                {
                    return;
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Handling this preview cancels the focus change, so the tree keeps keyboard focus while
        /// Alt alone is held. With Ctrl+Alt the modifiers no longer equal Alt, and focus may leave.
        /// </summary>
        private void OptionsPageTreeView_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            e.Handled = e.KeyboardDevice.Modifiers == ModifierKeys.Alt;
        }

        /// <summary>
        /// Before the tree processes Up or Down, focus moves onto the item showing the current
        /// selection, so the arrow steps from the selection rather than from whichever element last
        /// had focus. The key is left unhandled so the tree's own navigation still runs.
        /// </summary>
        private void OptionsPageTreeView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (this.OptionsPageTreeView.IsFocused == false &&
                this.OptionsPageTreeView.IsKeyboardFocused == false &&
                this.OptionsPageTreeView.IsKeyboardFocusWithin == false)
            {
                return;
            }

            if (e.Key != Key.Up && e.Key != Key.Down)
            {
                return;
            }

            // The item is found by comparing each TreeViewItem's DataContext with the selected
            // data object. When none matches, or the match already has focus, nothing changes.
            var descendent = VisualTreeHelperEx.FindChild<TreeViewItem>(this.OptionsPageTreeView, x => x.DataContext == this.OptionsPageTreeView.SelectedItem);
            
            if (descendent == null || descendent.IsFocused)
            {
                return;
            }
            
            descendent.Focus();
        }
    }
}
