/*
 * Attaches to a DevExpress GridControl and takes over Tab, Shift+Tab, Left and Right so they step
 * between editable (non-read-only) visible columns, wrapping onto the next or previous row. The
 * key handler asks GetNextSelectableColumn or GetPreviousSelectableColumn for the target column
 * and for how many rows that wrap crosses, then moves the focused row that many times. Past the
 * last or first row, Tab and Shift+Tab hand focus to a control outside the grid through
 * GoToNextSiblingControl, while Right and Left wrap to the other end of the list. A focus hook
 * also resets the column when a cell editor takes focus from the table view.
 */
using System.Collections;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Grid;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    public class GridControlNavigationBehavior : Behavior<GridControl>
    {
        protected override void OnAttached()
        {
            // Preview (tunneling) events run before the grid's own key and focus handling, so
            // setting e.Handled here keeps the grid's default navigation from acting on the same
            // key.
            AssociatedObject.PreviewGotKeyboardFocus += OnPreviewGotKeyboardFocus;
            AssociatedObject.PreviewKeyDown += OnPreviewKeyDown;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewGotKeyboardFocus -= OnPreviewGotKeyboardFocus;
            AssociatedObject.PreviewKeyDown -= OnPreviewKeyDown;
        }

        private GridViewBase GridView => (GridViewBase) AssociatedObject.View;

        private GridColumn CurrentSelectedColumn
        {
            get { return (GridColumn) AssociatedObject.CurrentColumn; }
            set { AssociatedObject.CurrentColumn = value; }
        }

        /// <summary>
        /// Uses the first entry of Columns, not VisibleColumns; when it is read-only, the next
        /// editable visible column is taken instead and the row count that search reports is
        /// discarded.
        /// </summary>
        private GridColumn FirstSelectableColumn
        {
            get
            {
                if (null != AssociatedObject.Columns[0])
                {
                    GridColumn col = AssociatedObject.Columns[0];
                    if (col.ReadOnly)
                    {
                        int dummy = 0;
                        return GetNextSelectableColumn(col, out dummy);
                    }

                    return AssociatedObject.Columns[0];
                }

                return null;
            }
        }

        protected void OnPreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Only a focus move from the table view into a cell editor resets the column, so
            // entering the grid starts at the first editable column; other focus moves leave the
            // column alone.
            if (e.OldFocus is TableView && e.NewFocus is CellEditor)
            {
                CurrentSelectedColumn = FirstSelectableColumn;
            }
        }

        protected void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var itemsSource = (IList) AssociatedObject.ItemsSource;
            // Column stepping needs a non-empty IList source and a focused row, because the row
            // position comes from IndexOf on that list; otherwise only Tab is acted on, and it
            // leaves the grid.
            if (null != itemsSource && itemsSource.Count != 0 && null != AssociatedObject.GetFocusedRow())
            {
                bool isShiftTab = e.Key == Key.Tab && ModifierKeysHelper.IsShiftPressed(ModifierKeysHelper.GetKeyboardModifiers(e));
                if ((e.Key == Key.Tab && !isShiftTab) || e.Key == Key.Right)
                {
                    int nextRowCounts;
                    GridColumn nextSelectableColumn = GetNextSelectableColumn(CurrentSelectedColumn, out nextRowCounts);
                    // Example: visible columns A (read-only), B, C (read-only) with B current give
                    // column B and nextRowCounts 1; on the last row, index + 1 reaches Count, so
                    // Tab leaves the grid and Right wraps to row 0.
                    if (itemsSource.IndexOf(AssociatedObject.GetFocusedRow()) + nextRowCounts >= itemsSource.Count)
                    {
                        if (e.Key == Key.Tab)
                        {
                            GoToNextSiblingControl(e);
                            return;
                        }
                       
                        GridView.FocusedRowHandle = 0;
                        CurrentSelectedColumn = FirstSelectableColumn;
                        e.Handled = true;
                        return;
                    }
                    // The column is set first, then one MoveNextRow runs per row the search
                    // wrapped past.
                    CurrentSelectedColumn = nextSelectableColumn;
                    while (nextRowCounts > 0)
                    {
                        GridView.MoveNextRow();
                        --nextRowCounts;
                    }

                    e.Handled = true;
                    return;
                }

                if (e.Key == Key.Left || isShiftTab)
                {
                    int prevRowCounts;
                    // Here the column changes before the bounds check, so it is already updated
                    // when Shift+Tab leaves the grid or Left jumps rows.
                    CurrentSelectedColumn = GetPreviousSelectableColumn(CurrentSelectedColumn, out prevRowCounts);
                    int rowHandle = itemsSource.IndexOf(AssociatedObject.GetFocusedRow());
                    if (rowHandle - prevRowCounts < 0)
                    {
                        if (isShiftTab)
                        {
                            GoToNextSiblingControl(e);
                            return;
                        }

                        // Left past row 0 jumps to the last item, whatever prevRowCounts was.
                        GridView.FocusedRowHandle = itemsSource.Count - 1;
                    }
                    else
                    {
                        while (prevRowCounts > 0)
                        {
                            GridView.MovePrevRow();
                            --prevRowCounts;
                        }
                    }

                    e.Handled = true;
                    return;
                }
            }
            else if (e.Key == Key.Tab)
            {
                // Tab on an empty or unfocused grid still moves focus out; with Shift held,
                // GoToNextSiblingControl moves backward.
                GoToNextSiblingControl(e);
            }
        }

        private GridColumn GetPreviousSelectableColumn(GridColumn currentColumn, out int previousRowCounts)
        {
            previousRowCounts = 0;
            var itemsSource = AssociatedObject.ItemsSource as IList;
            if (null == itemsSource)
            {
                return CurrentSelectedColumn;
            }

            // Stepping left from the first visible column wraps to the last one and counts one row
            // back.
            int currentColIndex = GridView.VisibleColumns.IndexOf(currentColumn) - 1;
            if (currentColIndex < 0)
            {
                currentColIndex = GridView.VisibleColumns.Count - 1;
                ++previousRowCounts;
            }

            // Passes after the first scan a full row; bounding the passes by itemsSource.Count
            // ends the search when no visible column is editable, returning the current column.
            while (previousRowCounts < itemsSource.Count)
            {
                for (int i = currentColIndex; i >= 0; --i)
                {
                    GridColumn column = GridView.VisibleColumns[i];
                    if (!column.ReadOnly)
                    {
                        return column;
                    }
                }

                currentColIndex = GridView.VisibleColumns.Count - 1 ;
                ++previousRowCounts;
            }

            return CurrentSelectedColumn;
        }

        private GridColumn GetNextSelectableColumn(GridColumn currentColumn, out int nextRowCounts)
        {
            nextRowCounts = 0;
            var itemsSource = AssociatedObject.ItemsSource as IList;
            if (null == itemsSource)
            {
                return CurrentSelectedColumn;
            }

            int currentColIndex = GridView.VisibleColumns.IndexOf(currentColumn) + 1;
            if (currentColIndex >= GridView.VisibleColumns.Count)
            {
                currentColIndex = 0;
                ++nextRowCounts;
            }

            while (nextRowCounts < itemsSource.Count)
            {
                for (int i = currentColIndex; i < GridView.VisibleColumns.Count; ++i)
                {
                    GridColumn column = GridView.VisibleColumns[i];
                    if (!column.ReadOnly)
                    {
                        return column;
                    }
                }

                currentColIndex = 0;
                ++nextRowCounts;
            }

            return CurrentSelectedColumn;
        }

        private void GoToNextSiblingControl(KeyEventArgs e)
        {
            int currentIteration = 0;
            bool containsInTree = false;
            // Shift+Tab starts moving focus backward from the grid itself; Tab starts forward from
            // the element currently focused in the view's focus scope.
            bool isBackward = ModifierKeysHelper.IsShiftPressed(ModifierKeysHelper.GetKeyboardModifiers(e));
            FrameworkElement firstElement = AssociatedObject;
            FrameworkElement lastFocusedElement =
                (FrameworkElement) (isBackward ? firstElement : FocusManager.GetFocusedElement(FocusManager.GetFocusScope(AssociatedObject.View)));
            // Focus is pushed one step at a time until it leaves the grid or the step just taken
            // started from the grid itself; a failed MoveFocus or more than 1024 steps returns
            // without marking the key handled.
            while (firstElement.IsKeyboardFocusWithin && !containsInTree)
            {
                currentIteration++;
                if (object.ReferenceEquals(lastFocusedElement, firstElement))
                    containsInTree = true;
                if (!lastFocusedElement.MoveFocus(new TraversalRequest(isBackward ? FocusNavigationDirection.Previous : FocusNavigationDirection.Next)))
                    return;
                if (currentIteration > 1024)
                    return;
                lastFocusedElement = (FrameworkElement) FocusManager.GetFocusedElement(FocusManager.GetFocusScope(AssociatedObject.View));
            }

            // Reached only when the loop ends normally, so the original key press is not processed
            // further.
            e.Handled = true;
        }
    }
}
