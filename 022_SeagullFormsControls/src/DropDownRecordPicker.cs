/*
 * Wraps two lookup editors, a plain grid dropdown and a search dropdown with a find panel, so they
 * act as one record picker over a RecordSet, and only one is visible and active at a time. The
 * RecordSet is turned into a DataSet whose first table feeds the active editor. Selections travel
 * both ways as a 1-based record number string: picking a row stores that number and raises
 * RecordSelectionChanged, and setting RecordSelection focuses the row and fills the editor text.
 * Most option properties are written to both grid views, so switching editors keeps them. Grid
 * layout and popup size can be saved to and restored from the registry under ViewSettingId.
 */
using System;
using Seagull.Data;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using DevExpress.Utils.Win;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraRichEdit;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Popup;
using Microsoft.Win32;
using Seagull.Data.Formatting;

namespace Seagull.Forms.Controls
{
	public partial class DropDownRecordPicker : UserControl, IRecordPicker, IPersistentViewControl
	{
		public DropDownRecordPicker()
		{
			InitializeComponent();

			InDesignMode = false;
			PrintCopies = 1;
			ViewSettingId = string.Empty;
			// The plain grid lookup starts as the active pair, matching the designer, where the
			// search editor starts hidden; ShowFindPanel swaps the pair later.
			_activeGridView = gridLookUpEditView;
			_activeLookUpEdit = gridLookUpEdit;
			// Both views recompute the row-number column width when scrolled or resized, since the
			// widest visible record number can change.
			searchLookUpEditView.TopRowChanged += gridLookUpEditView_TopRowChanged;
			searchLookUpEditView.GridControl.Resize += gridControl_Resize;
			gridLookUpEditView.TopRowChanged += gridLookUpEditView_TopRowChanged;
			gridLookUpEditView.GridControl.Resize += gridControl_Resize;
			gridLookUpEditView.MouseDown += gridLookUpEditView_MouseDown;
			searchLookUpEditView.MouseDown += searchLookUpEditView_MouseDown;
			
			// Setting this through the property subscribes the indicator drawing handler on both
			// views, so row numbers are on by default.
			ShowRowNumbers = true;
		}

		public string ViewSettingId { get; set; }

		public DataSet DataSource
		{
			get
			{
				return _dataSource;
			}

			set
			{
				// Unbinds the active editor before rebinding, so a null value leaves the editor
				// empty rather than showing the old rows.
				ClearDataSource(_activeLookUpEdit);

				try
				{
					_dataSource = value;
					if (value != null)
					{
						// Only the first table of the DataSet is shown; extra tables are ignored.
						_activeLookUpEdit.Properties.DataSource = value.Tables[0];
						if (string.IsNullOrEmpty(DisplayedFieldName))
						{
							// With no display field chosen yet, the first column becomes both the
							// display and value field. For example, a table whose first column is
							// "Name" shows names in the edit box.
							DisplayedFieldName = value.Tables[0].Columns[0].ColumnName;
						}
						_activeLookUpEdit.Properties.View.FocusedRowHandle = 0;
					}
				}
				catch (Exception ex)
				{
					// A failing bind is reported in a message box, and the view's columns are
					// emptied instead of the exception being passed on.
					MessageBox.Show(ex.Message, "DropDownDataEntryTable DataSource Error!");
					_activeLookUpEdit.Properties.View.Columns.Clear();
				}
			}
		}

		public bool ResizeColumnsToFit
		{
			// Getters read only the active view, while setters write both, so the two stay in step
			// whichever editor is shown.
			get { return _activeGridView.OptionsView.ColumnAutoWidth; }
			set
			{
				searchLookUpEditView.OptionsView.ColumnAutoWidth = value;
				gridLookUpEditView.OptionsView.ColumnAutoWidth = value;
			}
		}

		public bool AutoGenerateColumns
		{
			get { return _autoGenerateColumns; }
			set
			{
				_autoGenerateColumns = value;
				// New columns are added only when auto-generation is on and a RecordSet is already
				// set; otherwise this just stores the flag.
				AddColumnsForNewFields();
			}
		}

		public bool AllowColumnMoving
		{
			get { return _activeGridView.OptionsCustomization.AllowColumnMoving; }
			set
			{
				searchLookUpEditView.OptionsCustomization.AllowColumnMoving = value;
				gridLookUpEditView.OptionsCustomization.AllowColumnMoving = value;
			}
		}

		public bool AllowColumnResizing
		{
			get { return _activeGridView.OptionsCustomization.AllowColumnResizing; }
			set
			{
				searchLookUpEditView.OptionsCustomization.AllowColumnResizing = value;
				gridLookUpEditView.OptionsCustomization.AllowColumnResizing = value;
			}
		}

		public bool AllowFilterPanelVisibilityChange
		{
			get { return _activeGridView.OptionsCustomization.AllowFilter; }
			set
			{
				searchLookUpEditView.OptionsCustomization.AllowFilter = value;
				gridLookUpEditView.OptionsCustomization.AllowFilter = value;
				// The same flag also controls the auto-filter-row item in the column menu, so
				// users cannot switch the filter row on when filtering is off.
				searchLookUpEditView.OptionsMenu.ShowAutoFilterRowItem = value;
				gridLookUpEditView.OptionsMenu.ShowAutoFilterRowItem = value;
			}
		}

		public bool AllowFindPanel
		{
			get { return _activeGridView.OptionsFind.AllowFindPanel; }
			set
			{
				searchLookUpEditView.OptionsFind.AllowFindPanel = value;
				// AlwaysVisible is forced off here, so setting AllowFindPanel after ShowFindPanel
				// hides a find panel that ShowFindPanel had pinned open.
				searchLookUpEditView.OptionsFind.AlwaysVisible = false;
				gridLookUpEditView.OptionsFind.AllowFindPanel = value;
				gridLookUpEditView.OptionsFind.AlwaysVisible = false;
			}
		}

		public bool AllowGrouping
		{
			get { return _activeGridView.OptionsCustomization.AllowGroup; }
			set
			{
				searchLookUpEditView.OptionsCustomization.AllowGroup = value;
				gridLookUpEditView.OptionsCustomization.AllowGroup = value;
				if (!value)
				{
					// Turning grouping off also hides the group panel, because a panel users
					// cannot group with has no use.
					searchLookUpEditView.OptionsView.ShowGroupPanel = false;
					gridLookUpEditView.OptionsView.ShowGroupPanel = false;
				}
			}
		}

		public bool AllowSorting
		{
			get { return _activeGridView.OptionsCustomization.AllowSort; }
			set
			{
				searchLookUpEditView.OptionsCustomization.AllowSort = value;
				gridLookUpEditView.OptionsCustomization.AllowSort = value;
			}
		}

		public bool HighlightEvenRows
		{
			get { return _activeGridView.OptionsView.EnableAppearanceEvenRow; }
			set
			{
				searchLookUpEditView.OptionsView.EnableAppearanceEvenRow = value;
				gridLookUpEditView.OptionsView.EnableAppearanceEvenRow = value;
			}
		}

		public bool HighlightOddRows
		{
			get { return _activeGridView.OptionsView.EnableAppearanceOddRow; }
			set
			{
				searchLookUpEditView.OptionsView.EnableAppearanceOddRow = value;
				gridLookUpEditView.OptionsView.EnableAppearanceOddRow = value;
			}
		}

		public bool ShowAutoFilterRow
		{
			get { return _activeGridView.OptionsView.ShowAutoFilterRow; }
			set
			{
				searchLookUpEditView.OptionsView.ShowAutoFilterRow = value;
				gridLookUpEditView.OptionsView.ShowAutoFilterRow = value;
			}
		}

		public bool ShowColumnHeaders
		{
			get { return _activeGridView.OptionsView.ShowColumnHeaders; }
			set
			{
				searchLookUpEditView.OptionsView.ShowColumnHeaders = value;
				gridLookUpEditView.OptionsView.ShowColumnHeaders = value;
			}
		}

		public bool ShowDataNavigator
		{
			get { return _activeGridView.GridControl.UseEmbeddedNavigator; }
			set
			{
				searchLookUpEditView.GridControl.UseEmbeddedNavigator = value;
				gridLookUpEditView.GridControl.UseEmbeddedNavigator = value;
			}
		}

		public bool ShowFilterPanel
		{
			// Only ShowAlways counts as true; any other mode reads as false.
			get { return _activeGridView.OptionsView.ShowFilterPanelMode == ShowFilterPanelMode.ShowAlways; }
			set
			{
				searchLookUpEditView.OptionsView.ShowFilterPanelMode = value ? ShowFilterPanelMode.ShowAlways : DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
				gridLookUpEditView.OptionsView.ShowFilterPanelMode = value ? ShowFilterPanelMode.ShowAlways : DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			}
		}

		public bool ShowFindPanel
		{
			get { return _activeGridView.OptionsFind.AlwaysVisible; }
			set
			{
				if (value)
				{
					// Swaps which editor is visible and active. The hidden editor is unbound, and
					// reassigning DataSource at the end binds the stored data to the newly active
					// editor.
					gridLookUpEdit.Visible = false;
					searchLookUpEdit.Visible = true;
					ClearDataSource(gridLookUpEdit);
					_activeGridView = searchLookUpEditView;
					_activeLookUpEdit = searchLookUpEdit;
				}
				else
				{
					gridLookUpEdit.Visible = true;
					searchLookUpEdit.Visible = false;
					ClearDataSource(searchLookUpEdit);
					_activeGridView = gridLookUpEditView;
					_activeLookUpEdit = gridLookUpEdit;
				}
				// AlwaysVisible is set only on the newly active view, which is what the getter
				// then reads back.
				_activeGridView.OptionsFind.AlwaysVisible = value;
				DataSource = _dataSource;
			}
		}

		public bool ShowGroupPanel
		{
			get { return _activeGridView.OptionsView.ShowGroupPanel; }
			set
			{
				// The group panel is shown only if grouping is currently allowed, so set
				// AllowGrouping before ShowGroupPanel, or the panel stays hidden.
				searchLookUpEditView.OptionsView.ShowGroupPanel = value ? AllowGrouping : false;
				gridLookUpEditView.OptionsView.ShowGroupPanel = value ? AllowGrouping : false;
			}
		}

		public bool ShowRowNumbers
		{
			get { return _activeGridView.OptionsView.ShowIndicator; }
			set
			{
				if (value)
				{
					// 40 is a starting width; CalculateIndicatorRowWidth adjusts it later to the
					// largest visible record number.
					searchLookUpEditView.IndicatorWidth = 40;
					gridLookUpEditView.IndicatorWidth = 40;
					searchLookUpEditView.CustomDrawRowIndicator += gridLookUpEditView_CustomDrawRowIndicator;
					gridLookUpEditView.CustomDrawRowIndicator += gridLookUpEditView_CustomDrawRowIndicator;
				}
				else
				{
					// An indicator width of -1 gives the grid its default width once row numbers
					// are turned off.
					searchLookUpEditView.IndicatorWidth = -1;
					gridLookUpEditView.IndicatorWidth = -1;
					searchLookUpEditView.CustomDrawRowIndicator -= gridLookUpEditView_CustomDrawRowIndicator;
					gridLookUpEditView.CustomDrawRowIndicator -= gridLookUpEditView_CustomDrawRowIndicator;
				}
				searchLookUpEditView.OptionsView.ShowIndicator = value;
				gridLookUpEditView.OptionsView.ShowIndicator = value;
			}
		}

		public string DisplayedFieldName
		{
			get { return gridLookUpEdit.Properties.DisplayMember; }
			set
			{
				// The same field is used for display and value, so the editor's value is that
				// field's content rather than a separate key.
				gridLookUpEdit.Properties.DisplayMember = value;
				gridLookUpEdit.Properties.ValueMember = value;
				searchLookUpEdit.Properties.DisplayMember = value;
				searchLookUpEdit.Properties.ValueMember = value;
			}
		}

		public string SortByColumn
		{
			get { return _sortByColumn; }
			set { _sortByColumn = value; }
		}

		public string GroupByColumn
		{
			get { return _groupByColumn; }
			set { _groupByColumn = value; }
		}

		public int DropdownWidth
		{
			get { return _dropdownWidth; }
			set
			{
				// Negative sizes are ignored and keep the previous value; 0 means no size has been
				// set.
				if (value >= 0)
				{
					_dropdownWidth = value;
				}
			}
		}

		public int DropdownHeight
		{
			get { return _dropdownHeight; }
			set
			{
				if (value >= 0)
				{
					_dropdownHeight = value;
				}
			}
		}

		public List<RecordPickerColumnInfo> Columns
		{
			get { return _columnInfo; }
			set
			{
				// Column settings are applied right away, but only to the currently active view.
				_columnInfo = value;
				InitializeColumns();
			}
		}

		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
				// The font is copied onto the edit box and each themed part of both dropdown
				// grids, because those appearances do not take the control's font themselves.
				gridLookUpEdit.Properties.Appearance.Font = value;
				gridLookUpEdit.Properties.View.Appearance.FilterPanel.Font = value;
				gridLookUpEdit.Properties.View.Appearance.GroupRow.Font = value;
				gridLookUpEdit.Properties.View.Appearance.GroupPanel.Font = value;
				gridLookUpEdit.Properties.View.Appearance.HeaderPanel.Font = value;
				gridLookUpEdit.Properties.View.Appearance.Row.Font = value;
				searchLookUpEdit.Properties.Appearance.Font = value;
				searchLookUpEdit.Properties.View.Appearance.FilterPanel.Font = value;
				searchLookUpEdit.Properties.View.Appearance.GroupRow.Font = value;
				searchLookUpEdit.Properties.View.Appearance.GroupPanel.Font = value;
				searchLookUpEdit.Properties.View.Appearance.HeaderPanel.Font = value;
				searchLookUpEdit.Properties.View.Appearance.Row.Font = value;
			}
		}

		public bool EnterMoveNextControl
		{
			get { return gridLookUpEdit.EnterMoveNextControl; }
			set 
			{
				gridLookUpEdit.EnterMoveNextControl = value;
				searchLookUpEdit.EnterMoveNextControl = value;
			}
		}

		#region IPersistentViewControl Members
		public void SaveLayoutToRegistry(string regPath)
		{
			if (!string.IsNullOrEmpty(ViewSettingId))
			{
				// Nothing is saved without a ViewSettingId; the layout goes to a subkey named by
				// it under regPath.
				_activeGridView.SaveLayoutToRegistry(regPath + '\\' + ViewSettingId);
			}
		}
		public void RestoreLayoutFromRegistry(string regPath)
		{
			if (string.IsNullOrEmpty(ViewSettingId))
			{
				return;
			}
			// Restoring a layout can overwrite these options, so they are read first and written
			// back afterwards, which keeps settings made in code ahead of the saved layout.
			bool allowFilterPanelVisibilityChange = AllowFilterPanelVisibilityChange;
			bool allowColumnMoving = AllowColumnMoving;
			bool allowColumnResizing = AllowColumnResizing;
			bool allowGrouping = AllowGrouping;
			bool allowSorting = AllowSorting;
			bool showAutoFilterRow = ShowAutoFilterRow;
			bool highlightEvenRows = HighlightEvenRows;
			bool highlightOddRows = HighlightOddRows;
			_activeGridView.RestoreLayoutFromRegistry(regPath + '\\' + ViewSettingId);
			AllowFilterPanelVisibilityChange = allowFilterPanelVisibilityChange;
			AllowColumnMoving = allowColumnMoving;
			AllowColumnResizing = allowColumnResizing;
			AllowGrouping = allowGrouping;
			AllowSorting = allowSorting;
			HighlightEvenRows = highlightEvenRows;
			HighlightOddRows = highlightOddRows;
			// The saved auto-filter-row state is kept only when users are allowed to change it;
			// otherwise the code-set value is restored.
			if (!allowFilterPanelVisibilityChange)
			{
				ShowAutoFilterRow = showAutoFilterRow;
			}
		}
		#endregion

		#region GridView Settings
		private void InitializeColumns()
		{
			// Works on the active view only, applying column properties first and then the sort
			// column and group column.
			RecordPickerHelper.ApplyColumnPropertiesToGridView(_columnInfo, _activeGridView);
			RecordPickerHelper.ApplySortByColumnToGridView(_sortByColumn, _activeGridView);
			RecordPickerHelper.ApplyGroupByColumnToGridView(_groupByColumn, _activeGridView);
		}

		private void AddColumnsForNewFields()
		{
			if (AutoGenerateColumns && RecordSet != null)
			{
				// Extends the column list with fields in the RecordSet that it does not yet cover,
				// then reapplies every column setting.
				RecordPickerHelper.AddColumnsForNewFields(_columnInfo, RecordSet);
				InitializeColumns();
			}
		}

		private void ClearDataSource(GridLookUpEditBase lookUpEdit)
		{
			lookUpEdit.Properties.DataSource = null;
		}

		private void ClearSelection()
		{
			_activeGridView.ClearSelection();
		}
		#endregion // GridView Settings

		#region Row Indicator Methods
		private void CalculateIndicatorRowWidth()
		{
			// Scans only the rows on screen and keeps the largest zero-based data source index
			// among them.
			int iLargestRow = 0;
			
			GridViewInfo gridViewInfo = _activeGridView.GetViewInfo() as GridViewInfo;
			
			for (var i = 0; i < gridViewInfo.RowsInfo.Count; i++)
			{
				int currentRow = _activeGridView.GetDataSourceRowIndex(gridViewInfo.RowsInfo[i].RowHandle);
				if (currentRow > iLargestRow)
				{
					iLargestRow = currentRow;
				}
			}
			
			// Display Row indicators
			int indicatorWidth = 70;

			// Width grows by 10 for each extra digit. For example, a largest index of 250 gives
			// 50, and anything from 10000 up keeps 70.
			if (iLargestRow < 10)
			{
				indicatorWidth = 30;
			}
			else if (iLargestRow < 100)
			{
				indicatorWidth = 40;
			}
			else if (iLargestRow < 1000)
			{
				indicatorWidth = 50;
			}
			else if (iLargestRow < 10000)
			{
				indicatorWidth = 60;
			}

			// Assigning only on change avoids a relayout each time the view scrolls or resizes.
			if (_activeGridView.IndicatorWidth != indicatorWidth)
			{
				_activeGridView.IndicatorWidth = indicatorWidth;
			}
		}
		#endregion // Row Indicator Methods

		#region Right Click Menu Methods
		private void GridViewMouseDown(GridView gridView, MouseEventArgs e)
		{
			// Only right clicks open the custom column menu; other buttons keep the grid's normal
			// handling.
			if (e.Button != MouseButtons.Right)
			{
				return;
			}

			GridHitInfo hitInfo = gridView.CalcHitInfo(e.Location);
			if (hitInfo.InGroupRow)
			{
				// A group row's level indexes into GroupedColumns, so the menu is for the column
				// that row groups by.
				int level = gridView.GetRowLevel(hitInfo.RowHandle);
				RecordPickerHelper.ShowGridViewColumnMenu(gridView, gridView.GroupedColumns[level], e.Location);
				((DXMouseEventArgs)e).Handled = true;
				return;
			}
			if (hitInfo.InDataRow || hitInfo.HitTest == GridHitTest.EmptyRow)
			{
				// Clicks on a cell pass that cell's column, and clicks on a row's empty area pass
				// null. Marking the event handled stops the grid's own handling.
				RecordPickerHelper.ShowGridViewColumnMenu(gridView, hitInfo.InRowCell ? hitInfo.Column : null, e.Location);
				((DXMouseEventArgs)e).Handled = true;
			}
		}
		#endregion // Right Click Menu Methods

		#region Remember Dropdown Window Settings
		/// <summary>
		/// Popup size applied when the dropdown opens; an empty size leaves the popup at its
		/// default size.
		/// </summary>
		private Size _popUpSize = new Size();

		private Size GetPopupSize(PopupBaseEdit edit)
		{
			if (edit == null) return Size.Empty;
			// Gives the editor's current popup window size, or an empty size when there is no
			// editor or no popup window yet.
			Control popupControl = ((IPopupControl)edit).PopupWindow;
			if (popupControl != null) return popupControl.Size;
			return Size.Empty;
		}
		#endregion // Remember Dropdown Window Settings

		#region Private Members
		private const string RegistryControlsPath = "HKEY_CURRENT_USER\\SOFTWARE\\Seagull Scientific\\BarTender\\Forms\\Controls";
		private bool _autoGenerateColumns = true;
		private string _sortByColumn = string.Empty;
		private string _groupByColumn = string.Empty;
		private bool _updatingSelection;
		private DataSet _dataSource;
		private string _recordSelection = string.Empty;
		private int _dropdownWidth;
		private int _dropdownHeight;
		private List<RecordPickerColumnInfo> _columnInfo;
		private GridView _activeGridView;
		private GridLookUpEditBase _activeLookUpEdit;
		#endregion // Private Members

		#region Private Methods
		private int GetRecordIndex(string selectedRecord)
		{
			try
			{
				// Turns a 1-based record string into a zero-based index. For example, "3" gives 2
				// and "0" stays 0. Text that does not parse gives -1.
				int iSelectedRecord = int.Parse(selectedRecord);
				if (iSelectedRecord > 0)
				{
					iSelectedRecord--;
				}
				return iSelectedRecord;
			}
			catch
			{
			}
			return -1;
		}
		#endregion // Private Methods

		#region Event Handlers
		private void DropDownDataEntryTable_Load(object sender, EventArgs e)
		{
			// The designer-set dropdown size is used if either dimension is positive; LoadView can
			// replace it later with a size saved in the registry.
			if (_dropdownWidth > 0 || _dropdownHeight > 0)
			{
				_popUpSize = new Size(_dropdownWidth, _dropdownHeight);
			}

			// Hide Embedded Navigator buttons
			searchLookUpEditView.GridControl.EmbeddedNavigator.Buttons.Append.Visible = false;
			searchLookUpEditView.GridControl.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
			searchLookUpEditView.GridControl.EmbeddedNavigator.Buttons.Edit.Visible = false;
			searchLookUpEditView.GridControl.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
			searchLookUpEditView.GridControl.EmbeddedNavigator.Buttons.Remove.Visible = false;

			gridLookUpEditView.GridControl.EmbeddedNavigator.Buttons.Append.Visible = false;
			gridLookUpEditView.GridControl.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
			gridLookUpEditView.GridControl.EmbeddedNavigator.Buttons.Edit.Visible = false;
			gridLookUpEditView.GridControl.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
			gridLookUpEditView.GridControl.EmbeddedNavigator.Buttons.Remove.Visible = false;

			// Calculate width for row indicator
			CalculateIndicatorRowWidth();
		}

		private void gridLookUpEditView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
		{
			if (ShowRowNumbers)
			{
				// Row numbers are the data source index plus one, so the label follows the
				// record's place in the data and not the sorted or filtered row position.
				int datasourceRow = _activeGridView.GetDataSourceRowIndex(e.RowHandle) + 1;
				if (datasourceRow >= 0)
				{
					e.Info.DisplayText = (datasourceRow).ToString();
				}

				// Remove all image checks because we could display
				// invalid information if the datasource changes.
				if (e.Info.ImageIndex >=0 )
				{
					e.Info.ImageIndex = -1;
				}
			}
		}

		private void gridLookUpEditView_TopRowChanged(object sender, EventArgs e)
		{
			CalculateIndicatorRowWidth();
		}

		private void gridLookUpEdit_Properties_Popup(object sender, EventArgs e)
		{
			CalculateIndicatorRowWidth();
		}

		private void gridControl_Resize(object sender, EventArgs e)
		{
			CalculateIndicatorRowWidth();
		}

		private void gridLookUpEdit_EditValueChanged(object sender, EventArgs e)
		{
			// Set while RecordSelection writes the editor text, so a change made in code does not
			// come back as a user selection event.
			if (_updatingSelection)
			{
				return;
			}
			int[] selectedRows = _activeGridView.GetSelectedRows();
			// With no selected row, the selection becomes empty and listeners are still told.
			if (selectedRows == null || selectedRows.Length <= 0)
			{
				_recordSelection = string.Empty;
				FireSelectionChangedEvent();
				return;
			}

			// The stored selection is 1-based; for example, data source index 4 is stored as "5".
			int datasourceRow = _activeGridView.GetDataSourceRowIndex(selectedRows[0]) + 1;
			if (datasourceRow >= 0)
			{
				_recordSelection = (datasourceRow).ToString();
				FireSelectionChangedEvent();
			}
		}

		private void gridLookUpEditView_MouseDown(object sender, MouseEventArgs e)
		{
			GridViewMouseDown(gridLookUpEditView, e);
		}

		private void searchLookUpEditView_MouseDown(object sender, MouseEventArgs e)
		{
			GridViewMouseDown(searchLookUpEditView, e);
		}

		private void gridLookUpEdit_Popup(object sender, EventArgs e)
		{
			try
			{
				IPopupControl popupControl = sender as IPopupControl;
				if (popupControl != null)
				{
					PopupGridLookUpEditForm popupWindow = popupControl.PopupWindow as PopupGridLookUpEditForm;
					// Reapplies the saved popup size each time the dropdown opens.
					if (popupWindow != null && _popUpSize != Size.Empty)
					{
						popupWindow.Size = _popUpSize;
					}
				}

				// Selects and focuses the stored record so the open list shows the current choice.
				// An empty selection gives index -1.
				int iSelectedRow = GetRecordIndex(_recordSelection);
				_activeGridView.SelectRow(_activeGridView.GetRowHandle(iSelectedRow));
				_activeGridView.FocusedRowHandle = _activeGridView.GetRowHandle(iSelectedRow);
			}
			catch (Exception)
			{
				// On any failure, focus moves to Int32.MinValue, the grid's value for no valid
				// row.
				_activeGridView.FocusedRowHandle = Int32.MinValue;
			}
		}
		#endregion // Event Handlers

		#region IRecordPicker Members
		public void FireSelectionChangedEvent()
		{
			if (RecordSelectionChanged != null)
				RecordSelectionChanged(this, new EventArgs());
		}

		public event EventHandler RecordSelectionChanged;

		public bool InDesignMode { get; set; }
		public int PrintCopies { get; set; }

		public RecordSet RecordSet
		{
			get { return _recordSet; }
			set
			{
				_recordSet = value;
				if (_recordSet == null)
				{
					DataSource = null;
					return;
				}

				// Passes 100 to ToDataSet in design mode and Int32.MaxValue otherwise.
				DataSource = _recordSet.ToDataSet(InDesignMode ? 100 : Int32.MaxValue);
				AddColumnsForNewFields();
				// Column settings are applied explicitly when auto-generation did not run, such as
				// when it is off.
				if (_activeGridView.Columns.Count == 0)
				{
					InitializeColumns();
				}
			}
		}

		public string RecordSelection
		{
			get
			{
				return _recordSelection;
			}

			set
			{
				// A selection set before any data is bound is dropped, not kept for later.
				if (DataSource == null)
				{
					return;
				}
				// The incoming text is reduced to one record number, checked against the table's
				// row count.
				_recordSelection = SelectedRecordsParser.ConvertToSingleSelection(
					value, DataSource.Tables[0].Rows.Count);

				if (!string.IsNullOrEmpty(_recordSelection))
				{
					// Data Range is 1 to size so decrement index
					int iSelectedRecord = GetRecordIndex(_recordSelection);
					if (iSelectedRecord >= 0)
					{
						DataRow dataRow = DataSource.Tables[0].Rows[iSelectedRecord];
						if (!string.IsNullOrEmpty(_activeLookUpEdit.Properties.DisplayMember))
						{
							_updatingSelection = true;
							// Text comes from the display field through an as-string cast, so a
							// field value that is not a string gives null text. The guard flag
							// stops this from raising RecordSelectionChanged.
							_activeLookUpEdit.Text = dataRow[_activeLookUpEdit.Properties.DisplayMember] as string;
							_activeGridView.FocusedRowHandle = _activeGridView.GetRowHandle(iSelectedRecord);
							_updatingSelection = false;
							return;
						}
					}
				}
				// Reached when the selection is empty, out of range, or no display field is set;
				// the text is cleared, but the converted selection string is kept.
				_updatingSelection = true;
				_activeLookUpEdit.Text = string.Empty;
				_updatingSelection = false;
			}
		}

		/// <summary>
		/// Resets selection, focus and text without raising RecordSelectionChanged itself.
		/// </summary>
		public void Clear()
		{
			_recordSelection = string.Empty;
			_activeGridView.ClearSelection();
			_activeGridView.FocusedRowHandle = Int32.MinValue;
			_activeLookUpEdit.Text = string.Empty;
		}
		public void CloseRecordSet()
		{
			if (_recordSet != null)
			{
				_recordSet.Close();
			}
		}

		public void LoadView()
		{
			if (string.IsNullOrEmpty(ViewSettingId))
			{
				return;
			}
			// Loads the grid layout first, then the popup size saved by SaveView under the same
			// subkey.
			RestoreLayoutFromRegistry(
				RegistryControlsPath);

			string viewSettingsRegKey =
				RegistryControlsPath + '\\' + this.ViewSettingId;
			// GetValue gives -1 when the value is missing and null when the key is missing. Both
			// must be present and non-negative before the size is used.
			int? width = Registry.GetValue(viewSettingsRegKey, "Width", -1) as int?;
			int? height = Registry.GetValue(viewSettingsRegKey, "Height", -1) as int?;
			if (width.HasValue && width.Value >= 0 &&
				height.HasValue && height.Value >= 0)
			{
				_popUpSize = new Size(width.Value, height.Value);
			}
		}
		public void SaveView()
		{
			if (string.IsNullOrEmpty(ViewSettingId))
			{
				return;
			}
			SaveLayoutToRegistry(RegistryControlsPath);

			string viewSettingsRegKey =
				RegistryControlsPath + '\\' + this.ViewSettingId;
			// The size is written only when the active editor has a popup window; otherwise the
			// earlier saved values stay.
			Size size = GetPopupSize(_activeLookUpEdit);
			if (size != Size.Empty)
			{
				Registry.SetValue(viewSettingsRegKey, "Width", size.Width, RegistryValueKind.DWord);
				Registry.SetValue(viewSettingsRegKey, "Height", size.Height, RegistryValueKind.DWord);
			}
		}
		public RecordSet _recordSet;
		#endregion
	}
}
