/*
 * Code-behind for the grid of cases in a select-case action, handling drag-and-drop of cases and
 * hiding the default case. PreviewMouseDown decides whether a drag may start and records the
 * selected case. StartDrag applies that decision and hands the case to the drag template. DragOver
 * asks the row under the pointer, through IDropable.CanAccept, whether it takes the dragged
 * object, and Drop calls Drop on the target for each accepted row. The fields _selectedViewModel
 * and _canDrag carry state from mouse-down to drag start, so that order is relied on.
 * CustomRowFilter hides the default case.
 */
using Seagull.IntegrationUI.Builder.Main.Behaviors;
using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid.DragDrop;
using System.Windows.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using System.Windows.Controls.Primitives;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// Interaction logic for SelectCaseActionCaseOptionsView.xaml
    /// </summary>
    public partial class SelectCaseActionCaseOptionsView : DevExpress.Xpf.LayoutControl.LayoutGroup
    {
        #region Private
        /// <summary>
        /// Set on mouse down over a row and cleared after a drop.
        /// </summary>
        private CaseActionViewModel _selectedViewModel;
        /// <summary>
        /// Recomputed on each mouse down; true until the first one.
        /// </summary>
        private bool _canDrag = true;
        #endregion

        public SelectCaseActionCaseOptionsView()
        {
            InitializeComponent();
        }

        private void TableView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TableView tableView = sender as TableView;
            if (tableView == null)
            {
                return;
            }
            // Check the mouse down point of the element. If it is a textbox or edit, shouldn't drag it.
            UIElement result = VisualTreeHelperEx.FindChild<UIElement>(sender as UIElement, child =>
            {
                bool match = child.IsMouseOver && (child is TextBoxBase || child is BaseEdit || child is ScrollBar || child is DataGrid);
                return match;
            }
            );
            if (result != null)
            {
                // The previously recorded case is left as it was in this branch.
                _canDrag = false;
                return;
            }
            _selectedViewModel = (tableView.Grid as DataControlBase).SelectedItem as CaseActionViewModel;
            // A drag needs a selected case that reports itself movable.
            _canDrag = _selectedViewModel != null && _selectedViewModel.IsActionMovable;
            // Need change the offset since the transfer point is different when drag & drop among different platforms.
            Point mousePosition = e.GetPosition(tableView);
            // Shifts the drag visual left by the pointer's distance from the view's edge, e.g. a
            // press at X=120 gives OffsetX -120; the vertical offset is fixed at -20.
            GridDragDropManager.OffsetX = -mousePosition.X;
            GridDragDropManager.OffsetY = -20;
        }

        #region Drag Drop functions
        private void GridDragDropManager_StartDrag(object sender, DevExpress.Xpf.Grid.DragDrop.GridStartDragEventArgs e)
        {
            // Uses the decision from the most recent mouse down.
            e.CanDrag = _canDrag;
            if (_selectedViewModel != null)
            {
                // Attaches the case to the drag view info so the drag template can bind to it.
                CaseActionDragDropTemplateBindingHelper.SetCaseActionViewModel(e.Manager.ViewInfo, _selectedViewModel);
            }
        }

        /// <summary>
        /// Before and after map directly; every other target type, including None, maps to
        /// InsideItem.
        /// </summary>
        private DropPositions DropTargetTypeToPosition(DropTargetType dropTargetType)
        {
            switch (dropTargetType)
            {
                case DropTargetType.InsertRowsBefore:
                    return DropPositions.BeforeItem;
                case DropTargetType.InsertRowsAfter:
                    return DropPositions.AfterItem;
                default:
                    return DropPositions.InsideItem;
            }
        }

        private void GridDragDropManager_DragOver(object sender, DevExpress.Xpf.Grid.DragDrop.GridDragOverEventArgs e)
        {
            // Outside a row, AllowDrop and ShowDropMarker are left untouched, but the event is
            // still marked handled.
            if (e.HitInfo.InRow || e.HitInfo.InRowCell)
            {
                // The row handle is used as an index into the dragged-over view's
                // ActionGroupViewModel children.
                ActionGroupViewModel parentViewModel = (e.Manager as DevExpress.Xpf.Grid.DataViewDragDropManager).View.DataContext as ActionGroupViewModel;
                IDropable targetItem = null;
                // Handles outside the child list, e.g. -1 or one equal to Count, leave the target
                // null, so the drop is refused.
                if (e.HitInfo.RowHandle >= 0 && e.HitInfo.RowHandle < parentViewModel.ChildPages.Count)
                {
                    targetItem = parentViewModel.ChildPages[e.HitInfo.RowHandle] as IDropable;
                }
                DropPositions position = DropTargetTypeToPosition(e.SourceManager.ViewInfo.DropTargetType);

                object dragObject = e.SourceManager.ViewInfo.FirstDraggingObject;
                if ((targetItem != null) && targetItem.CanAccept(dragObject, position))
                {
                    e.ShowDropMarker = true;
                    e.AllowDrop = true;
                }
                else
                {
                    e.ShowDropMarker = false;
                    e.AllowDrop = false;
                }
            }
            e.Handled = true;
        }

        private void GridDragDropManager_Drop(object sender, DevExpress.Xpf.Grid.DragDrop.GridDropEventArgs e)
        {
            // Here the target comes from the grid's own DataContext rather than the drag manager's
            // view.
            ActionViewModelBase rootViewModel = e.GridControl.DataContext as ActionViewModelBase;
            DropPositions position;
            IDropable targetItem = null;
            switch (e.DropTargetType)
            {
                // No target: returns before clearing the selected case or marking the event
                // handled.
                case DropTargetType.None:
                    return;
                case DropTargetType.InsertRowsBefore:
                    position = DropPositions.BeforeItem;
                    // Before and after drops target the row at TargetRowHandle; inside drops
                    // target the root view model itself.
                    targetItem = rootViewModel.ChildPages[e.TargetRowHandle] as Seagull.IntegrationUI.Builder.Main.ViewModels.Actions.ActionViewModelBase;
                    break;
                case DropTargetType.InsertRowsAfter:
                    position = DropPositions.AfterItem;
                    targetItem = rootViewModel.ChildPages[e.TargetRowHandle] as Seagull.IntegrationUI.Builder.Main.ViewModels.Actions.ActionViewModelBase;
                    break;
                default:
                    position = DropPositions.InsideItem;
                    targetItem = rootViewModel;
                    break;
            }
            if (targetItem != null)
            {
                // Rows are dropped one at a time in the given order; non-action rows and rows the
                // target rejects are skipped.
                foreach (object item in e.DraggedRows)
                {
                    ActionViewModelBase action = item as ActionViewModelBase;
                    if (action != null && targetItem.CanAccept(action, position))
                    {
                        targetItem.Drop(action, position, false);
                    }
                }
            }
            // Cleared so a later StartDrag does not hand this case to the drag template again.
            _selectedViewModel = null;
            // To improve the performance.
            e.Handled = true;
        }
        #endregion Drag Drop functions

        private void ActionGridControl_CustomRowFilter(object sender, RowFilterEventArgs e)
        {
            GridControl gridControl = sender as GridControl;
            // Filtering applies only when the grid is bound to a SelectCaseActionViewModel;
            // otherwise the grid's default stays.
            SelectCaseActionViewModel selectCaseAction = gridControl.DataContext as SelectCaseActionViewModel;
            if (selectCaseAction == null)
            {
                return;
            }
            // Rows beyond the child list are left to the grid's default filtering.
            if (e.ListSourceRowIndex >= selectCaseAction.ChildPages.Count)
            {
                return;
            }
            CaseActionViewModel actionViewModel = selectCaseAction.ChildPages[e.ListSourceRowIndex] as CaseActionViewModel;
            // Hides the default case and shows every other case; Handled makes the grid use this
            // result.
            e.Visible = !actionViewModel.IsDefaultCase;
            e.Handled = true;
        }
    }
}
