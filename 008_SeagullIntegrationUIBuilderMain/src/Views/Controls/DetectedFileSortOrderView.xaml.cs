using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.DragDrop;
using DevExpress.Xpf.LayoutControl;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// Interaction logic for DetectedFileSortOrderView.xaml
    /// </summary>
    public partial class DetectedFileSortOrderView : LayoutGroup
    {
        #region Fields

        /// <summary>
        /// A single flag shared by the "::" buttons in every row. It is updated from each button's
        /// IsMouseDirectlyOverChanged.
        /// </summary>
        private bool _hoverOnMoveRowButton;

        #endregion

        #region Constructors

        public DetectedFileSortOrderView()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Determines if the drag drop operation can start when dragging
        /// one of the detected file sort order rows.
        /// Drag drop operations can only start if dragging by the move row
        /// button.
        /// 
        /// This hides the background visual of the drop target that was 
        /// being displayed because the drag drop manager will be just as busy
        /// in the background even if CanDrag is set to false, even when the 
        /// user is not dragging on one of the row buttons.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">Event arguments.</param>
        private void FileSortOrdersGridDragDropManager_StartDrag(object sender, GridStartDragEventArgs e)
        {
            // All three conditions are required. The "..." menu button sits in the same
            // GroupButtons column, so the hover flag is what limits dragging to the "::" button.
            e.CanDrag = e.HitInfo.InRowCell
                && _hoverOnMoveRowButton
                && e.HitInfo.Column.FieldName == "GroupButtons";
        }

        /// <summary>
        /// if the drag drop operation has started, pull the dragged items from
        /// the drag events data context, with the understanding that the first
        /// item was the one that triggered the drag drop action, and set the
        /// selected value on the template binding helper.  This will tell the
        /// view which text property to bind to for the row being dragged.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">Event arguments for the event.</param>
        private void FileSortOrdersGridDragDropManager_DragOver(object sender, GridDragOverEventArgs e)
        {
            if (DataContext == null) 
                return;

            if (!(DataContext is DetectedFileSortOrderViewModel)) 
                return;

            var viewModel = DataContext as DetectedFileSortOrderViewModel;

            // Field and direction come from the selected item, which the XAML binds to the grid's
            // SelectedItem.
            SortOrderTemplateBindingHelper.SetSelectedSortOrderField(
                e.Manager.ViewInfo,
                viewModel.ObservableDetectedFileSortOrders.SelectedObservableSortOrderItem.Field);

            SortOrderTemplateBindingHelper.SetSelectedSortOrderDirection(
                e.Manager.ViewInfo,
                viewModel.ObservableDetectedFileSortOrders.SelectedObservableSortOrderItem.Direction);
        }

        /// <summary>
        /// We don't want to use the move row button if the user is not hovering
        /// the mouse over the button.  This is fired from the xaml for each
        /// buttons IsMouseDirectlyOverChanged event.
        /// </summary>
        /// <param name="sender">The object that fired the event.</param>
        /// <param name="e">Event arguments of the event.</param>
        private void Button_IsMouseDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _hoverOnMoveRowButton = (bool)e.NewValue;
        }

        /// <summary>
        /// Displays the menu items
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">Event arguments for the event</param>
        private void MenuButton_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button != null && button.ContextMenu != null)
            {
                // A ContextMenu normally opens on right-click at the mouse position. Setting the
                // target and placement here opens it below the clicked button on a left click.
                button.ContextMenu.PlacementTarget = button;
                button.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                button.ContextMenu.IsOpen = true;
            }
        }
        #endregion
    }
}
