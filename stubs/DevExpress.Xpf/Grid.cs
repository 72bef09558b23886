// Stand-in for DevExpress WPF: DevExpress.Xpf.Grid, the data grid (rows from ItemsSource, columns, table view, cell values).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Utils;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    public enum ColumnSortMode
    {
        Default,
        Value,
        DisplayText,
        Custom
    }

    public enum UnboundColumnType
    {
        Bound,
        Integer,
        Decimal,
        DateTime,
        String,
        Boolean,
        Object
    }

    public enum MultiSelectMode
    {
        None,
        Row,
        Cell
    }

    public enum EditorShowMode
    {
        Default,
        MouseDown,
        MouseDownFocused,
        MouseUp,
        MouseUpFocused
    }

    /// <summary>Which rows BestFitColumns measures: all, or those in view.</summary>
    public enum BestFitArea
    {
        All,
        ViewportOnly
    }

    /// <summary>Where a table view shows the row that adds a new item, if at all.</summary>
    public enum NewItemRowPosition
    {
        None,
        Bottom
    }

    public enum GridMenuType
    {
        Column,
        GroupPanel,
        TotalSummary,
        RowCell,
        GroupRow
    }

    public enum DropTargetType
    {
        None,
        DataArea,
        InsertRowsBefore,
        InsertRowsAfter,
        InsertRowsIntoNode,
        InsertRowsIntoGroup
    }

    public class ItemsSourceChangedEventArgs : EventArgs
    {
        public ItemsSourceChangedEventArgs(object oldItemsSource, object newItemsSource)
        {
            OldItemsSource = oldItemsSource;
            NewItemsSource = newItemsSource;
        }

        public object OldItemsSource { get; private set; }

        public object NewItemsSource { get; private set; }
    }

    public delegate void ItemsSourceChangedEventHandler(object sender, ItemsSourceChangedEventArgs e);

    /// <summary>Asks for (or hands over) the value of an unbound column's cell.</summary>
    public class GridColumnDataEventArgs : EventArgs
    {
        private readonly GridControl _grid;

        internal GridColumnDataEventArgs(GridControl grid, GridColumn column, int listSourceRowIndex, bool isGetData, object value)
        {
            _grid = grid;
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            IsGetData = isGetData;
            Value = value;
        }

        public GridColumn Column { get; private set; }

        public int ListSourceRowIndex { get; private set; }

        public bool IsGetData { get; private set; }

        public object Value { get; set; }

        /// <summary>The value of field <paramref name="fieldName"/> of this row in the data source.</summary>
        public object GetListSourceFieldValue(string fieldName)
        {
            return GridControl.GetFieldValue(_grid.ListSource[ListSourceRowIndex], fieldName);
        }
    }

    public delegate void GridColumnDataEventHandler(object sender, GridColumnDataEventArgs e);

    /// <summary>Decides whether a data source row shows; set <see cref="Visible"/> and Handled.</summary>
    public class RowFilterEventArgs : EventArgs
    {
        internal RowFilterEventArgs(int listSourceRowIndex)
        {
            ListSourceRowIndex = listSourceRowIndex;
            Visible = true;
        }

        public int ListSourceRowIndex { get; private set; }

        public bool Visible { get; set; }

        public bool Handled { get; set; }
    }

    public delegate void RowFilterEventHandler(object sender, RowFilterEventArgs e);

    /// <summary>Compares two rows for a column with custom sorting; set <see cref="Result"/> and Handled.</summary>
    public class CustomColumnSortEventArgs : EventArgs
    {
        public GridColumn Column { get; private set; }

        public int ListSourceRowIndex1 { get; private set; }

        public int ListSourceRowIndex2 { get; private set; }

        public object Value1 { get; private set; }

        public object Value2 { get; private set; }

        public int Result { get; set; }

        public bool Handled { get; set; }
    }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class GridMenuEventArgs : RoutedEventArgs
    {
        public GridMenuType MenuType { get; private set; }
    }

    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);

    /// <summary>Validation of an edited row before it is committed.</summary>
    public class GridRowValidationEventArgs : ValidationEventArgs
    {
        public GridRowValidationEventArgs(object source, object row, int rowHandle)
            : base(DataViewBase.ValidateRowEvent, source, row)
        {
            Row = row;
            RowHandle = rowHandle;
        }

        public object Row { get; private set; }

        public int RowHandle { get; private set; }
    }

    public delegate void GridRowValidationEventHandler(object sender, GridRowValidationEventArgs e);

    /// <summary>The commands of a view, for bar items and buttons to bind (Commands.DeleteFocusedRow).</summary>
    public class DataViewCommandsBase
    {
        private readonly DataViewBase _view;

        internal DataViewCommandsBase(DataViewBase view)
        {
            _view = view;
            DeleteFocusedRow = new ViewCommand(CanDeleteFocusedRow, DoDeleteFocusedRow);
        }

        /// <summary>Removes the focused row from the data control's items source (a list that can shrink).</summary>
        public ICommand DeleteFocusedRow { get; private set; }

        private IList FocusedRowList(out int listIndex)
        {
            var control = _view.DataControl;
            listIndex = control == null ? -1 : control.GetListIndexByRowHandle(_view.FocusedRowHandle);
            var list = control == null ? null : control.ItemsSource as IList;
            return list == null || list.IsReadOnly || list.IsFixedSize || listIndex < 0 ? null : list;
        }

        private bool CanDeleteFocusedRow()
        {
            int listIndex;
            return FocusedRowList(out listIndex) != null;
        }

        private void DoDeleteFocusedRow()
        {
            // A source that is no INotifyCollectionChanged (a BindingList) may have changed since the rows were read.
            if (_view.DataControl != null)
                _view.DataControl.RefreshData();
            int listIndex;
            var list = FocusedRowList(out listIndex);
            if (list == null)
                return;
            list.RemoveAt(listIndex);
            _view.DataControl.RefreshData();
        }

        private class ViewCommand : ICommand
        {
            private readonly Func<bool> _canExecute;

            private readonly Action _execute;

            public ViewCommand(Func<bool> canExecute, Action execute)
            {
                _canExecute = canExecute;
                _execute = execute;
            }

            public event EventHandler CanExecuteChanged
            {
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }

            public bool CanExecute(object parameter)
            {
                return _canExecute();
            }

            public void Execute(object parameter)
            {
                if (_canExecute())
                    _execute();
            }
        }
    }

    /// <summary>The row object behind a cell.</summary>
    public class RowData
    {
        public object Row { get; private set; }

        public int RowHandle { get; private set; }
    }

    /// <summary>What a cell template is bound to: the row, column and value of a cell.</summary>
    public class GridCellData
    {
        public RowData RowData { get; private set; }

        /// <summary>The row object.</summary>
        public object Data
        {
            get { return RowData == null ? null : RowData.Row; }
        }

        public GridColumn Column { get; private set; }

        public object Value { get; set; }
    }

    /// <summary>The element that hosts a cell's editor.</summary>
    public class CellEditor : ContentControl
    {
    }

    /// <summary>
    /// A column: shows field <see cref="FieldName"/> of each row, or, with an <see cref="UnboundType"/>, values
    /// the grid's CustomUnboundColumnData handlers give.
    /// </summary>
    public class GridColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty FieldNameProperty = Dp.Register<GridColumn, string>("FieldName");

        public static readonly DependencyProperty HeaderProperty = Dp.Register<GridColumn, object>("Header");

        public static readonly DependencyProperty WidthProperty = Dp.Register<GridColumn, double>("Width", double.NaN);

        public static readonly DependencyProperty FixedWidthProperty = Dp.Register<GridColumn, bool>("FixedWidth");

        public static readonly DependencyProperty AllowResizingProperty = Dp.Register<GridColumn, DefaultBoolean>("AllowResizing", DefaultBoolean.Default);

        public static readonly DependencyProperty VisibleProperty = Dp.Register<GridColumn, bool>("Visible", true);

        public static readonly DependencyProperty ReadOnlyProperty = Dp.Register<GridColumn, bool>("ReadOnly");

        public static readonly DependencyProperty SortModeProperty = Dp.Register<GridColumn, ColumnSortMode>("SortMode");

        public static readonly DependencyProperty UnboundTypeProperty = Dp.Register<GridColumn, UnboundColumnType>("UnboundType");

        public static readonly DependencyProperty CellTemplateProperty = Dp.Register<GridColumn, DataTemplate>("CellTemplate");

        public static readonly DependencyProperty CellTemplateSelectorProperty = Dp.Register<GridColumn, DataTemplateSelector>("CellTemplateSelector");

        public static readonly DependencyProperty EditSettingsProperty = Dp.Register<GridColumn, BaseEditSettings>("EditSettings");

        public string FieldName
        {
            get { return (string)GetValue(FieldNameProperty); }
            set { SetValue(FieldNameProperty, value); }
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        /// <summary>The width the column has; its set width, else 0 until it is laid out.</summary>
        public double ActualWidth
        {
            get { return double.IsNaN(Width) ? 0 : Width; }
        }

        /// <summary>True keeps the width when the view fits columns to its width.</summary>
        public bool FixedWidth
        {
            get { return (bool)GetValue(FixedWidthProperty); }
            set { SetValue(FixedWidthProperty, value); }
        }

        public DefaultBoolean AllowResizing
        {
            get { return (DefaultBoolean)GetValue(AllowResizingProperty); }
            set { SetValue(AllowResizingProperty, value); }
        }

        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }

        public ColumnSortMode SortMode
        {
            get { return (ColumnSortMode)GetValue(SortModeProperty); }
            set { SetValue(SortModeProperty, value); }
        }

        public UnboundColumnType UnboundType
        {
            get { return (UnboundColumnType)GetValue(UnboundTypeProperty); }
            set { SetValue(UnboundTypeProperty, value); }
        }

        public DataTemplate CellTemplate
        {
            get { return (DataTemplate)GetValue(CellTemplateProperty); }
            set { SetValue(CellTemplateProperty, value); }
        }

        /// <summary>Picks the cell template per cell (the item given to it is the cell's GridCellData); used instead of <see cref="CellTemplate"/>.</summary>
        public DataTemplateSelector CellTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(CellTemplateSelectorProperty); }
            set { SetValue(CellTemplateSelectorProperty, value); }
        }

        public BaseEditSettings EditSettings
        {
            get { return (BaseEditSettings)GetValue(EditSettingsProperty); }
            set { SetValue(EditSettingsProperty, value); }
        }
    }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        /// <summary>The column showing field <paramref name="fieldName"/>; null if none.</summary>
        public GridColumn this[string fieldName]
        {
            get { return this.FirstOrDefault(c => c.FieldName == fieldName); }
        }
    }

    /// <summary>
    /// Base of the data controls: rows come from <see cref="ItemsSource"/>; a row handle is the position of a
    /// shown row, a list source index its position in the source.
    /// </summary>
    public abstract class DataControlBase : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = Dp.Register<DataControlBase, object>("ItemsSource", null,
            (d, e) => ((DataControlBase)d).OnItemsSourceChanged(e.OldValue, e.NewValue));

        public static readonly DependencyProperty ViewProperty = Dp.Register<DataControlBase, DataViewBase>("View", null,
            (d, e) => ((DataControlBase)d).OnViewChanged((DataViewBase)e.OldValue, (DataViewBase)e.NewValue));

        public static readonly DependencyProperty SelectedItemProperty = Dp.Register<DataControlBase, object>("SelectedItem", null, null, true);

        public static readonly DependencyProperty SelectedItemsProperty = Dp.Register<DataControlBase, IList>("SelectedItems");

        public static readonly DependencyProperty SelectionModeProperty = Dp.Register<DataControlBase, MultiSelectMode>("SelectionMode");

        public static readonly DependencyProperty CurrentColumnProperty = Dp.Register<DataControlBase, GridColumn>("CurrentColumn", null, null, true);

        private List<int> _visibleRows = new List<int>();

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataViewBase View
        {
            get { return (DataViewBase)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public IList SelectedItems
        {
            get { return (IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        public MultiSelectMode SelectionMode
        {
            get { return (MultiSelectMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>The column of the focused cell.</summary>
        public GridColumn CurrentColumn
        {
            get { return (GridColumn)GetValue(CurrentColumnProperty); }
            set { SetValue(CurrentColumnProperty, value); }
        }

        public event ItemsSourceChangedEventHandler ItemsSourceChanged;

        internal IList ListSource
        {
            get
            {
                var source = ItemsSource as IEnumerable;
                // A DataTable is an IListSource rather than an IEnumerable, so binding one here
                // yields no rows, while the DevExpress grid accepts a DataTable directly; bind its
                // DefaultView instead when testing against this stub.
                return source == null ? new object[0] : source as IList ?? source.Cast<object>().ToList();
            }
        }

        public int VisibleRowCount
        {
            get { return _visibleRows.Count; }
        }

        public object GetRow(int rowHandle)
        {
            // No grouping or new-item row exists here, so every valid handle is 0 or above and any
            // negative handle gives null. In DevExpress, group rows and the new item row use
            // negative handles that GetRow also resolves.
            return rowHandle >= 0 && rowHandle < _visibleRows.Count ? ListSource[_visibleRows[rowHandle]] : null;
        }

        public int GetListIndexByRowHandle(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < _visibleRows.Count ? _visibleRows[rowHandle] : -1;
        }

        /// <summary>The row of the view's focused row handle.</summary>
        public object GetFocusedRow()
        {
            return View == null ? null : GetRow(View.FocusedRowHandle);
        }

        /// <summary>Rebuilds the shown rows from the source, asking <see cref="IsRowVisible"/> for each.</summary>
        public void RefreshData()
        {
            var source = ListSource;
            _visibleRows = Enumerable.Range(0, source.Count).Where(IsRowVisible).ToList();
            if (View != null && View.FocusedRowHandle >= _visibleRows.Count)
                View.FocusedRowHandle = _visibleRows.Count - 1;
        }

        protected virtual bool IsRowVisible(int listSourceRowIndex)
        {
            return true;
        }

        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            var oldCollection = oldValue as INotifyCollectionChanged;
            if (oldCollection != null)
                oldCollection.CollectionChanged -= OnSourceCollectionChanged;
            var newCollection = newValue as INotifyCollectionChanged;
            if (newCollection != null)
                newCollection.CollectionChanged += OnSourceCollectionChanged;
            RefreshData();
            if (ItemsSourceChanged != null)
                ItemsSourceChanged(this, new ItemsSourceChangedEventArgs(oldValue, newValue));
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshData();
        }

        private void OnViewChanged(DataViewBase oldView, DataViewBase newView)
        {
            if (oldView != null)
                oldView.DataControl = null;
            if (newView != null)
                newView.DataControl = this;
        }
    }

    /// <summary>The grid: <see cref="Columns"/> over the rows, shown by its <see cref="DataControlBase.View"/> (a table view).</summary>
    public class GridControl : DataControlBase
    {
        private readonly GridColumnCollection _columns = new GridColumnCollection();

        public GridColumnCollection Columns
        {
            get { return _columns; }
        }

        public event GridColumnDataEventHandler CustomUnboundColumnData;

        public event RowFilterEventHandler CustomRowFilter;

        /// <summary>
        /// This stub never raises CustomColumnSort and never sorts rows, whatever a column's
        /// SortMode is. The DevExpress grid raises it to compare rows when a column with SortMode
        /// Custom is sorted.
        /// </summary>
        public event CustomColumnSortEventHandler CustomColumnSort;

        /// <summary>The value of <paramref name="column"/> in row <paramref name="rowHandle"/>; unbound columns ask CustomUnboundColumnData.</summary>
        public object GetCellValue(int rowHandle, GridColumn column)
        {
            int listIndex = GetListIndexByRowHandle(rowHandle);
            if (listIndex < 0 || column == null)
                return null;
            if (column.UnboundType == UnboundColumnType.Bound)
                return GetFieldValue(ListSource[listIndex], column.FieldName);
            // Values are only ever requested here, with IsGetData true. The DevExpress grid also
            // raises CustomUnboundColumnData with IsSetData when an unbound cell is edited; this
            // stub never does, so edited values are not handed back.
            var args = new GridColumnDataEventArgs(this, column, listIndex, true, null);
            if (CustomUnboundColumnData != null)
                CustomUnboundColumnData(this, args);
            return args.Value;
        }

        protected override bool IsRowVisible(int listSourceRowIndex)
        {
            if (CustomRowFilter == null)
                return true;
            var args = new RowFilterEventArgs(listSourceRowIndex);
            CustomRowFilter(this, args);
            return !args.Handled || args.Visible;
        }

        internal static object GetFieldValue(object row, string fieldName)
        {
            if (row == null || string.IsNullOrEmpty(fieldName))
                return null;
            object value = row;
            foreach (var name in fieldName.Split('.'))
            {
                // Values are read only through public CLR properties, so a DataRowView row or a
                // dynamic object yields null. The DevExpress grid reads such rows through their
                // property descriptors and returns the column values.
                var property = value == null ? null : value.GetType().GetProperty(name);
                value = property == null ? null : property.GetValue(value, null);
            }
            return value;
        }
    }

    /// <summary>
    /// Base of the views that show a data control's rows: the focused row, the open cell editor, and the
    /// ShowGridMenu and ValidateRow events.
    /// </summary>
    public abstract class DataViewBase : Control
    {
        public static readonly DependencyProperty FocusedRowHandleProperty = Dp.Register<DataViewBase, int>("FocusedRowHandle", 0, null, true);

        public static readonly DependencyProperty AllowEditingProperty = Dp.Register<DataViewBase, bool>("AllowEditing", true);

        public static readonly DependencyProperty IsColumnMenuEnabledProperty = Dp.Register<DataViewBase, bool>("IsColumnMenuEnabled", true);

        public static readonly DependencyProperty EditorShowModeProperty = Dp.Register<DataViewBase, EditorShowMode>("EditorShowMode");

        public static readonly DependencyProperty SearchPanelAllowFilterProperty = Dp.Register<DataViewBase, bool>("SearchPanelAllowFilter", true);

        public static readonly DependencyProperty SearchPanelHighlightResultsProperty = Dp.Register<DataViewBase, bool>("SearchPanelHighlightResults", true);

        public static readonly DependencyProperty ShowTotalSummaryProperty = Dp.Register<DataViewBase, bool>("ShowTotalSummary");

        public static readonly RoutedEvent ShowGridMenuEvent = EventManager.RegisterRoutedEvent("ShowGridMenu", RoutingStrategy.Direct, typeof(GridMenuEventHandler), typeof(DataViewBase));

        public static readonly RoutedEvent ValidateRowEvent = EventManager.RegisterRoutedEvent("ValidateRow", RoutingStrategy.Direct, typeof(GridRowValidationEventHandler), typeof(DataViewBase));

        private readonly ObservableCollection<BarItem> _rowCellMenuCustomizations = new ObservableCollection<BarItem>();

        private DataViewCommandsBase _commands;

        public DataControlBase DataControl { get; internal set; }

        /// <summary>The view's commands (such as DeleteFocusedRow), acting on its data control's focused row.</summary>
        public DataViewCommandsBase Commands
        {
            get { return _commands ?? (_commands = new DataViewCommandsBase(this)); }
        }

        public int FocusedRowHandle
        {
            get { return (int)GetValue(FocusedRowHandleProperty); }
            set { SetValue(FocusedRowHandleProperty, value); }
        }

        public bool AllowEditing
        {
            get { return (bool)GetValue(AllowEditingProperty); }
            set { SetValue(AllowEditingProperty, value); }
        }

        public bool IsColumnMenuEnabled
        {
            get { return (bool)GetValue(IsColumnMenuEnabledProperty); }
            set { SetValue(IsColumnMenuEnabledProperty, value); }
        }

        public EditorShowMode EditorShowMode
        {
            get { return (EditorShowMode)GetValue(EditorShowModeProperty); }
            set { SetValue(EditorShowModeProperty, value); }
        }

        public bool SearchPanelAllowFilter
        {
            get { return (bool)GetValue(SearchPanelAllowFilterProperty); }
            set { SetValue(SearchPanelAllowFilterProperty, value); }
        }

        public bool SearchPanelHighlightResults
        {
            get { return (bool)GetValue(SearchPanelHighlightResultsProperty); }
            set { SetValue(SearchPanelHighlightResultsProperty, value); }
        }

        public bool ShowTotalSummary
        {
            get { return (bool)GetValue(ShowTotalSummaryProperty); }
            set { SetValue(ShowTotalSummaryProperty, value); }
        }

        /// <summary>Bar items added to the menu of a row cell.</summary>
        public ObservableCollection<BarItem> RowCellMenuCustomizations
        {
            get { return _rowCellMenuCustomizations; }
        }

        /// <summary>True while a cell editor is open.</summary>
        public bool IsEditing { get; private set; }

        public event GridMenuEventHandler ShowGridMenu
        {
            add { AddHandler(ShowGridMenuEvent, value); }
            remove { RemoveHandler(ShowGridMenuEvent, value); }
        }

        public event GridRowValidationEventHandler ValidateRow
        {
            add { AddHandler(ValidateRowEvent, value); }
            remove { RemoveHandler(ValidateRowEvent, value); }
        }

        public void ShowEditor()
        {
            // No editor control opens and the focused cell is not consulted, so a ReadOnly column
            // still sets IsEditing when AllowEditing is true. The DevExpress view opens the
            // focused cell's editor and does not open it for a read-only column.
            IsEditing = AllowEditing;
        }

        /// <summary>Closes the open cell editor, keeping its value; false when ValidateRow rejects the row.</summary>
        public bool CommitEditing()
        {
            return CommitEditing(false, true);
        }

        /// <summary>Commits the focused row through ValidateRow; <paramref name="closeEditor"/> also closes the editor.</summary>
        public bool CommitEditing(bool forceCommit, bool closeEditor)
        {
            if (!IsEditing && !forceCommit)
                return true;
            // Only ValidateRow is raised. No editor value is written back to the row first, unlike
            // DevExpress, which posts the active editor's value before it validates the row.
            var args = new GridRowValidationEventArgs(this, DataControl == null ? null : DataControl.GetRow(FocusedRowHandle), FocusedRowHandle);
            RaiseEvent(args);
            if (args.IsValid && closeEditor)
                IsEditing = false;
            return args.IsValid;
        }

        public void MoveNextRow()
        {
            if (DataControl != null && FocusedRowHandle < DataControl.VisibleRowCount - 1)
                FocusedRowHandle++;
        }

        public void MovePrevRow()
        {
            if (FocusedRowHandle > 0)
                FocusedRowHandle--;
        }
    }

    /// <summary>A view of a grid control's columns.</summary>
    public abstract class GridViewBase : DataViewBase
    {
        public static readonly DependencyProperty ShowGroupPanelProperty = Dp.Register<GridViewBase, bool>("ShowGroupPanel", true);

        public GridControl Grid
        {
            get { return DataControl as GridControl; }
        }

        public bool ShowGroupPanel
        {
            get { return (bool)GetValue(ShowGroupPanelProperty); }
            set { SetValue(ShowGroupPanelProperty, value); }
        }

        /// <summary>The grid's visible columns, in order.</summary>
        public IList<GridColumn> VisibleColumns
        {
            // The order is that of the Columns collection, filtered by Visible. This stub has no
            // VisibleIndex, whereas DevExpress orders visible columns by each column's
            // VisibleIndex.
            get { return Grid == null ? new List<GridColumn>() : Grid.Columns.Where(c => c.Visible).ToList(); }
        }
    }

    /// <summary>Shows a grid as a table: a row per item, a cell per visible column.</summary>
    public class TableView : GridViewBase
    {
        public static readonly DependencyProperty AutoWidthProperty = Dp.Register<TableView, bool>("AutoWidth");

        public static readonly DependencyProperty BestFitAreaProperty = Dp.Register<TableView, BestFitArea>("BestFitArea", BestFitArea.All);

        public static readonly DependencyProperty IndicatorWidthProperty = Dp.Register<TableView, double>("IndicatorWidth", 17d);

        public static readonly DependencyProperty RowStyleProperty = Dp.Register<TableView, Style>("RowStyle");

        public static readonly DependencyProperty ShowAutoFilterRowProperty = Dp.Register<TableView, bool>("ShowAutoFilterRow");

        public static readonly DependencyProperty ShowHorizontalLinesProperty = Dp.Register<TableView, bool>("ShowHorizontalLines", true);

        public static readonly DependencyProperty ShowVerticalLinesProperty = Dp.Register<TableView, bool>("ShowVerticalLines", true);

        public static readonly DependencyProperty ShowIndicatorProperty = Dp.Register<TableView, bool>("ShowIndicator", true);

        public static readonly DependencyProperty NewItemRowPositionProperty = Dp.Register<TableView, NewItemRowPosition>("NewItemRowPosition");

        /// <summary>Fits the columns to the view's width.</summary>
        public bool AutoWidth
        {
            get { return (bool)GetValue(AutoWidthProperty); }
            set { SetValue(AutoWidthProperty, value); }
        }

        public BestFitArea BestFitArea
        {
            get { return (BestFitArea)GetValue(BestFitAreaProperty); }
            set { SetValue(BestFitAreaProperty, value); }
        }

        public double IndicatorWidth
        {
            get { return (double)GetValue(IndicatorWidthProperty); }
            set { SetValue(IndicatorWidthProperty, value); }
        }

        public Style RowStyle
        {
            get { return (Style)GetValue(RowStyleProperty); }
            set { SetValue(RowStyleProperty, value); }
        }

        public bool ShowAutoFilterRow
        {
            get { return (bool)GetValue(ShowAutoFilterRowProperty); }
            set { SetValue(ShowAutoFilterRowProperty, value); }
        }

        public bool ShowHorizontalLines
        {
            get { return (bool)GetValue(ShowHorizontalLinesProperty); }
            set { SetValue(ShowHorizontalLinesProperty, value); }
        }

        public bool ShowVerticalLines
        {
            get { return (bool)GetValue(ShowVerticalLinesProperty); }
            set { SetValue(ShowVerticalLinesProperty, value); }
        }

        public bool ShowIndicator
        {
            get { return (bool)GetValue(ShowIndicatorProperty); }
            set { SetValue(ShowIndicatorProperty, value); }
        }

        /// <summary>
        /// Where the row that adds a new item shows. The stand-in draws no rows, so it keeps the setting only.
        /// </summary>
        public NewItemRowPosition NewItemRowPosition
        {
            get { return (NewItemRowPosition)GetValue(NewItemRowPositionProperty); }
            set { SetValue(NewItemRowPositionProperty, value); }
        }

        /// <summary>
        /// Sizes each visible column that allows resizing and has no fixed width to its longest text (header or
        /// cell), at an estimated 7 pixels a character plus padding. Nothing is scrolled out of view here, so
        /// ViewportOnly measures every row too.
        /// </summary>
        public void BestFitColumns()
        {
            if (Grid == null)
                return;
            foreach (var column in VisibleColumns.Where(c => !c.FixedWidth && c.AllowResizing != DefaultBoolean.False))
            {
                int longest = column.Header == null ? 0 : column.Header.ToString().Length;
                for (int row = 0; row < Grid.VisibleRowCount; row++)
                    longest = Math.Max(longest, Convert.ToString(Grid.GetCellValue(row, column)).Length);
                column.Width = longest * 7 + 12;
            }
        }
    }
}
