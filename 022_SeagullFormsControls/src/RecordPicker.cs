/*
 * Shows a RecordSet's rows in a DevExpress grid and keeps the grid selection and a typed
 * record-selection string in step, in both directions. Setting RecordSet turns the data into a
 * DataSet bound through DataSource, and builds grid columns from the _columnInfo list with
 * RecordPickerHelper. A grid selection change stamps _lastGridSelectionTime, and a text edit
 * stamps _lastTextChange. The 50 ms selectionTimer then waits until UpdateInterval has passed
 * quietly before running UpdateRecordSelection (grid to text) or UpdateGridSelection (text to
 * grid) through SelectedRecordsParser, and raises RecordSelectionChanged. The shared
 * _updatingSelection flag makes the handlers ignore changes the code makes itself, which stops the
 * two directions from feeding each other. In Quantity mode, _quantities holds a copy count for
 * each selected data-source row, shown in an unbound "Quantity" column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Seagull.Data;
using Seagull.Data.Formatting;
using Seagull.Forms.Controls.Properties;

namespace Seagull.Forms.Controls
{
    public partial class RecordPicker : UserControl, IRecordPicker, IPersistentViewControl
    {
        /// <summary>
        /// Builds the child controls and then sets the defaults. The order matters: every property
        /// setter below touches gridView or textBoxRowsSelected, so InitializeComponent has to run
        /// first.
        /// </summary>
        public RecordPicker()
        {
            InitializeComponent();

            InDesignMode = false;
            PrintCopies = 1;

            // The Validating handler cancels focus changes while the text cannot be applied, so
            // the user stays in the box until the error is corrected.
            textBoxRowsSelected.Validating += new CancelEventHandler(textBoxRowsSelected_Validating);
            // Supplies and stores the values of the unbound "Quantity" column from _quantities.
            gridView.CustomUnboundColumnData += new CustomColumnDataEventHandler(gridView_CustomUnboundColumnData);
            gridView.ColumnFilterChanged += new EventHandler(gridView_ColumnFilterChanged);

            ViewSettingId = string.Empty;
            AutoGenerateColumns = true;
            // Runs the full SelectionMode setter. Because no data source is bound yet,
            // InitializeColumns, ClearSelection and UpdateRecordSelection have nothing to act on
            // except blanking the text box.
            SelectionMode = SelectionModeEnum.Toggle;
            ShowDataNavigator = true;
            AllowFilterPanelVisibilityChange = true;
            AllowColumnMoving = true;
            ShowRowNumbers = true;
            FieldsInUse = null;
            SetSelectRecordsLeftAndRightMargins = 0;
            textBoxRowsSelected.ToolTip = Resources.SelectedRecordsExample;
            // Leaves _columnInfo null, so InitializeColumns returns early until columns or a
            // record set are supplied.
            Columns = null;
        }

        #region Interface members

        /// <summary>
        /// Raised after the debounce timer settles, after a quantity spin edit, and at once on each
        /// focus change in Single mode.
        /// </summary>
        public event EventHandler RecordSelectionChanged;

        public bool InDesignMode { get; set; }

        public int PrintCopies { get; set; }

        /// <summary>
        /// Assigning a record set rebinds the grid, rebuilds the column-info list and reapplies the
        /// column visibility.
        /// </summary>
        public RecordSet RecordSet
        {
            get
            {
                return _recordSet;
            }
            set
            {
                // Assigning the same instance again is a no-op, so the current columns and
                // selection survive.
                if (_recordSet == value)
                {
                    return;
                }

                _recordSet = value;
                if (_recordSet == null)
                {
                    // A null record set unbinds the grid but keeps the grid columns, _columnInfo
                    // and the selection text.
                    DataSource = null;
                    return;
                }

                // add constrained data to grid
                DataSource = _recordSet.ToDataSet(CalculateRowsToFetch());

                // Saved column info is only applied to a grid that has no columns yet. The list is
                // then cleared below and rebuilt from the new record set.
                if (gridView.Columns.Count == 0)
                {
                    InitializeColumns();
                }

                if (_columnInfo == null)
                {
                    // The list instance is cleared in place, so a list passed in through Columns
                    // is emptied here. It is refilled only when AutoGenerateColumns is true.
                    _columnInfo = new List<RecordPickerColumnInfo>();
                }

                _columnInfo.Clear();
                AddColumnsForNewFields();
                UpdateColumnVisibility();
            }
        }
        private RecordSet _recordSet = null;

        /// <summary>
        /// The getter returns the raw box text, which may still hold an unapplied or invalid edit.
        /// The setter normalises the value before applying it.
        /// </summary>
        public string RecordSelection
        {
            get { return textBoxRowsSelected.Text; }
            set
            {
                // A selection assigned before any data is bound is dropped, not stored for later.
                if (DataSource == null)
                {
                    return;
                }

                // Normalises the string against the current row count and default copy count. An
                // empty result falls back to the first record below.
                var selection = SelectedRecordsParser.ValidateSelectedRecordsString(
                    value, DataSource.Tables[0].Rows.Count, PrintCopies);

                // force selection to include 1st record if no valid selection was given
                if (string.IsNullOrEmpty(selection))
                {
                    selection = "1...";
                }

                // convert to single selection
                if (SelectionMode == SelectionModeEnum.Single)
                {
                    // In Single mode the string is reduced to one record, so that it fits the
                    // single focused row.
                    selection = SelectedRecordsParser.ConvertToSingleSelection(
                        selection, DataSource.Tables[0].Rows.Count);
                }

                // Writing under the guard keeps TextChanged from starting a debounced text-to-grid
                // pass, because the grid is updated directly on the next line.
                _updatingSelection = true;
                textBoxRowsSelected.Text = selection;
                _updatingSelection = false;

                // The boolean result is ignored here. A failure only shows the error icon beside
                // the text box.
                UpdateGridSelection();
            }
        }

        /// <summary>
        /// The quiet period in milliseconds that timer_Tick waits for. Because the timer ticks
        /// every 50 ms, with 200 a change at t=1000 is applied on the tick at 1250, since 1200 is
        /// not strictly greater than the interval.
        /// </summary>
        public long UpdateInterval { get { return _updateInterval; } set { _updateInterval = value; } }

        private long _updateInterval = 200;

        /// <summary>
        /// Only clears the grid's selection. Unlike the private ClearSelection, it leaves
        /// _quantities and the text box to the grid selection handlers.
        /// </summary>
        public void Clear()
        {
            gridView.ClearSelection();
        }

        /// <summary>
        /// Closes the record set but keeps the reference and the bound DataSet.
        /// </summary>
        public void CloseRecordSet()
        {
            if (_recordSet != null)
            {
                _recordSet.Close();
            }
        }

        /// <summary>
        /// Maps a data-source row index, not a grid row handle, to a copy count. The keys therefore
        /// stay valid when sorting, grouping or filtering changes the row handles.
        /// </summary>
        private Dictionary<int, int> _quantities = new Dictionary<int, int>();

        /// <summary>
        /// The row handle under the last left mouse-down. Int32.MinValue means none yet.
        /// </summary>
        private int _mouseDownClickedRowHandle = Int32.MinValue;
        /// <summary>
        /// Direction of a drag: true selects the rows passed over, false unselects them. It is
        /// taken from the state of the clicked row after the toggle.
        /// </summary>
        private bool _selectRow = true;
        /// <summary>
        /// Anchor for shift-click ranges in Toggle mode. Int32.MinValue means no anchor yet; a
        /// plain click resets it.
        /// </summary>
        private int _anchorRowHandle = Int32.MinValue;
        /// <summary>
        /// The data-source index of the last focused row. ColumnFilterChanged uses it to spot focus
        /// landing on a different record after filtering.
        /// </summary>
        private int _previousDataRowIndexFocused = -1;

        public void FireSelectionChangedEvent()
        {
            if (RecordSelectionChanged != null)
            {
                RecordSelectionChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Reads the grid layout from a fixed root under HKEY_CURRENT_USER.
        /// RestoreLayoutFromRegistry appends ViewSettingId, and an empty id does nothing.
        /// </summary>
        public void LoadView()
        {
            RestoreLayoutFromRegistry(@"HKEY_CURRENT_USER\SOFTWARE\Seagull Scientific\BarTender\Forms\Controls");
        }

        public void SaveView()
        {
            SaveLayoutToRegistry(@"HKEY_CURRENT_USER\SOFTWARE\Seagull Scientific\BarTender\Forms\Controls");
        }

        public string ViewSettingId { get; set; }

        #endregion Interface members

        #region DataEntryGridView properties and methods

        public event EventHandler RefreshDataEvent;

        /// <summary>
        /// The getter casts the grid's data source back to a DataSet. This holds because the setter
        /// only ever assigns a DataSet or null.
        /// </summary>
        public DataSet DataSource
        {
            get { return (DataSet)gridControl.DataSource; }
            set
            {
                // Both values are reset before rebinding, so the grid never pairs the new DataSet
                // with the previous table name.
                gridControl.DataSource = null;
                gridControl.DataMember = null;
                try
                {
                    gridControl.DataSource = value;
                    if (value != null && value.Tables.Count > 0)
                    {
                        // Only the first table is bound, and all of the selection code counts rows
                        // from Tables[0].
                        gridControl.DataMember = value.Tables[0].TableName;
                    }
                }
                catch (Exception)
                {
                    // If binding throws, the grid columns are cleared and the exception is
                    // swallowed. The grid's data source may still be the new value.
                    gridView.Columns.Clear();
                }
            }
        }

        public bool ResizeColumnsToFit
        {
            get { return gridView.OptionsView.ColumnAutoWidth; }
            set { gridView.OptionsView.ColumnAutoWidth = value; }
        }

        /// <summary>
        /// Turning this on while a record set is loaded adds columns for new fields at once.
        /// </summary>
        public bool AutoGenerateColumns
        {
            get { return _autoGenerateColumns; }
            set
            {
                _autoGenerateColumns = value;
                AddColumnsForNewFields();
            }
        }
        private bool _autoGenerateColumns = true;

        public bool AllowColumnMoving
        {
            get { return gridView.OptionsCustomization.AllowColumnMoving; }
            set { gridView.OptionsCustomization.AllowColumnMoving = value; }
        }

        public bool AllowColumnResizing
        {
            get { return gridView.OptionsCustomization.AllowColumnResizing; }
            set { gridView.OptionsCustomization.AllowColumnResizing = value; }
        }

        /// <summary>
        /// Only stored here. It takes effect in InitializeFilterPanelSettings, which runs in OnLoad
        /// and in RestoreLayoutFromRegistry.
        /// </summary>
        public bool AllowFilterPanelVisibilityChange
        {
            get { return _allowFilterPanelVisibilityChange; }
            set { _allowFilterPanelVisibilityChange = value; }
        }
        private bool _allowFilterPanelVisibilityChange = true;

        /// <summary>
        /// Only stored here. It takes effect in InitializeFindPanelSettings during OnLoad and
        /// layout restore.
        /// </summary>
        public bool AllowFindPanelVisibilityChange
        {
            get { return _allowFindPanelVisibilityChange; }
            set { _allowFindPanelVisibilityChange = value; }
        }
        private bool _allowFindPanelVisibilityChange = true;

        public bool AllowGrouping
        {
            get { return gridView.OptionsCustomization.AllowGroup; }
            set { gridView.OptionsCustomization.AllowGroup = value; }
        }

        /// <summary>
        /// Changing the mode always rebuilds the columns and discards the current selection and
        /// quantities, even when the new mode is the same as the old one.
        /// </summary>
        public SelectionModeEnum SelectionMode
        {
            get { return _selectionMode; }
            set
            {
                _selectionMode = value;

                switch (_selectionMode)
                {
                    // Single mode forces plain row selection and turns off the quantity column. It
                    // also resets the selection column field directly, so the SelectionColumn
                    // setter's side effects do not run.
                    case SelectionModeEnum.Single:
                        {
                            gridView.OptionsSelection.MultiSelect = false;
                            gridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
                            _showQuantityColumn = false;
                            if (_selectionColumn != SelectionColumnEnum.None)
                            {
                                _selectionColumn = SelectionColumnEnum.None;
                            }
                        }

                        break;

                    case SelectionModeEnum.Extended:
                    // Extended and Toggle only enable multi-select. They keep the current
                    // MultiSelectMode, so checkbox selection set earlier stays in place.
                    case SelectionModeEnum.Toggle:
                        {
                            gridView.OptionsSelection.MultiSelect = true;
                        }

                        break;
                }

                // InitializeColumns adds or removes the quantity column and ClearSelection empties
                // the grid and the text. UpdateRecordSelection then rewrites the text from the
                // now-empty grid.
                InitializeColumns();
                ClearSelection();
                UpdateRecordSelection();
            }
        }
        private SelectionModeEnum _selectionMode;

        /// <summary>
        /// The order of calls matters. Setting this to Checkbox or Quantity upgrades a Single mode
        /// to Extended, but setting SelectionMode to Single afterwards resets this back to None.
        /// </summary>
        public SelectionColumnEnum SelectionColumn
        {
            get
            {
                return _selectionColumn;
            }
            set
            {
                _selectionColumn = value;

                switch (_selectionColumn)
                {
                    // None returns to row selection but leaves MultiSelect as the current mode set
                    // it.
                    case SelectionColumnEnum.None:
                        {
                            gridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
                            _showQuantityColumn = false;
                        }
                        break;

                    case SelectionColumnEnum.Checkbox:
                        {
                            gridView.OptionsSelection.MultiSelect = true;
                            gridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
                            _showQuantityColumn = false;

                            // The mode field is written directly, so unlike the SelectionMode
                            // setter the current selection is not cleared.
                            if (_selectionMode == SelectionModeEnum.Single)
                            {
                                _selectionMode = SelectionModeEnum.Extended;
                            }
                        }
                        break;

                    case SelectionColumnEnum.Quantity:
                        {
                            gridView.OptionsSelection.MultiSelect = true;
                            gridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
                            _showQuantityColumn = true;

                            if (_selectionMode == SelectionModeEnum.Single)
                            {
                                _selectionMode = SelectionModeEnum.Extended;
                            }
                        }
                        break;
                }

                InitializeColumns();
                UpdateRecordSelection();
            }
        }
        private SelectionColumnEnum _selectionColumn = SelectionColumnEnum.None;
        /// <summary>
        /// True only while SelectionColumn is Quantity. InitializeColumns reads it to add or remove
        /// the quantity column, and the mouse handlers read it to decide whether to open the
        /// editor.
        /// </summary>
        private bool _showQuantityColumn;
        /// <summary>
        /// Set by AddQuantityColumn. RemoveQuantityColumn takes the column off the grid but does
        /// not reset this field.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn _columnQuantity = null;
        /// <summary>
        /// While true, the focus, selection and text-changed handlers ignore events, so
        /// programmatic updates do not loop back into the opposite sync direction.
        /// </summary>
        private bool _updatingSelection = false;


        public bool AllowSorting
        {
            get { return gridView.OptionsCustomization.AllowSort; }
            set { gridView.OptionsCustomization.AllowSort = value; }
        }

        public bool HighlightEvenRows
        {
            get { return gridView.OptionsView.EnableAppearanceEvenRow; }
            set { gridView.OptionsView.EnableAppearanceEvenRow = value; }
        }

        public bool HighlightOddRows
        {
            get { return gridView.OptionsView.EnableAppearanceOddRow; }
            set { gridView.OptionsView.EnableAppearanceOddRow = value; }
        }

        public bool ShowAutoFilterRow
        {
            get { return gridView.OptionsView.ShowAutoFilterRow; }
            set { gridView.OptionsView.ShowAutoFilterRow = value; }
        }

        public bool ShowColumnHeaders
        {
            get { return gridView.OptionsView.ShowColumnHeaders; }
            set { gridView.OptionsView.ShowColumnHeaders = value; }
        }

        public bool ShowDataNavigator
        {
            get { return gridControl.UseEmbeddedNavigator; }
            set { gridControl.UseEmbeddedNavigator = value; }
        }

        public bool ShowFilterPanel
        {
            get { return _showFilterPanel; }
            set { _showFilterPanel = value; }
        }
        bool _showFilterPanel = false;

        public bool ShowFindPanel
        {
            get { return _showFindPanel; }
            set { _showFindPanel = value; }
        }
        bool _showFindPanel = true;

        /// <summary>
        /// The group panel can only be turned on while grouping is allowed, so AllowGrouping has to
        /// be set first.
        /// </summary>
        public bool ShowGroupPanel
        {
            get { return gridView.OptionsView.ShowGroupPanel; }
            set { gridView.OptionsView.ShowGroupPanel = value ? AllowGrouping : false; }
        }

        /// <summary>
        /// Only hides the box and its label. The selection text is still kept in sync and
        /// RecordSelection still reads it.
        /// </summary>
        public bool ShowRecordSelection
        {
            get { return textBoxRowsSelected.Visible; }
            set
            {
                textBoxRowsSelected.Visible = value;
                labelRowsSelected.Visible = value;
            }
        }

        /// <summary>
        /// Turning this on also hooks the indicator drawing that prints row numbers.
        /// CalculateIndicatorRowWidth widens the column beyond 30 when larger numbers become
        /// visible.
        /// </summary>
        public bool ShowRowNumbers
        {
            get
            {
                return gridView.OptionsView.ShowIndicator;
            }
            set
            {
                if (value)
                {
                    gridView.IndicatorWidth = 30;
                    gridView.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(gridView_CustomDrawRowIndicator);
                }
                else
                {
                    // A width of -1 returns the indicator column to the grid's default width.
                    gridView.IndicatorWidth = -1;
                    gridView.CustomDrawRowIndicator -= new RowIndicatorCustomDrawEventHandler(gridView_CustomDrawRowIndicator);
                }

                gridView.OptionsView.ShowIndicator = value;
            }
        }

        /// <summary>
        /// Only stored here. It is applied the next time InitializeColumns runs, for example when
        /// Columns or a selection property is set.
        /// </summary>
        public string SortByColumn
        {
            get { return _sortByColumn; }
            set { _sortByColumn = value; }
        }
        private string _sortByColumn = string.Empty;

        /// <summary>
        /// Only stored here. It is applied by RecordPickerHelper in the next InitializeColumns
        /// call.
        /// </summary>
        public string GroupByColumn
        {
            get { return _groupByColumn; }
            set { _groupByColumn = value; }
        }
        private string _groupByColumn = string.Empty;

        /// <summary>
        /// Assigning applies the list to the grid at once. A null or empty list leaves the current
        /// grid columns unchanged.
        /// </summary>
        public List<RecordPickerColumnInfo> Columns
        {
            get
            {
                return _columnInfo;
            }
            set
            {
                _columnInfo = value;
                InitializeColumns();
            }
        }

        public GridColumnCollection GridColumns
        {
            get { return gridView.Columns; }
        }

        /// <summary>
        /// The getter reports the header font of the grid, not the control's base font. The setter
        /// pushes one font to the base control, the grid areas and the navigator.
        /// </summary>
        public override Font Font
        {
            get
            {
                return gridView.Appearance.HeaderPanel.Font;
            }
            set
            {
                var font = value;
                if (font == null)
                {
                    // A null font falls back to Tahoma 8.25.
                    font = new Font("Tahoma", 8.25F);
                }
                base.Font = font;


                // objects whose Font needs to be set

                gridView.Appearance.FilterPanel.Font = font;                
                gridView.Appearance.GroupRow.Font = font;
                gridView.Appearance.GroupPanel.Font = font;
                gridView.Appearance.HeaderPanel.Font = font;
                gridView.Appearance.Row.Font = font;

                if (gridControl.EmbeddedNavigator != null)
                {
                    gridControl.EmbeddedNavigator.Appearance.Font = font;
                }
            }
        }

        public List<string> FieldsInUse
        {
            get
            {
                return gridView.FieldsInUse;
            }
            set
            {
                gridView.FieldsInUse = value;
            }
        }

        /// <summary>
        /// Set the Left and Right Margins of the Select Records text box.
        /// </summary>
        
        public int SetSelectRecordsLeftAndRightMargins
        {
            // Only the left margin is reported. The setter always writes the same value to the
            // left and right sides.
            get
            {
                return tableLayoutPanelSelectedRows.Margin.Left;
            }
            set
            {
                // Negative values are ignored and the current margins are kept.
                if (value < 0)
                {
                    return;
                }

                var currentMargins = tableLayoutPanelSelectedRows.Margin;

                tableLayoutPanelSelectedRows.Margin = new Padding(
                    value,
                    currentMargins.Top,
                    value,
                    currentMargins.Bottom);
            }
        }

        /// <summary>
        /// The field defaults to true, but FocusController is only called when this setter runs,
        /// and the constructor does not call it.
        /// </summary>
        public bool EnterMoveNextControl
        {
            get { return _enterMoveNextControl; }
            set
            {
                _enterMoveNextControl = value;
                FocusController.EnableTreatEnterKeyAsTab(textBoxRowsSelected, value);
            }
        }
        private bool _enterMoveNextControl = true;

        public void ShowAllColumns()
        {
            gridView.ShowAllColumns();
        }

        public bool ShowOnlyUsedColumns { get; set; }

        /// <summary>
        /// Only narrows the columns. Setting ShowOnlyUsedColumns to false does not bring hidden
        /// columns back; ShowAllColumns does that.
        /// </summary>
        public void UpdateColumnVisibility()
        {
            if (ShowOnlyUsedColumns)
            {
                gridView.ShowOnlyUsedColumns();
            }
        }

        /// <summary>
        /// The layout goes under regPath\ViewSettingId. Without a ViewSettingId nothing is saved.
        /// </summary>
        public void SaveLayoutToRegistry(string regPath)
        {
            if (!String.IsNullOrEmpty(ViewSettingId))
            {
                gridView.SaveLayoutToRegistry(regPath + '\\' + ViewSettingId);
            }
        }

        public void RestoreLayoutFromRegistry(string regPath)
        {
            if (String.IsNullOrEmpty(ViewSettingId))
            {
                return;
            }

            // The guard keeps focus events raised while the layout loads from changing the
            // selection text or firing RecordSelectionChanged.
            _updatingSelection = true;

            // Loading a layout overwrites the view options, so the current values are captured
            // here and written back afterwards. Without this, a saved layout could re-enable
            // moving, grouping or sorting.
            var allowColumnMoving = AllowColumnMoving;
            var allowColumnResizing = AllowColumnResizing;
            var allowGrouping = AllowGrouping;
            var allowSorting = AllowSorting;
            var showAutoFilterRow = ShowAutoFilterRow;
            var highlightEvenRows = HighlightEvenRows;
            var highlightOddRows = HighlightOddRows;
            var recordSelection = textBoxRowsSelected.Text;
            var focusedRowHandle = gridView.FocusedRowHandle;

            gridView.RestoreLayoutFromRegistry(regPath + '\\' + ViewSettingId);

            AllowColumnMoving = allowColumnMoving;
            AllowColumnResizing = allowColumnResizing;
            AllowGrouping = allowGrouping;
            AllowSorting = allowSorting;
            HighlightEvenRows = highlightEvenRows;
            HighlightOddRows = highlightOddRows;

            InitializeFindPanelSettings();
            InitializeFilterPanelSettings();

            // When users may toggle the panels, the auto-filter row and find panel state from the
            // saved layout is kept. Otherwise the configured values are reapplied.
            if (!_allowFilterPanelVisibilityChange)
            {
                // Restore AutoFilterRow to current setting.
                ShowAutoFilterRow = showAutoFilterRow;

                if (_showFindPanel)
                {
                    gridView.ShowFindPanel();
                }
                else
                {
                    gridView.HideFindPanel();
                }
            }

            // In Single mode the focused row is the selection, so the text and focus are put back
            // as they were. The multi-select modes keep whatever the layout load left.
            if (SelectionMode == SelectionModeEnum.Single)
            {
                textBoxRowsSelected.Text = recordSelection;
                gridView.FocusedRowHandle = focusedRowHandle;
            }

            _updatingSelection = false;
        }

        #endregion DataEntryGridView properties and methods

        #region Implementation

        /// <summary>
        /// Builds ascending [dataRowIndex, copies] pairs for SelectedRecordsParser. For example,
        /// with rows 5 and 2 selected, _quantities {2:3} and PrintCopies 1, it returns
        /// [[2,3],[5,1]].
        /// </summary>
        private int[][] GetSelectedRowIndexes()
        {
            int[] gridRow = gridView.GetSelectedRows();
            if (gridRow.Length <= 0)
            {
                return new int[0][];
            }

            var list = new int[gridRow.Length][];
            if (gridRow.Length > 0)
            {
                for (int i = 0; i < gridRow.Length; i++)
                {
                    // The auto-filter row can be reported as selected, but it has no data row, so
                    // its slot is left null.
                    if (gridRow[i] != DevExpress.XtraGrid.GridControl.AutoFilterRowHandle)
                    {
                        int dataRow = gridView.GetDataSourceRowIndex(gridRow[i]);
                        int copies;
                        if (!_quantities.TryGetValue(dataRow, out copies))
                        {
                            // A row without an entered quantity gets the default copy count.
                            copies = PrintCopies;
                        }

                        list[i] = new int[2] { dataRow, copies };
                    }
                }
            }

            // Removes the slots left empty for the auto-filter row.
            list = list.Where(r => r != null).ToArray();

            // Grid order follows sorting and grouping. Sorting by data index lets the parser build
            // ranges in record order.
            Array.Sort(list, new RowIndexComparer());

            return list;
        }

        // We don't want to overload the grid with too much data,
        // so calculate how many rows to fetch based on number of
        // columns and total values a grid can handle.  In Designer,
        // do a more draconian fetch.
        private int CalculateRowsToFetch()
        {
            // Outside design mode every row is fetched. In design mode the cap starts at 100 rows
            // and shrinks toward 10 as the column count grows.
            const int DefaultMaxRows = 10;
            int defaultMaxRowsToFetch = InDesignMode ? 100 : Int32.MaxValue;

            if ((_recordSet == null) || !InDesignMode)
            {
                return defaultMaxRowsToFetch;
            }

            // definitely not optimized, but should provide a good measure
            for (int rowsToFetch = defaultMaxRowsToFetch;
                rowsToFetch > DefaultMaxRows;
                rowsToFetch--)
            {
                // Returns the largest row count whose cell total stays under 5000. With 60
                // columns, 100*60=6000 is too many and 83*60=4980 fits, so 83 is returned. With 49
                // columns the full 100 fits.
                if ((rowsToFetch * _recordSet.NumColumns) < ArbitraryMaxItemCount)
                {
                    return rowsToFetch;
                }
            }

            // Reached when even 11 rows exceed the limit, which happens from about 455 columns up.
            return DefaultMaxRows;
        }

        /// <summary>
        /// Sizes the row-number column for the largest data-source index among the visible rows. It
        /// runs on grid load, top-row changes and resizes.
        /// </summary>
        private void CalculateIndicatorRowWidth()
        {
            if (!ShowRowNumbers)
            {
                return;
            }

            int maxRowFromView = 0;
            var view = gridView.GetViewInfo() as GridViewInfo;
            for (int i = 0; i < view.RowsInfo.Count; i++)
            {
                // Group rows map to negative indexes. Because the maximum starts at 0, they never
                // widen the column.
                int nextRow = gridView.GetDataSourceRowIndex(view.RowsInfo[i].RowHandle);
                if (nextRow > maxRowFromView)
                {
                    maxRowFromView = nextRow;
                }
            }

            // Each extra digit adds 10 pixels. For example, a largest visible index of 1234 gives
            // 60, and any index of 10000 or more keeps 70.
            int indicatorRowWidth = 70;

            if (maxRowFromView < 10)
            {
                indicatorRowWidth = 30;
            }
            else if (maxRowFromView < 100)
            {
                indicatorRowWidth = 40;
            }
            else if (maxRowFromView < 1000)
            {
                indicatorRowWidth = 50;
            }
            else if (maxRowFromView < 10000)
            {
                indicatorRowWidth = 60;
            }

            if (gridView.IndicatorWidth != indicatorRowWidth)
            {
                gridView.IndicatorWidth = indicatorRowWidth;
            }
        }

        /// <summary>
        /// Applies the typed text to the grid. It returns false and shows an error, leaving the
        /// grid untouched, when the text cannot be parsed or names several ranges in Single mode.
        /// </summary>
        private bool UpdateGridSelection()
        {
            if (DataSource == null)
            {
                return true;
            }

            // Parses the text into ranges of 0-based data-source indexes. Copy counts are parsed
            // only in Quantity mode.
            var selections = SelectedRecordsParser.GetSelectedRecordsArray(textBoxRowsSelected.Text,
                DataSource.Tables[0].Rows.Count, (_selectionColumn == SelectionColumnEnum.Quantity), PrintCopies);

            bool errorFound = false;

            if (selections == null)
            {
                errorFound = true;
            }

            // multiselect also requires Extended SelectionModeEnum
            if (!errorFound && !IsMultiSelect && (selections.Count > 1))
            {
                errorFound = true;
            }

            if (errorFound)
            {
                dxErrorProvider.SetError(textBoxRowsSelected, Resources.InvalidRecordSelection);
                return false;
            }
            else
            {
                dxErrorProvider.SetError(textBoxRowsSelected, string.Empty);
            }

            _updatingSelection = true;

            if (selections.Count == 0)
            {
                // An empty selection also clears _quantities and blanks the text.
                ClearSelection();
            }
            else if (!IsMultiSelect)
            {
                // In Single mode the record is chosen by moving focus, not by selecting, and only
                // the start of the first range is used.
                gridView.FocusedRowHandle = gridView.GetRowHandle(selections[0].StartIndex);
            }
            else
            {
                gridView.ClearSelection();

                foreach (var record in selections)
                {
                    // A range covering all rows, such as 0 to 9 when there are 10 rows, uses
                    // SelectAll instead of a range of row handles.
                    if (record.StartIndex == 0 && record.EndIndex == DataSource.Tables[0].Rows.Count - 1)
                    {
                        gridView.SelectAll();
                    }
                    else
                    {
                        // Indexes are data-source positions, so they are mapped to the current row
                        // handles before selecting. This keeps the result right under sorting and
                        // filtering.
                        int start = gridView.GetRowHandle(record.StartIndex);
                        int end = gridView.GetRowHandle(record.EndIndex);
                        gridView.SelectRange(start, end);
                    }

                    // Every index in the range gets the range's copy count, and its quantity cell
                    // is redrawn.
                    if (_selectionColumn == SelectionColumnEnum.Quantity)
                    {
                        var copies = record.Copies;
                        for (var i = record.StartIndex; i <= record.EndIndex; i++)
                        {
                            _quantities[i] = copies;
                            var j = gridView.GetRowHandle(i);
                            gridView.RefreshRowCell(j, _columnQuantity);
                        }
                    }
                }
            }

            // Drops counts for rows that the new selection no longer includes.
            ValidateQuantityDictionary();
            _updatingSelection = false;

            return true;
        }

        /// <summary>
        /// Adds the unbound "Quantity" column, pinned at the left, which users cannot move or hide.
        /// Its values come from gridView_CustomUnboundColumnData.
        /// </summary>
        private void AddQuantityColumn()
        {
            // Force initialization of underlying grid control
            // so that added column shows up
            gridControl.ForceInitialize();

            _columnQuantity = gridView.Columns.AddField("Quantity");
            _columnQuantity.Caption = Resources.Quantity;
            _columnQuantity.VisibleIndex = 0;
            _columnQuantity.UnboundType = UnboundColumnType.Integer;
            _columnQuantity.DisplayFormat.FormatType = FormatType.Numeric;

            // The spin editor takes whole numbers from 1 upward. Its ValueChanged event writes the
            // count back through spinEdit_ValueChanged.
            var spin = new RepositoryItemSpinEdit();
            spin.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            spin.MinValue = 1;
            spin.MaxValue = decimal.MaxValue;
            spin.ValueChanged += new EventHandler(spinEdit_ValueChanged);
            spin.EditMask = "d";

            _columnQuantity.ColumnEdit = spin;
            _columnQuantity.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            _columnQuantity.Visible = true;
            _columnQuantity.Fixed = FixedStyle.Left;
            _columnQuantity.OptionsColumn.AllowMove = false;
            _columnQuantity.OptionsColumn.AllowShowHide = false;
        }

        /// <summary>
        /// Rewrites the text from the grid selection. The write happens under the guard so that
        /// TextChanged does not schedule a text-to-grid pass of the same value.
        /// </summary>
        private void UpdateRecordSelection()
        {
            if (DataSource == null)
            {
                return;
            }

            int[][] rowIndexes = (GetSelectedRowIndexes());
            var selection = SelectedRecordsParser.GetSelectedRecordsString(rowIndexes,
                DataSource.Tables[0].Rows.Count, PrintCopies);

            _updatingSelection = true;
            textBoxRowsSelected.Text = selection;
            _updatingSelection = false;
        }

        private void ClearQuantityCount(int index)
        {
            _quantities.Remove(index);
        }

        /// <summary>
        /// Only adds the default count when the row has none, so a count the user entered is kept
        /// when the row is selected again.
        /// </summary>
        private void UpdateQuantityCount(int index)
        {
            if (!_quantities.ContainsKey(index))
            {
                _quantities[index] = PrintCopies;
            }
        }

        /// <summary>
        /// This function is to make sure that only
        /// valid rows are synced in the _quantities.
        /// </summary>
        private void ValidateQuantityDictionary()
        {
            var selectedRows = gridView.GetSelectedRows().Select(r => gridView.GetDataSourceRowIndex(r)).ToArray();

            var currentRows = new List<int>();
            foreach (var quantity in _quantities)
            {
                if (!selectedRows.Contains(quantity.Key))
                {
                    currentRows.Add(quantity.Key);
                }
            }

            foreach (int row in currentRows)
            {
                _quantities.Remove(row);
                int gridRow = gridView.GetRowHandle(row);
                // The row is redrawn so that its quantity cell shows 0 once its entry is gone.
                gridView.RefreshRow(gridRow);
            }
        }

        /// <summary>
        /// This function is to make sure that only
        /// valid rows are synced in the _quantities.
        /// </summary>
        private void SyncQuantityDictionary()
        {
            var selectedRows = gridView.GetSelectedRows();
            var oldQuantity = _quantities;

            _quantities = new Dictionary<int, int>();

            for (int i = 0; i < selectedRows.Length; i++)
            {
                int dataRow = gridView.GetDataSourceRowIndex(selectedRows[i]);

                int copies;
                if (oldQuantity.TryGetValue(dataRow, out copies))
                {
                    _quantities[dataRow] = copies;
                    oldQuantity.Remove(dataRow);
                }
                else
                {
                    _quantities[dataRow] = PrintCopies;
                    gridView.RefreshRow(selectedRows[i]);
                }
            }

            // make sure previously selected rows are refreshed after getting deselected
            foreach (var quantity in oldQuantity)
            {
                int gridRow = gridView.GetRowHandle(quantity.Key);
                gridView.RefreshRow(gridRow);
            }
        }

        /// <summary>
        /// Moves focus by visible index, so group rows and the current sort and filter order are
        /// followed. Selection is not changed.
        /// </summary>
        private void MovePrev()
        {
            int index = gridView.GetVisibleIndex(gridView.FocusedRowHandle);
            int prevIndex = gridView.GetPrevVisibleRow(index);
            int nextRow = gridView.GetVisibleRowHandle(prevIndex);

            gridView.FocusedRowHandle = nextRow;
        }

        private void MoveNext()
        {
            int index = gridView.GetVisibleIndex(gridView.FocusedRowHandle);
            int nextIndex = gridView.GetNextVisibleRow(index);
            int nextRow = gridView.GetVisibleRowHandle(nextIndex);

            gridView.FocusedRowHandle = nextRow;
        }

        private void ToggleGroupRow(int rowHandle)
        {
            if (gridView.GetRowExpanded(rowHandle))
            {
                gridView.CollapseGroupRow(rowHandle);
            }
            else
            {
                gridView.ExpandGroupRow(rowHandle);
            }
        }

        /// <summary>
        /// Handles a left click on a data row in Toggle mode. A click in the quantity cell opens
        /// its editor, a shift-click selects a range from the anchor, and any other click flips the
        /// row and starts a drag.
        /// </summary>
        private void ProcessToggleAction(GridHitInfo hitInfo)
        {
            // The focus is captured before it moves, so the first shift-click can anchor at the
            // row that was focused before.
            var prevRow = gridView.FocusedRowHandle;
            // need to set FocusedRow and FocusedColumn here,
            // but doing so interferes with attempting to click
            // on a cell to select the row
            gridView.FocusedRowHandle = hitInfo.RowHandle;
            gridView.FocusedColumn = hitInfo.Column;

            // bring up Quantity editor on first click of row to be edited
            if ((hitInfo.Column != null) && (hitInfo.Column.FieldName == "Quantity"))
            {
                gridView.SelectRow(hitInfo.RowHandle);
                gridView.ShowEditor();
            }
            
            // shift selects rows between focused row and selected row
            else if (Control.ModifierKeys == Keys.Shift)
            {
                if (_anchorRowHandle == Int32.MinValue)
                {
                    // If nothing was focused before, -1 is used as the anchor.
                    _anchorRowHandle = (prevRow != Int32.MinValue) ? prevRow : -1;
                }

                gridView.SelectRange(_anchorRowHandle, hitInfo.RowHandle);
            }

            else
            {
                if (gridView.IsRowSelected(hitInfo.RowHandle))
                {
                    gridView.UnselectRow(hitInfo.RowHandle);
                }
                else
                {
                    gridView.SelectRow(hitInfo.RowHandle);
                }

                // A plain click resets the anchor, so the next shift-click anchors at the row that
                // is focused then.
                _anchorRowHandle = Int32.MinValue;

                // The drag continues in the direction of this click: a row that became selected
                // makes the drag select, and one that became unselected makes it unselect.
                _selectRow = gridView.IsRowSelected(_mouseDownClickedRowHandle);
                _dragSelect = true;
            }

            // The text is rewritten at once, without waiting for the debounce.
            UpdateRecordSelection();
        }

        /// <summary>
        /// The column under the last left mouse-down, used as the target of the sort menu handlers.
        /// </summary>
        private GridColumn _columnHit = null;

        /// <summary>
        /// Takes over the left mouse-down in the cases that need custom handling. Each handled case
        /// sets Handled so the grid's own click selection does not run as well.
        /// </summary>
        private void MouseDownLeft(object sender, MouseEventArgs e)
        {
            var info = gridView.CalcHitInfo(e.Location);
            _mouseDownClickedRowHandle = info.RowHandle;
            _columnHit = info.Column;

            _dragSelect = false;
            _selectRow = true;
            // Clicks on group rows never select. The expand button toggles the group, and clicks
            // on the row body are swallowed.
            if (info.InGroupRow)
            {
                switch (info.HitTest)
                {
                    case GridHitTest.RowGroupButton:
                        {
                            ToggleGroupRow(info.RowHandle);

                            // prevent rest from executing so that
                            // focus isn't switched towards checkbox
                            // when text gets clicked
                            ((DXMouseEventArgs)e).Handled = true;
                        }
                        break;

                    case GridHitTest.Row:
                    case GridHitTest.RowEdge:
                        ((DXMouseEventArgs)e).Handled = true;
                        break;

                    default:
                        break;
                }

                return;
            }

            // Toggle mode replaces the grid's click selection entirely. Single and Extended mode
            // clicks fall through to the grid's default behaviour.
            if (info.InDataRow && _selectionMode == SelectionModeEnum.Toggle)
            {
                ProcessToggleAction(info);
                ((DXMouseEventArgs)e).Handled = true;
                return;
            }

            // A click in the auto-filter row opens its editor at once.
            if (info.InRow && info.RowHandle == DevExpress.XtraGrid.GridControl.AutoFilterRowHandle)
            {
                gridView.FocusedRowHandle = info.RowHandle;
                gridView.FocusedColumn = info.Column;
                gridView.ShowEditor();
                ((DXMouseEventArgs)e).Handled = true;
                return;
            }
        }

        /// <summary>
        /// Opens the column menu with the column that fits the spot right-clicked.
        /// </summary>
        private void MouseDownRight(object sender, MouseEventArgs e)
        {
            var info = gridView.CalcHitInfo(e.Location);

            if (info.InGroupRow)
            {
                // The row level of the group row picks which grouped column the menu is for.
                var gridLevel = gridView.GetRowLevel(info.RowHandle);
                RecordPickerHelper.ShowDataEntryGridViewColumnMenu(gridView, gridView.GroupedColumns[gridLevel], e.Location);
                ((DXMouseEventArgs)e).Handled = true;
                return;
            }

            if (info.InDataRow)
            {
                // The quantity column and clicks outside a cell or the indicator get a menu with
                // no column.
                bool useInfoColumn = (info.InRowCell || info.HitTest == GridHitTest.RowIndicator) && info.Column != _columnQuantity;
                RecordPickerHelper.ShowDataEntryGridViewColumnMenu(gridView, useInfoColumn ? info.Column : null, e.Location);
                ((DXMouseEventArgs)e).Handled = true;
                return;
            }

            // A right-click on empty space below the rows opens the menu with no column. The event
            // is not marked handled.
            if (info.HitTest == GridHitTest.EmptyRow)
            {
                RecordPickerHelper.ShowDataEntryGridViewColumnMenu(gridView, null, e.Location);
            }
        }

        #region Event Handlers

        /// <summary>
        /// The find and filter options are applied at load, so that flags set after construction
        /// take effect.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            gridView.OptionsBehavior.AllowAddRows = DefaultBoolean.False;
            gridView.OptionsBehavior.AllowDeleteRows = DefaultBoolean.False;

            InitializeFindPanelSettings();
            if (_showFindPanel)
            {
                gridView.ShowFindPanel();
            }
            else
            {
                gridView.HideFindPanel();
            }

            InitializeFilterPanelSettings();

            // The refresh menu item is only offered if a handler is attached before load. Later
            // subscribers get no menu item.
            if (RefreshDataEvent != null)
            {
                gridView.ShowRefreshMenuItem = true;
                gridView.RefreshDataEvent += new EventHandler(gridView_RefreshDataEvent);
            }
            else
            {
                gridView.ShowRefreshMenuItem = false;
            }

            gridControl.ForceInitialize();
        }

        /// <summary>
        /// Serves the unbound quantity column from _quantities. A row without an entry reads as 0.
        /// </summary>
        private void gridView_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            if (e.IsGetData)
            {
                int copies = 0;
                if (_quantities.Count > 0)
                {
                    _quantities.TryGetValue(e.ListSourceRowIndex, out copies);
                }

                e.Value = copies;
            }
            else if (e.IsSetData)
            {
                // check for null or 0 before unboxing
                if ((e.Value == null) || (((int)e.Value) == 0))
                {
                    _quantities.Remove(e.ListSourceRowIndex);
                    var gridRow = gridView.GetRowHandle(e.ListSourceRowIndex);

                    gridView.UnselectRow(gridRow);
                }
                else
                {
                    _quantities[e.ListSourceRowIndex] = (int)e.Value;
                }
            }
        }

        /// <summary>
        /// Numbers each row by its data-source index plus one. The numbers follow the record order,
        /// not the displayed sort order.
        /// </summary>
        private void gridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            if (this.ShowRowNumbers)
            {
                var index = gridView.GetDataSourceRowIndex(e.RowHandle) + 1;
                if (index >= 0)
                {
                    e.Info.DisplayText = index.ToString();
                    // Clears the indicator image so only the number is drawn.
                    if (e.Info.ImageIndex >= 0)
                    {
                        e.Info.ImageIndex = -1;
                    }
                }
            }
        }

        /// <summary>
        /// After a filter change, compares the focused record with the one last recorded. If it
        /// differs, the focus handler is run with synthesized arguments, so quantities and the
        /// Single-mode text follow the record.
        /// </summary>
        private void gridView_ColumnFilterChanged(object sender, EventArgs e)
        {
            int dataSourceIndex = gridView.GetDataSourceRowIndex(gridView.FocusedRowHandle);
            // A negative index means no data row is focused, for example when the filter hides
            // every row.
            if (dataSourceIndex < 0)
            {
                return;
            }

            if (_previousDataRowIndexFocused != dataSourceIndex)
            {
                var prevRow = gridView.GetRowHandle(_previousDataRowIndexFocused);
                var nextRow = gridView.GetRowHandle(dataSourceIndex);
                gridView_FocusedRowChanged(sender, new FocusedRowChangedEventArgs(prevRow, nextRow));
            }
        }

        /// <summary>
        /// Keeps _previousDataRowIndexFocused current. In Single mode it also publishes the focused
        /// row as the selection, at once and without the debounce.
        /// </summary>
        private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (_updatingSelection)
            {
                return;
            }

            _previousDataRowIndexFocused = gridView.GetDataSourceRowIndex(gridView.FocusedRowHandle);
            if (SelectionColumn == SelectionColumnEnum.Quantity)
            {
                // When multi-select is off, the count for the row that lost focus is dropped.
                if (!IsMultiSelect)
                {
                    var prev = gridView.GetDataSourceRowIndex(e.PrevFocusedRowHandle);
                    ClearQuantityCount(prev);
                }

                if (gridView.IsRowSelected(e.FocusedRowHandle))
                {
                    UpdateQuantityCount(gridView.GetDataSourceRowIndex(e.FocusedRowHandle));
                }
            }

            if (!IsMultiSelect)
            {
                UpdateRecordSelection();
                FireSelectionChangedEvent();
            }
        }

        /// <summary>
        /// Keeps _quantities in step with each selection change. It then restarts the debounce, so
        /// the text and RecordSelectionChanged follow once the grid has been quiet for
        /// UpdateInterval.
        /// </summary>
        private void gridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_updatingSelection)
            {
                return;
            }

            if (SelectionColumn == SelectionColumnEnum.Quantity)
            {
                // Add and Remove report a single row, so only that row's count is added or
                // dropped.
                if (e.Action == System.ComponentModel.CollectionChangeAction.Add)
                {
                    var row = gridView.GetDataSourceRowIndex(e.ControllerRow);
                    UpdateQuantityCount(row);
                    gridView.RefreshRow(e.ControllerRow);
                }

                else if (e.Action == System.ComponentModel.CollectionChangeAction.Remove)
                {
                    var row = gridView.GetDataSourceRowIndex(e.ControllerRow);
                    ClearQuantityCount(row);
                    gridView.RefreshRow(e.ControllerRow);
                }

                else
                {
                    // Other actions, such as Refresh from SelectAll, SelectRange or
                    // ClearSelection, change many rows at once, so the dictionary is rebuilt from
                    // the full selection.
                    SyncQuantityDictionary();
                }
            }

            // A bulk change also rewrites the text at once, ahead of the debounced update.
            if (e.Action == System.ComponentModel.CollectionChangeAction.Refresh)
            {
                UpdateRecordSelection();
            }

            _lastGridSelectionTime = (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);
            if (!selectionTimer.Enabled)
            {
                selectionTimer.Start();
            }
        }

        private void gridControl_Load(object sender, EventArgs e)
        {
            this.CalculateIndicatorRowWidth();
        }

        private void gridView_TopRowChanged(object sender, EventArgs e)
        {
            this.CalculateIndicatorRowWidth();
        }

        private void gridControl_Resize(object sender, EventArgs e)
        {
            this.CalculateIndicatorRowWidth();
        }

        /// <summary>
        /// When the quantity editor opens on a row that has no count, the row gets the default copy
        /// count and the editor starts from that value, not from 0.
        /// </summary>
        private void gridView_ShownEditor(object sender, EventArgs e)
        {
            if (gridView.ActiveEditor is SpinEdit)
            {
                var spin = gridView.ActiveEditor as SpinEdit;
                var index = gridView.GetDataSourceRowIndex(gridView.FocusedRowHandle);
                UpdateQuantityCount(index);

                if ((decimal)spin.EditValue == 0)
                {
                    spin.EditValue = _quantities[index];
                }
            }
        }

        /// <summary>
        /// Stores the new count for the focused row and publishes the selection and event at once.
        /// </summary>
        private void spinEdit_ValueChanged(object sender, EventArgs e)
        {
            if (sender is SpinEdit)
            {
                var gridRow = gridView.FocusedRowHandle;
                var dataSourceRow = gridView.GetDataSourceRowIndex(gridRow);
                _quantities[dataSourceRow] = (int)(sender as SpinEdit).Value;

                // temporarily prevent "SelectionChanged" from firing
                _updatingSelection = true;
                if (_quantities[dataSourceRow] == 0)
                {
                    gridView.UnselectRow(gridRow);
                }
                _updatingSelection = false;

                UpdateRecordSelection();
                FireSelectionChangedEvent();
            }
        }

        /// <summary>
        /// Right clicks open column menus. Every other button goes through the left-click logic.
        /// </summary>
        private void gridView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.MouseDownRight(sender, e);
            }
            else
            {
                this.MouseDownLeft(sender, e);
            }
        }

        /// <summary>
        /// True only from a plain Toggle-mode click until mouse-up or mouse-leave. While true,
        /// MouseMove extends the selection.
        /// </summary>
        private bool _dragSelect;

        /// <summary>
        /// Direction used by scrollTimer_Tick: true scrolls toward the top.
        /// </summary>
        private bool _scrollUp;

        /// <summary>
        /// During a drag, applies the drag direction to the row under the cursor. Holding the
        /// cursor on the first or last visible row starts the auto-scroll timer.
        /// </summary>
        private void gridView_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_dragSelect)
            {
                return;
            }

            var info = gridView.CalcHitInfo(e.Location);
            if (_selectRow)
            {
                gridView.SelectRow(info.RowHandle);
            }
            else
            {
                gridView.UnselectRow(info.RowHandle);
            }

            var view = gridView.GetViewInfo() as GridViewInfo;
            if (view.RowsInfo == null)
            {
                return;
            }

            // With fewer than three visible rows the top and bottom checks would cover nearly
            // every row, so auto-scrolling is skipped.
            if (view.RowsInfo.Count < 3)
            {
                return;
            }

            bool padded = false;
            // pad is how far the loaded rows extend past the visible height. For example,
            // MaxRowsHeight 200 over 10 rows gives rowHeight 20. ResultRowsHeight 214 gives pad 14
            // and remainder 6, which is under 10, so padded is true.
            int pad = view.RowsLoadInfo.ResultRowsHeight - view.RowsLoadInfo.MaxRowsHeight;
            if (pad > 0)
            {
                int rowHeight = view.RowsLoadInfo.MaxRowsHeight / view.RowsLoadInfo.ResultRowCount;
                int remainder = rowHeight - pad;
                padded = remainder < (rowHeight / 2);
            }

            if (info.RowHandle == view.RowsInfo[0].RowHandle)
            {
                _scrollUp = true;
                scrollTimer.Start();
            }
            else if (info.RowHandle == view.RowsInfo[view.RowsInfo.Count - 1].RowHandle)
            {
                _scrollUp = false;
                scrollTimer.Start();
            }
            else if (padded && info.RowHandle == view.RowsInfo[view.RowsInfo.Count - 2].RowHandle)
            {
                _scrollUp = false;
                scrollTimer.Start();
            }
            else
            {
                scrollTimer.Stop();
            }
        }

        /// <summary>
        /// Ends any drag and auto-scroll. In Toggle mode the event is swallowed so the grid's
        /// default mouse-up cannot change the selection already set on mouse-down.
        /// </summary>
        private void gridView_MouseUp(object sender, MouseEventArgs e)
        {
            scrollTimer.Stop();
            _dragSelect = false;

            var info = gridView.CalcHitInfo(e.Location);
            if (info.InGroupRow)
            {
                ((DXMouseEventArgs)e).Handled = true;
                return;
            }

            if (info.InDataRow)
            {
                bool quantityColumn = info.Column?.FieldName == "Quantity";

                // Clicking the quantity cell of a selected row opens its editor in every mode.
                if (quantityColumn && _showQuantityColumn && gridView.IsRowSelected(info.RowHandle))
                {
                    gridView.FocusedRowHandle = info.RowHandle;
                    gridView.FocusedColumn = info.Column;
                    gridView.ShowEditor();
                    ((DXMouseEventArgs)e).Handled = true;
                    return;
                }

                if (_selectionMode == SelectionModeEnum.Toggle)
                {
                    if (_showQuantityColumn)
                    {
                        gridView.FocusedRowHandle = info.RowHandle;
                        gridView.FocusedColumn = info.Column;

                        // The editor is closed on unselected rows, so counts can only be edited
                        // for rows that are selected.
                        if (!gridView.IsRowSelected(info.RowHandle))
                        {
                            gridView.HideEditor();
                        }
                    }

                    ((DXMouseEventArgs)e).Handled = true;
                }
            }
        }

        /// <summary>
        /// Leaving the grid ends any drag, so moving back in later does not keep selecting.
        /// </summary>
        private void gridView_MouseLeave(object sender, EventArgs e)
        {
            scrollTimer.Stop();
            _dragSelect = false;
        }

        /// <summary>
        /// A double-click on a group row body expands or collapses it. The expand button is already
        /// handled on mouse-down.
        /// </summary>
        private void gridView_DoubleClick(object sender, EventArgs e)
        {
            var eArgs = e as DXMouseEventArgs;
            if (eArgs == null)
            {
                return;
            }

            var info = gridView.CalcHitInfo(eArgs.Location);
            if (info.InGroupRow)
            {
                ToggleGroupRow(info.RowHandle);
                eArgs.Handled = true;
                return;
            }
        }

        /// <summary>
        /// In Toggle mode the arrow keys move focus without changing the selection. Shift adds the
        /// newly focused row, and Space flips the focused row.
        /// </summary>
        private void gridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (_selectionMode == SelectionModeEnum.Toggle)
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        {
                            MovePrev();

                            if (e.Shift)
                            {
                                gridView.SelectRow(gridView.FocusedRowHandle);
                            }

                            e.Handled = true;
                        }
                        break;

                    case Keys.Down:
                        {
                            MoveNext();

                            if (e.Shift)
                            {
                                gridView.SelectRow(gridView.FocusedRowHandle);
                            }
                            e.Handled = true;
                        }
                        break;

                    case Keys.Space:
                        {
                            if (gridView.IsRowSelected(gridView.FocusedRowHandle))
                            {
                                gridView.UnselectRow(gridView.FocusedRowHandle);
                            }
                            else
                            {
                                gridView.SelectRow(gridView.FocusedRowHandle);
                            }
                            e.Handled = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Millisecond timestamps of the last pending grid and text changes. A value of 0 means
        /// nothing is pending for that direction.
        /// </summary>
        private long _lastGridSelectionTime = 0;
        private long _lastTextChange = 0;

        /// <summary>
        /// Also wired to the box's Leave event. Any user edit restarts the quiet period before the
        /// text is applied to the grid.
        /// </summary>
        private void textBoxRowsSelected_TextChanged(object sender, EventArgs e)
        {
            if (_updatingSelection)
            {
                return;
            }

            _lastTextChange = (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);
            if (!selectionTimer.Enabled)
            {
                selectionTimer.Start();
            }
        }

        /// <summary>
        /// Cancelling keeps focus in the box while the selection text is invalid.
        /// </summary>
        private void textBoxRowsSelected_Validating(object sender, CancelEventArgs e)
        {
            if (!UpdateGridSelection())
            {
                e.Cancel = true;
            }
        }

        private void textBoxRowsSelected_Validated(object sender, EventArgs e)
        {
            // Clear error message.
            dxErrorProvider.SetError(textBoxRowsSelected, string.Empty);
        }

        /// <summary>
        /// Applies any pending text at once instead of waiting for the timer, and raises the event
        /// only if the text was valid.
        /// </summary>
        private void textBoxRowsSelected_Leave(object sender, EventArgs e)
        {
            selectionTimer.Stop();
            _lastTextChange = 0;

            if (UpdateGridSelection())
            {
                FireSelectionChangedEvent();
            }
        }

        /// <summary>
        /// True in Extended and Toggle mode.
        /// </summary>
        private bool IsMultiSelect
        {
            get { return (_selectionMode != SelectionModeEnum.Single); }
        }

        /// <summary>
        /// Limits typing to characters the selection syntax uses. Digits and backspace are always
        /// allowed, while ".", "," and "-" need multi-select and parentheses need Quantity mode.
        /// </summary>
        private void textBoxRowsSelected_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Char.IsDigit(e.KeyChar))
            {
                return; // allow digits
            }

            var allowMultiSelection = IsMultiSelect;
            var selectQuantity = (_selectionColumn == SelectionColumnEnum.Quantity);
            
            if (allowMultiSelection && e.KeyChar == '.')
            {
                return; // allow "."
            }

            if (allowMultiSelection && e.KeyChar == ',')
            {
                return; // allow ","
            }

            if (allowMultiSelection && e.KeyChar == '-')
            {
                return; // allow "-"
            }

            if (selectQuantity)
            {
                if (e.KeyChar == '(' || e.KeyChar == ')')
                {
                    return; // allow parens
                }
            }

            if (e.KeyChar == (char)AsciiChars.BS) // backspace
            {
                return; // allow BS
            }

            e.Handled = true; // block all others
        }

        /// <summary>
        /// Runs every 50 ms while a change is pending. Each direction is applied once its stamp is
        /// more than UpdateInterval old, and the stamp is reset to 0 so it is applied only once.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            long tick = (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);

            if ((_lastGridSelectionTime > 0) && (tick - _lastGridSelectionTime) > _updateInterval)
            {
                selectionTimer.Stop();
                _lastGridSelectionTime = 0;
                UpdateRecordSelection();
                FireSelectionChangedEvent();
            }

            if ((_lastTextChange > 0) && (tick - _lastTextChange) > _updateInterval)
            {
                selectionTimer.Stop();
                _lastTextChange = 0;
                // RecordSelectionChanged is raised only when the text was valid and the grid was
                // updated.
                if (UpdateGridSelection())
                {
                    FireSelectionChangedEvent();
                }
            }
        }

        /// <summary>
        /// Every 20 ms, moves the top row one step in the drag direction. It then applies the drag
        /// state to whatever row is now under the mouse, so holding still at an edge keeps
        /// extending the selection.
        /// </summary>
        private void scrollTimer_Tick(object sender, EventArgs e)
        {
            if (_scrollUp)
            {
                if (gridView.TopRowIndex > 0)
                {
                    gridView.TopRowIndex--;
                }
            }
            else if (gridView.TopRowIndex < gridView.DataRowCount)
            {
                gridView.TopRowIndex++;
            }

            var mousePt = Cursor.Position;
            var pt = PointToClient(mousePt);
            var gridHitInfo = gridView.CalcHitInfo(pt);

            if (_selectRow)
            {
                gridView.SelectRow(gridHitInfo.RowHandle);
            }
            else
            {
                gridView.UnselectRow(gridHitInfo.RowHandle);
            }
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            gridView.SelectAll();
        }

        private void unselectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            gridView.ClearSelection();
        }

        /// <summary>
        /// Replaces all sorting with an ascending sort on the column under the last left
        /// mouse-down. It does nothing if no column was hit.
        /// </summary>
        private void toolStripTextBoxSortAscending_Click(object sender, EventArgs e)
        {
            if (_columnHit == null)
            {
                return;
            }

            gridView.SortInfo.ClearSorting();
            _columnHit.SortOrder = ColumnSortOrder.Ascending;
            _columnHit.SortIndex = 0;
        }

        /// <summary>
        /// Like the ascending handler, but sorts descending. Any earlier sort columns are cleared
        /// first.
        /// </summary>
        private void toolStripMenuItemSortDescending_Click(object sender, EventArgs e)
        {
            if (_columnHit == null)
            {
                return;
            }

            gridView.SortInfo.ClearSorting();
            _columnHit.SortOrder = ColumnSortOrder.Descending;
            _columnHit.SortIndex = 0;
        }

        /// <summary>
        /// Passes the grid's refresh request on to this control's subscribers, with this control as
        /// the sender.
        /// </summary>
        private void gridView_RefreshDataEvent(object sender, EventArgs e)
        {
            if (RefreshDataEvent != null)
            {
                RefreshDataEvent(this, e);
            }
        }

        #endregion Event Handlers

        #region Helper functions

        /// <summary>
        /// Orders [dataRowIndex, copies] pairs by data row index alone, for the Array.Sort call in
        /// GetSelectedRowIndexes.
        /// </summary>
        public class RowIndexComparer : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                int[] rowIndex1 = (int[])x;
                int[] rowIndex2 = (int[])y;

                return rowIndex1[0].CompareTo(rowIndex2[0]);
            }
        }

        /// <summary>
        /// None is plain row selection, Checkbox adds the grid's checkbox selector, and Quantity
        /// adds the editable copy-count column.
        /// </summary>
        public enum SelectionColumnEnum
        {
            None = 0,
            Checkbox = 1,
            Quantity = 2,
        }

        /// <summary>
        /// Single allows one focused record. Extended uses the grid's own multi-select, and Toggle
        /// makes each click and the Space key flip a row.
        /// </summary>
        public enum SelectionModeEnum
        {
            Single = 0,
            Extended = 1,
            Toggle = 2,
        }

        /// <summary>
        /// Applies the column info, adds or removes the quantity column, then reapplies the stored
        /// sort and group columns. With no column info the grid is left as it is.
        /// </summary>
        private void InitializeColumns()
        {
            if ((_columnInfo == null) || (_columnInfo.Count == 0))
            {
                return;
            }

            RecordPickerHelper.ApplyColumnPropertiesToGridView(_columnInfo, gridView);

            if (!_showQuantityColumn)
            {
                RemoveQuantityColumn();
            }
            else
            {
                AddQuantityColumn();
            }

            RecordPickerHelper.ApplySortByColumnToGridView(_sortByColumn, gridView);
            RecordPickerHelper.ApplyGroupByColumnToGridView(_groupByColumn, gridView);
        }

        private void RemoveQuantityColumn()
        {
            // The column is found by field name, so it is removed even when _columnQuantity refers
            // to an older instance.
            var columnQuantity = gridView.Columns.ColumnByFieldName("Quantity");

            if (columnQuantity != null)
            {
                gridView.Columns.Remove(columnQuantity);
            }
        }

        /// <summary>
        /// Only acts when auto-generation is on and a record set is loaded. New fields are merged
        /// into _columnInfo and the grid is refreshed at once.
        /// </summary>
        private void AddColumnsForNewFields()
        {
            if (AutoGenerateColumns && RecordSet != null)
            {
                RecordPickerHelper.AddColumnsForNewFields(_columnInfo, RecordSet);
                InitializeColumns();
            }
        }

        private List<RecordPickerColumnInfo> _columnInfo = null;

        /// <summary>
        /// When users may toggle the find panel, it is allowed but not pinned open. Otherwise it is
        /// either always shown or disabled, as _showFindPanel says.
        /// </summary>
        private void InitializeFindPanelSettings()
        {
            if (_allowFindPanelVisibilityChange)
            {
                gridView.OptionsFind.AllowFindPanel = true;
                gridView.OptionsFind.AlwaysVisible = false;
                return;
            }

            if (_showFindPanel)
            {
                gridView.OptionsFind.AllowFindPanel = true;
                gridView.OptionsFind.AlwaysVisible = true;
            }
            else
            {
                gridView.OptionsFind.AllowFindPanel = false;
                gridView.OptionsFind.AlwaysVisible = false;
            }
        }

        /// <summary>
        /// When users may toggle filtering, filtering and the auto-filter-row menu item are
        /// enabled. Otherwise the filter panel is either always shown or filtering is turned off.
        /// </summary>
        private void InitializeFilterPanelSettings()
        {
            if (_allowFilterPanelVisibilityChange)
            {
                gridView.OptionsCustomization.AllowFilter = true;
                gridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Default;
                gridView.OptionsMenu.ShowAutoFilterRowItem = true;
            }
            else
            {
                gridView.OptionsMenu.ShowAutoFilterRowItem = false;
                if (_showFilterPanel)
                {
                    gridView.OptionsCustomization.AllowFilter = true;
                    gridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.ShowAlways;
                }
                else
                {
                    gridView.OptionsCustomization.AllowFilter = false;
                    gridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
                }
            }
        }

        /// <summary>
        /// Clears the grid selection, every quantity and the text. Here the text write is not
        /// guarded, so outside a guarded caller, such as the SelectionMode setter, the blank text
        /// also schedules a debounced text-to-grid pass.
        /// </summary>
        private void ClearSelection()
        {
            gridView.ClearSelection();

            // Each count is set to 0 and its row redrawn before the dictionary is cleared, so no
            // quantity cell keeps showing an old count.
            for (int i = 0; i < _quantities.Count; i++)
            {
                var kvp = _quantities.ElementAt(i);
                _quantities[kvp.Key] = 0;
                int gridRow = gridView.GetRowHandle(kvp.Key);
                gridView.RefreshRow(gridRow);
            }
            _quantities.Clear();

            textBoxRowsSelected.Text = string.Empty;
        }

        /// <summary>
        /// The cell limit (rows times columns) used by CalculateRowsToFetch in design mode.
        /// </summary>
        private const int ArbitraryMaxItemCount = 5000;

        /// <summary>
        /// Lists the field names of the visible bound columns. It returns null, not an empty list,
        /// when there are none.
        /// </summary>
        private List<string> GetVisibleDataFields()
        {
            List<string> fields = null;
            foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridView.Columns)
            {
                if (column.Visible && !string.IsNullOrEmpty(column.FieldName))
                {
                    if (fields == null)
                    {
                        fields = new List<string>();
                    }
                    fields.Add(column.FieldName);
                }
            }

            return fields;
        }

        #endregion Helper functions

        #endregion Implementation
    }
}
