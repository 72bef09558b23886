/*
 * Code-behind for the detected-file sort-order grid. Rows can be dragged only by their move
 * button. During a drag, the selected sort item's field and direction are passed to the drag
 * manager's view. A menu button opens its context menu below itself.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using DevExpress.Xpf.LayoutControl;
    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Grid.DragDrop;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;

    /// <summary>
    /// Interaction logic for DetectedFileSortOrderView.xaml
    /// </summary>
    public partial class DetectedFileSortOrderView : LayoutGroup
    {
        /// <summary>
        /// Set by the move button's IsMouseDirectlyOverChanged handler and read when a drag starts.
        /// </summary>
        private bool _hoverOnMoveRowButton;
        public DetectedFileSortOrderView()
        {
            this.InitializeComponent();
        }

        private void FileSortOrdersGridDragDropManager_StartDrag(object sender, GridStartDragEventArgs e)
        {
            // All three must hold: pointer in a row cell, directly over the move button, in the
            // column whose FieldName is "GroupButtons"; a press anywhere else in the row starts no
            // drag.
            var dragAllowed = e.HitInfo.InRowCell
                && this._hoverOnMoveRowButton
                && e.HitInfo.Column.FieldName == "GroupButtons";

            e.CanDrag = dragAllowed;
        }

        private void FileSortOrdersGridDragDropManager_DragOver(object sender, GridDragOverEventArgs e)
        {
            if (this.DataContext == null)
            {
                return;
            }

            if (!(this.DataContext is DetectedFileSortOrderViewModel))
            {
                return;
            }

            var vm = this.DataContext as DetectedFileSortOrderViewModel;

            // Stores the selected item's Field and Direction on the drag manager's ViewInfo
            // through SortOrderTemplateBindingHelper; nothing happens unless the DataContext is a
            // DetectedFileSortOrderViewModel.
            SortOrderTemplateBindingHelper.SetSelectedSortOrderField(e.Manager.ViewInfo, vm.ObservableDetectedFileSortOrders.SelectedObservableSortOrderItem.Field);
            SortOrderTemplateBindingHelper.SetSelectedSortOrderDirection(e.Manager.ViewInfo, vm.ObservableDetectedFileSortOrders.SelectedObservableSortOrderItem.Direction);
        }

        private void Button_IsMouseDirectlyOverChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            this._hoverOnMoveRowButton = (bool)e.NewValue;
        }

        /// <summary>
        /// Opens the button's context menu on click, placed below the clicked button; buttons
        /// without a ContextMenu are ignored.
        /// </summary>
        private void MenuButton_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button != null && button.ContextMenu != null)
            {
                button.ContextMenu.PlacementTarget = button;
                button.ContextMenu.Placement = PlacementMode.Bottom;
                button.ContextMenu.IsOpen = true;
            }
        }
    }
}
