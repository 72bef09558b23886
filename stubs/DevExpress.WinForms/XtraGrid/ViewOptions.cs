// Stand-in for DevExpress WinForms: grid view options, appearances and event arguments.
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
	public enum ShowFilterPanelMode { Default, ShowAlways, Never }

	/// <summary>Base of the option groups; each change is reported to the view.</summary>
	public class ViewOptionsBase
	{
		internal Action Changed;

		protected void Set<T>(ref T field, T value)
		{
			if (Equals(field, value)) return;
			field = value;
			Changed?.Invoke();
		}
	}

	public class ColumnViewOptionsBehavior : ViewOptionsBase
	{
		private bool _editable = true, _readOnly;
		private DefaultBoolean _allowAddRows = DefaultBoolean.Default, _allowDeleteRows = DefaultBoolean.Default;
		public bool AutoPopulateColumns { get; set; } = true;
		public bool Editable { get { return _editable; } set { Set(ref _editable, value); } }
		public bool ReadOnly { get { return _readOnly; } set { Set(ref _readOnly, value); } }
		public DefaultBoolean AllowAddRows { get { return _allowAddRows; } set { Set(ref _allowAddRows, value); } }
		public DefaultBoolean AllowDeleteRows { get { return _allowDeleteRows; } set { Set(ref _allowDeleteRows, value); } }
	}

	public class ColumnViewOptionsFind : ViewOptionsBase
	{
		private bool _allow = true, _always;
		public bool AllowFindPanel { get { return _allow; } set { Set(ref _allow, value); } }
		/// <summary>Keeps the find panel shown; it cannot be closed.</summary>
		public bool AlwaysVisible { get { return _always; } set { Set(ref _always, value); } }
		public int FindDelay { get; set; } = 1000;
	}

	public class CellValueChangedEventArgs : EventArgs
	{
		public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
		public int RowHandle { get; private set; }
		public GridColumn Column { get; private set; }
		public object Value { get; private set; }
	}

	public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

	public class FocusedRowChangedEventArgs : EventArgs
	{
		public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
		public int PrevFocusedRowHandle { get; private set; }
		public int FocusedRowHandle { get; private set; }
	}

	public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

	/// <summary>Asks for (IsGetData) or delivers (IsSetData) the value of an unbound column in a record.</summary>
	public class CustomColumnDataEventArgs : EventArgs
	{
		internal CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object value, bool isGetData)
		{
			Column = column; ListSourceRowIndex = listSourceRowIndex; Value = value; IsGetData = isGetData;
		}

		public GridColumn Column { get; private set; }
		public int ListSourceRowIndex { get; private set; }
		public bool IsGetData { get; private set; }
		public bool IsSetData { get { return !IsGetData; } }
		public object Value { get; set; }
	}

	public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

	public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }

	public enum GridMenuType { User, Summary, Column, Group, Row }

	public class GridOptionsCustomization : Base.ViewOptionsBase
	{
		private bool _moving = true, _resizing = true, _filter = true, _group = true, _sort = true;
		public bool AllowColumnMoving { get { return _moving; } set { Set(ref _moving, value); } }
		public bool AllowColumnResizing { get { return _resizing; } set { Set(ref _resizing, value); } }
		public bool AllowFilter { get { return _filter; } set { Set(ref _filter, value); } }
		public bool AllowGroup { get { return _group; } set { Set(ref _group, value); } }
		public bool AllowSort { get { return _sort; } set { Set(ref _sort, value); } }
	}

	public class GridOptionsMenu : Base.ViewOptionsBase
	{
		/// <summary>
		/// These menu options, like AutoPopulateColumns, FindDelay and BestFitMaxRowCount, are
		/// plain properties that never raise Changed, so the view is not told when they change; in
		/// DevExpress, setting any of these options notifies the view.
		/// </summary>
		public bool EnableColumnMenu { get; set; } = true;
		public bool EnableGroupPanelMenu { get; set; } = true;
		public bool ShowAutoFilterRowItem { get; set; } = true;
	}

	public class GridOptionsNavigation : Base.ViewOptionsBase
	{
		private bool _useTab = true;
		public bool UseTabKey { get { return _useTab; } set { Set(ref _useTab, value); } }
	}

	public class GridOptionsSelection : Base.ViewOptionsBase
	{
		private bool _multi, _focusedCell = true;
		private GridMultiSelectMode _mode;
		private int _checkWidth = 30;
		public bool MultiSelect { get { return _multi; } set { Set(ref _multi, value); } }
		public GridMultiSelectMode MultiSelectMode { get { return _mode; } set { Set(ref _mode, value); } }
		public bool EnableAppearanceFocusedCell { get { return _focusedCell; } set { Set(ref _focusedCell, value); } }
		public int CheckBoxSelectorColumnWidth { get { return _checkWidth; } set { Set(ref _checkWidth, value); } }
	}

	public class GridOptionsView : Base.ViewOptionsBase
	{
		private bool _groupPanel = true, _indicator = true, _headers = true, _autoFilter, _even, _odd, _autoWidth = true, _rowAutoHeight;
		private Base.ShowFilterPanelMode _filterPanel;
		private DefaultBoolean _hLines = DefaultBoolean.Default, _vLines = DefaultBoolean.Default;
		public bool ShowGroupPanel { get { return _groupPanel; } set { Set(ref _groupPanel, value); } }
		public bool ShowIndicator { get { return _indicator; } set { Set(ref _indicator, value); } }
		public bool ShowColumnHeaders { get { return _headers; } set { Set(ref _headers, value); } }
		public bool ShowAutoFilterRow { get { return _autoFilter; } set { Set(ref _autoFilter, value); } }
		public bool EnableAppearanceEvenRow { get { return _even; } set { Set(ref _even, value); } }
		public bool EnableAppearanceOddRow { get { return _odd; } set { Set(ref _odd, value); } }
		public bool ColumnAutoWidth { get { return _autoWidth; } set { Set(ref _autoWidth, value); } }
		public bool RowAutoHeight { get { return _rowAutoHeight; } set { Set(ref _rowAutoHeight, value); } }
		public int BestFitMaxRowCount { get; set; } = -1;
		public Base.ShowFilterPanelMode ShowFilterPanelMode { get { return _filterPanel; } set { Set(ref _filterPanel, value); } }
		public DefaultBoolean ShowHorizontalLines { get { return _hLines; } set { Set(ref _hLines, value); } }
		public DefaultBoolean ShowVerticalLines { get { return _vLines; } set { Set(ref _vLines, value); } }
	}

	/// <summary>The appearances of the parts of a grid view.</summary>
	public class GridViewAppearances
	{
		internal GridViewAppearances(EventHandler changed)
		{
			AppearanceObject[] all = { HeaderPanel = new AppearanceObject(), Row = new AppearanceObject(), GroupRow = new AppearanceObject(),
				GroupPanel = new AppearanceObject(), FilterPanel = new AppearanceObject(), EvenRow = new AppearanceObject(), OddRow = new AppearanceObject(),
				FocusedRow = new AppearanceObject(), SelectedRow = new AppearanceObject() };
			foreach (var a in all) a.Changed += changed;
			// EvenRow and OddRow start with fixed back colors here, while in DevExpress every
			// appearance starts empty and the skin supplies its colors; only nine appearances are
			// built here, where a DevExpress grid view has many more, such as FocusedCell and
			// FooterPanel.
			EvenRow.BackColor = Color.FromArgb(245, 245, 250);
			OddRow.BackColor = SystemColors.Window;
		}

		public AppearanceObject HeaderPanel { get; private set; }
		public AppearanceObject Row { get; private set; }
		public AppearanceObject GroupRow { get; private set; }
		public AppearanceObject GroupPanel { get; private set; }
		public AppearanceObject FilterPanel { get; private set; }
		public AppearanceObject EvenRow { get; private set; }
		public AppearanceObject OddRow { get; private set; }
		public AppearanceObject FocusedRow { get; private set; }
		public AppearanceObject SelectedRow { get; private set; }
	}

	/// <summary>What a row indicator shows: text and the index of the indicator glyph (-1 for none).</summary>
	public class IndicatorObjectInfoArgs
	{
		public string DisplayText { get; set; } = string.Empty;
		public int ImageIndex { get; set; } = -1;
		public Rectangle Bounds { get; internal set; }
	}

	public class RowIndicatorCustomDrawEventArgs : EventArgs
	{
		internal RowIndicatorCustomDrawEventArgs(int rowHandle, Graphics graphics, IndicatorObjectInfoArgs info) { RowHandle = rowHandle; Graphics = graphics; Info = info; }
		public int RowHandle { get; private set; }
		public Graphics Graphics { get; private set; }
		public IndicatorObjectInfoArgs Info { get; private set; }
		public bool Handled { get; set; }
	}

	public delegate void RowIndicatorCustomDrawEventHandler(object sender, RowIndicatorCustomDrawEventArgs e);

	public class PopupMenuShowingEventArgs : EventArgs
	{
		internal PopupMenuShowingEventArgs(GridMenuType menuType, DXPopupMenu menu, GridHitInfo hitInfo)
		{
			MenuType = menuType; Menu = menu; HitInfo = hitInfo; Allow = true;
		}

		public GridMenuType MenuType { get; private set; }
		/// <summary>The menu to show; a handler may replace it.</summary>
		public DXPopupMenu Menu { get; set; }
		public GridHitInfo HitInfo { get; private set; }
		public bool Allow { get; set; }
	}

	public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
}
