using System.Windows;
using System.Windows.Controls;

namespace Seagull.Wpf.Interactivity.Behaviors {
    /// <summary>
    /// Makes the selected item of a TreeView bindable (TreeView.SelectedItem is read-only):
    /// <see cref="SelectedItem"/> follows the tree's selection, and setting it selects the item's
    /// container in the tree (found among the generated containers, so the item's parents must be
    /// expanded).
    /// </summary>
    public class TreeViewSelectedItemBindingBehavior : BehaviorBase<TreeView> {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(TreeViewSelectedItemBindingBehavior),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public object SelectedItem {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public override void OnConnectHandlers() {
            AssociatedObject.SelectedItemChanged += OnTreeViewSelectedItemChanged;
            SelectContainer(AssociatedObject, SelectedItem);
            base.OnConnectHandlers();
        }

        public override void OnDisconnectHandlers() {
            AssociatedObject.SelectedItemChanged -= OnTreeViewSelectedItemChanged;
            base.OnDisconnectHandlers();
        }

        private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e) {
            SelectedItem = e.NewValue;
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var behavior = (TreeViewSelectedItemBindingBehavior)d;
            if (behavior.AssociatedObject != null && behavior.AssociatedObject.SelectedItem != e.NewValue) {
                SelectContainer(behavior.AssociatedObject, e.NewValue);
            }
        }

        /// <summary>
        /// Selects the container of <paramref name="item"/> below <paramref name="parent"/>; true when found.
        /// </summary>
        private static bool SelectContainer(ItemsControl parent, object item) {
            if (item == null) {
                return false;
            }

            foreach (object child in parent.Items) {
                var container = parent.ItemContainerGenerator.ContainerFromItem(child) as TreeViewItem;
                if (container == null) {
                    continue;
                }
                if (child == item) {
                    container.IsSelected = true;
                    return true;
                }
                if (SelectContainer(container, item)) {
                    return true;
                }
            }
            return false;
        }
    }
}
