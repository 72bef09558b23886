// Stand-in for DevExpress WinForms: grid views. BaseView and ColumnView hold the data side: rows
// from the data source, filtering (find panel and auto filter row), sorting, grouping, the focused
// row, the selection and cell values. GridView (GridView.cs) draws them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.Base
{
	/// <summary>Base of grid views.</summary>
	public abstract class BaseView : Component, ISupportInitialize
	{
		private GridControl _grid;
		private int _updateCount;

		public GridControl GridControl
		{
			get { return _grid; }
			set { if (_grid != value) { _grid = value; if (value != null && value.CurrentView == this) OnConnected(); } }
		}

		public string Name { get; set; } = string.Empty;

		/// <summary>The name of the view kind.</summary>
		protected virtual string ViewName { get { return "BaseView"; } }

		public event MouseEventHandler MouseDown;
		public event MouseEventHandler MouseUp;
		public event MouseEventHandler MouseMove;
		public event EventHandler MouseLeave;
		public event EventHandler DoubleClick;
		public event KeyEventHandler KeyDown;

		internal void RaiseMouseDown(MouseEventArgs e) { MouseDown?.Invoke(this, e); }
		internal void RaiseMouseUp(MouseEventArgs e) { MouseUp?.Invoke(this, e); }
		internal void RaiseMouseMove(MouseEventArgs e) { MouseMove?.Invoke(this, e); }
		internal void RaiseMouseLeave(EventArgs e) { MouseLeave?.Invoke(this, e); }
		internal void RaiseDoubleClick(EventArgs e) { DoubleClick?.Invoke(this, e); }
		internal void RaiseKeyDown(KeyEventArgs e) { KeyDown?.Invoke(this, e); }

		internal void Connect(GridControl grid) { _grid = grid; OnConnected(); }
		internal void Disconnect() { OnDisconnected(); }

		protected virtual void OnConnected() { }
		protected virtual void OnDisconnected() { }

		/// <summary>Reloads rows (and, when needed, columns) from the grid's data source.</summary>
		internal abstract void ReloadData();

		internal bool IsUpdating { get { return _updateCount > 0; } }
		public void BeginUpdate() { _updateCount++; }
		public void EndUpdate() { if (--_updateCount == 0) LayoutChanged(); }

		/// <summary>Rebuilds rows and display after a change of columns, sorting or options.</summary>
		public virtual void LayoutChanged() { }

		public virtual void BeginInit() { BeginUpdate(); }
		public virtual void EndInit() { EndUpdate(); }
	}

	/// <summary>A view of rows and columns.</summary>
	public abstract class ColumnView : BaseView
	{
		private class GroupInfo
		{
			public int Level;
			public GridColumn Column;
			public object Value;
			public int FirstRow, RowCount;
			public string Key;
		}

		private IList _list;
		private PropertyDescriptorCollection _props;
		private readonly List<int> _rows = new List<int>();
		private readonly Dictionary<int, int> _handleOfSource = new Dictionary<int, int>();
		private readonly List<GroupInfo> _groups = new List<GroupInfo>();
		private readonly List<int> _display = new List<int>();
		private readonly HashSet<string> _collapsed = new HashSet<string>();
		private readonly HashSet<int> _selected = new HashSet<int>();
		private readonly Dictionary<GridColumn, string> _autoFilter = new Dictionary<GridColumn, string>();
		private string _findText = string.Empty;
		private int _focused = GridControl.InvalidRowHandle;
		private GridColumn _focusedColumn;
		private bool _loaded;

		protected ColumnView()
		{
			Columns = new GridColumnCollection(this);
			OptionsBehavior = Options(new ColumnViewOptionsBehavior());
			OptionsFind = Options(new ColumnViewOptionsFind());
			OptionsCustomization = Options(new GridOptionsCustomization());
			OptionsMenu = Options(new GridOptionsMenu());
			OptionsNavigation = Options(new GridOptionsNavigation());
			OptionsSelection = Options(new GridOptionsSelection());
			OptionsView = Options(new GridOptionsView());
			SortInfo = new ColumnSortInfoCollection(this);
		}

		private T Options<T>(T o) where T : ViewOptionsBase { o.Changed = OnOptionsChanged; return o; }

		public GridColumnCollection Columns { get; private set; }
		public ColumnViewOptionsBehavior OptionsBehavior { get; private set; }
		public ColumnViewOptionsFind OptionsFind { get; private set; }
		public GridOptionsCustomization OptionsCustomization { get; private set; }
		public GridOptionsMenu OptionsMenu { get; private set; }
		public GridOptionsNavigation OptionsNavigation { get; private set; }
		public GridOptionsSelection OptionsSelection { get; private set; }
		public GridOptionsView OptionsView { get; private set; }
		public ColumnSortInfoCollection SortInfo { get; private set; }

		public event FocusedRowChangedEventHandler FocusedRowChanged;
		public event SelectionChangedEventHandler SelectionChanged;
		public event CellValueChangedEventHandler CellValueChanging;
		public event CustomColumnDataEventHandler CustomUnboundColumnData;
		public event EventHandler ColumnFilterChanged;

		/// <summary>The columns shown, in display order.</summary>
		public List<GridColumn> VisibleColumns
		{
			get
			{
				var list = new List<GridColumn>();
				foreach (GridColumn c in Columns) if (c.Visible && c.GroupIndex < 0) list.Add(c);
				list.Sort((a, b) =>
				{
					int fa = FixedRank(a), fb = FixedRank(b);
					return fa != fb ? fa.CompareTo(fb) : a.VisibleIndex.CompareTo(b.VisibleIndex);
				});
				if (IsCheckBoxSelect) list.Insert(0, CheckBoxSelectorColumn);
				return list;
			}
		}

		private static int FixedRank(GridColumn c) { return c.Fixed == FixedStyle.Left ? 0 : c.Fixed == FixedStyle.Right ? 2 : 1; }

		internal bool IsCheckBoxSelect { get { return OptionsSelection.MultiSelect && OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect; } }

		private GridColumn _selectorColumn;

		/// <summary>The column of selection check boxes shown in CheckBoxRowSelect mode.</summary>
		internal GridColumn CheckBoxSelectorColumn
		{
			get
			{
				if (_selectorColumn == null) _selectorColumn = new GridColumn { FieldName = "DX$CheckboxSelectorColumn", Name = "DX$CheckboxSelectorColumn" };
				_selectorColumn.SetWidthCore(OptionsSelection.CheckBoxSelectorColumnWidth);
				return _selectorColumn;
			}
		}

		/// <summary>The grouped columns, outermost first.</summary>
		public List<GridColumn> GroupedColumns
		{
			get
			{
				var list = new List<GridColumn>();
				foreach (GridColumn c in Columns) if (c.GroupIndex >= 0) list.Add(c);
				list.Sort((a, b) => a.GroupIndex.CompareTo(b.GroupIndex));
				return list;
			}
		}

		public int GroupCount { get { return GroupedColumns.Count; } }
		public int DataRowCount { get { return _rows.Count; } }
		/// <summary>The number of rows shown, group rows included.</summary>
		public int RowCount { get { return _display.Count; } }

		#region Columns

		internal int NextVisibleIndex()
		{
			int max = -1;
			foreach (GridColumn c in Columns) if (c.VisibleIndex > max) max = c.VisibleIndex;
			return max + 1;
		}

		internal int NextSortIndex(GridColumn except)
		{
			int max = -1;
			foreach (GridColumn c in Columns) if (c != except && c.SortIndex > max) max = c.SortIndex;
			return max + 1;
		}

		/// <summary>Keeps visible indexes unique: a column placed at an index pushes the later ones along.</summary>
		internal void OnColumnVisibleIndexChanged(GridColumn column)
		{
			if (column.VisibleIndex < 0) return;
			var list = new List<GridColumn>();
			foreach (GridColumn c in Columns) if (c != column && c.VisibleIndex >= 0) list.Add(c);
			list.Sort((a, b) => a.VisibleIndex.CompareTo(b.VisibleIndex));
			list.Insert(Math.Min(column.VisibleIndex, list.Count), column);
			for (int i = 0; i < list.Count; i++) list[i].SetVisibleIndexCore(i);
		}

		internal void SetGroupIndex(GridColumn column, int index)
		{
			List<GridColumn> grouped = GroupedColumns;
			grouped.Remove(column);
			if (index >= 0) grouped.Insert(Math.Min(index, grouped.Count), column);
			column.SetGroupIndexCore(-1);
			for (int i = 0; i < grouped.Count; i++) grouped[i].SetGroupIndexCore(i);
			_collapsed.Clear();
			LayoutChanged();
		}

		public void ClearGrouping()
		{
			foreach (GridColumn c in Columns) c.SetGroupIndexCore(-1);
			_collapsed.Clear();
			LayoutChanged();
		}

		public void ClearSorting()
		{
			foreach (GridColumn c in Columns) c.SetSortCore(ColumnSortOrder.None, c.GroupIndex >= 0 ? c.SortIndex : -1);
			LayoutChanged();
		}

		internal void OnColumnChanged(GridColumn column, bool data)
		{
			if (IsUpdating) return;
			if (data) LayoutChanged(); else OnColumnsLayoutChanged();
		}

		internal void OnColumnsChanged()
		{
			if (!Columns.Contains(_focusedColumn)) _focusedColumn = null;
			if (!IsUpdating) LayoutChanged();
		}

		/// <summary>Redraws after a change that does not affect the rows.</summary>
		protected virtual void OnColumnsLayoutChanged() { }

		protected virtual void OnOptionsChanged() { if (!IsUpdating) LayoutChanged(); }

		/// <summary>Creates a visible column for each field of the data source.</summary>
		public void PopulateColumns()
		{
			BeginUpdate();
			try
			{
				Columns.Clear();
				if (_props != null)
					foreach (PropertyDescriptor p in _props)
					{
						if (typeof(IList).IsAssignableFrom(p.PropertyType) && p.PropertyType != typeof(byte[])) continue;
						var c = new GridColumn { FieldName = p.Name, Name = "col" + p.Name, Caption = p.DisplayName };
						Columns.Add(c);
						c.Visible = true;
					}
			}
			finally { EndUpdate(); }
		}

		internal void BestFitColumn(GridColumn column)
		{
			int max = OptionsView.BestFitMaxRowCount;
			int count = max > 0 ? Math.Min(max, _rows.Count) : _rows.Count;
			System.Drawing.Font f = column.AppearanceCell.GetFont(GridControl?.Grid.Font);
			int w = TextRenderer.MeasureText(column.GetCaption(), f).Width + 24;
			for (int i = 0; i < count; i++) w = Math.Max(w, TextRenderer.MeasureText(GetRowCellDisplayText(i, column), f).Width + 12);
			column.Width = w;
		}

		#endregion

		#region Data

		internal override void ReloadData()
		{
			object source = GridControl?.DataSource;
			string member = GridControl?.DataMember ?? string.Empty;
			IList list = GridDataHelper.ResolveList(source, member);
			_list = list;
			_props = list == null ? null : GridDataHelper.GetItemProperties(list);
			_loaded = true;
			if (_list != null && Columns.Count == 0 && OptionsBehavior.AutoPopulateColumns) PopulateColumns();
			LayoutChanged();
		}

		/// <summary>The value of a column in a record of the data source.</summary>
		private object GetListValue(int sourceIndex, GridColumn column)
		{
			if (column.IsUnbound)
			{
				var e = new CustomColumnDataEventArgs(column, sourceIndex, null, true);
				CustomUnboundColumnData?.Invoke(this, e);
				return e.Value;
			}
			if (_list == null || _props == null || sourceIndex < 0 || sourceIndex >= _list.Count) return null;
			PropertyDescriptor p = _props.Find(column.FieldName, true);
			return p?.GetValue(_list[sourceIndex]);
		}

		private void SetListValue(int sourceIndex, GridColumn column, object value)
		{
			if (column.IsUnbound)
			{
				CustomUnboundColumnData?.Invoke(this, new CustomColumnDataEventArgs(column, sourceIndex, ConvertUnbound(column, value), false));
				return;
			}
			PropertyDescriptor p = _props?.Find(column.FieldName, true);
			if (p == null || p.IsReadOnly) return;
			object v = value;
			try
			{
				Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
				if (v != null && !(v is DBNull) && !t.IsInstanceOfType(v)) v = Convert.ChangeType(v, t, CultureInfo.CurrentCulture);
			}
			catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException) { return; }
			if (v == null && _list[sourceIndex] is DataRowView) v = DBNull.Value;
			p.SetValue(_list[sourceIndex], v);
		}

		private static object ConvertUnbound(GridColumn column, object value)
		{
			if (value == null || value is DBNull) return null;
			try
			{
				switch (column.UnboundType)
				{
					case UnboundColumnType.Integer: return Convert.ToInt32(value);
					case UnboundColumnType.Decimal: return Convert.ToDecimal(value);
					case UnboundColumnType.DateTime: return Convert.ToDateTime(value);
					case UnboundColumnType.String: return Convert.ToString(value);
					case UnboundColumnType.Boolean: return Convert.ToBoolean(value);
				}
			}
			catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException) { return null; }
			return value;
		}

		/// <summary>The display text of a value in a column.</summary>
		internal string GetDisplayText(GridColumn column, object value)
		{
			if (value == null || value is DBNull) return string.Empty;
			if (column.DisplayFormat.FormatType != FormatType.None && !string.IsNullOrEmpty(column.DisplayFormat.FormatString)) return column.DisplayFormat.GetDisplayText(value);
			if (column.ColumnEdit != null && !(column.ColumnEdit is RepositoryItemCheckEdit)) return column.ColumnEdit.GetDisplayText(value);
			return Convert.ToString(value, CultureInfo.CurrentCulture);
		}

		/// <summary>Rebuilds the row list: filter, sort, group, then the rows shown.</summary>
		public override void LayoutChanged()
		{
			if (IsUpdating) return;
			int focusedSource = _focused >= 0 && _focused < _rows.Count ? _rows[_focused] : -1;
			int prevFocused = _focused;
			_rows.Clear();
			_handleOfSource.Clear();
			int n = _list?.Count ?? 0;
			List<GridColumn> visible = null;
			for (int i = 0; i < n; i++)
			{
				if (_findText.Length > 0 && !MatchesFind(i, visible ?? (visible = VisibleColumns))) continue;
				if (_autoFilter.Count > 0 && !MatchesAutoFilter(i)) continue;
				_rows.Add(i);
			}
			List<GridColumn> grouped = GroupedColumns;
			var sorted = new List<GridColumn>(grouped);
			var rest = new List<GridColumn>();
			foreach (GridColumn c in Columns) if (c.GroupIndex < 0 && c.SortOrder != ColumnSortOrder.None) rest.Add(c);
			rest.Sort((a, b) => a.SortIndex.CompareTo(b.SortIndex));
			sorted.AddRange(rest);
			if (sorted.Count > 0)
			{
				var keys = new Dictionary<int, object[]>();
				foreach (int r in _rows)
				{
					var k = new object[sorted.Count];
					for (int c = 0; c < sorted.Count; c++) k[c] = GetListValue(r, sorted[c]);
					keys[r] = k;
				}
				var order = new List<int>(_rows);
				// A stable sort keeps records with equal keys in data source order.
				order.Sort((a, b) =>
				{
					for (int c = 0; c < sorted.Count; c++)
					{
						int cmp = CompareValues(keys[a][c], keys[b][c]);
						if (sorted[c].SortOrder == ColumnSortOrder.Descending) cmp = -cmp;
						if (cmp != 0) return cmp;
					}
					return a.CompareTo(b);
				});
				_rows.Clear();
				_rows.AddRange(order);
			}
			for (int h = 0; h < _rows.Count; h++) _handleOfSource[_rows[h]] = h;
			BuildGroups(grouped);
			BuildDisplay();
			int newFocused = focusedSource >= 0 && _handleOfSource.ContainsKey(focusedSource) ? _handleOfSource[focusedSource]
				: _display.Count > 0 && _loaded ? _display[0] : GridControl.InvalidRowHandle;
			if (prevFocused == GridControl.AutoFilterRowHandle || IsValidGroupHandle(prevFocused) && _display.Contains(prevFocused)) newFocused = prevFocused;
			_focused = newFocused;
			OnRowsChanged();
			// Handles are renumbered, so a change of the focused record counts even when the handle stays the same.
			int newSource = IsDataRow(newFocused) ? _rows[newFocused] : -1;
			if (newFocused != prevFocused || newSource != focusedSource) OnFocusedRowChanged(prevFocused, newFocused);
		}

		private static int CompareValues(object a, object b)
		{
			bool na = a == null || a is DBNull, nb = b == null || b is DBNull;
			if (na || nb) return na == nb ? 0 : na ? -1 : 1;
			if (a is string sa && b is string sb) return string.Compare(sa, sb, StringComparison.CurrentCultureIgnoreCase);
			try { return Comparer.Default.Compare(a, b); }
			catch (ArgumentException) { return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture); }
		}

		private bool MatchesFind(int sourceIndex, List<GridColumn> columns)
		{
			foreach (string word in _findText.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				bool found = false;
				foreach (GridColumn c in columns)
				{
					if (c == _selectorColumn) continue;
					if (GetDisplayText(c, GetListValue(sourceIndex, c)).IndexOf(word, StringComparison.CurrentCultureIgnoreCase) >= 0) { found = true; break; }
				}
				if (!found) return false;
			}
			return true;
		}

		private bool MatchesAutoFilter(int sourceIndex)
		{
			foreach (var f in _autoFilter)
				if (!GetDisplayText(f.Key, GetListValue(sourceIndex, f.Key)).StartsWith(f.Value, StringComparison.CurrentCultureIgnoreCase)) return false;
			return true;
		}

		private void BuildGroups(List<GridColumn> grouped)
		{
			_groups.Clear();
			if (grouped.Count == 0) return;
			var open = new GroupInfo[grouped.Count];
			for (int h = 0; h < _rows.Count; h++)
			{
				string key = string.Empty;
				bool changed = false;
				for (int level = 0; level < grouped.Count; level++)
				{
					object v = GetListValue(_rows[h], grouped[level]);
					key += "\u0001" + Convert.ToString(v, CultureInfo.InvariantCulture);
					if (!changed && open[level] != null && CompareValues(open[level].Value, v) == 0) { open[level].RowCount++; continue; }
					changed = true;
					open[level] = new GroupInfo { Level = level, Column = grouped[level], Value = v, FirstRow = h, RowCount = 1, Key = key };
					_groups.Add(open[level]);
				}
			}
		}

		private void BuildDisplay()
		{
			_display.Clear();
			if (_groups.Count == 0) { for (int h = 0; h < _rows.Count; h++) _display.Add(h); return; }
			int levels = GroupCount;
			int g = 0;
			var hiddenFrom = int.MaxValue;
			for (int h = 0; h < _rows.Count; h++)
			{
				while (g < _groups.Count && _groups[g].FirstRow == h)
				{
					GroupInfo gi = _groups[g];
					if (gi.Level <= hiddenFrom) hiddenFrom = int.MaxValue;
					if (hiddenFrom == int.MaxValue)
					{
						_display.Add(-(g + 1));
						if (_collapsed.Contains(gi.Key)) hiddenFrom = gi.Level;
					}
					g++;
				}
				if (hiddenFrom == int.MaxValue) _display.Add(h);
			}
		}

		private bool IsValidGroupHandle(int handle) { int g = -handle - 1; return handle < 0 && g < _groups.Count; }

		/// <summary>Called after the rows were rebuilt, to redraw them.</summary>
		protected virtual void OnRowsChanged() { }

		/// <summary>The text of a group row.</summary>
		internal string GetGroupRowText(int rowHandle)
		{
			if (!IsValidGroupHandle(rowHandle)) return string.Empty;
			GroupInfo g = _groups[-rowHandle - 1];
			return string.Format("{0}: {1} ({2})", g.Column.GetCaption(), GetDisplayText(g.Column, g.Value), g.RowCount);
		}

		#endregion

		#region Rows

		public bool IsGroupRow(int rowHandle) { return IsValidGroupHandle(rowHandle); }
		public bool IsDataRow(int rowHandle) { return rowHandle >= 0 && rowHandle < _rows.Count; }
		public bool IsValidRowHandle(int rowHandle) { return IsDataRow(rowHandle) || IsValidGroupHandle(rowHandle); }

		/// <summary>The row handle of a data source record, or InvalidRowHandle when it is filtered out.</summary>
		public int GetRowHandle(int dataSourceIndex)
		{
			int h;
			return _handleOfSource.TryGetValue(dataSourceIndex, out h) ? h : GridControl.InvalidRowHandle;
		}

		/// <summary>The data source index of a data row, or InvalidRowHandle for other rows.</summary>
		public int GetDataSourceRowIndex(int rowHandle) { return IsDataRow(rowHandle) ? _rows[rowHandle] : GridControl.InvalidRowHandle; }

		public int GetVisibleIndex(int rowHandle) { return _display.IndexOf(rowHandle); }

		public int GetVisibleRowHandle(int visibleIndex) { return visibleIndex >= 0 && visibleIndex < _display.Count ? _display[visibleIndex] : GridControl.InvalidRowHandle; }

		public int GetNextVisibleRow(int visibleIndex) { return visibleIndex >= 0 && visibleIndex + 1 < _display.Count ? visibleIndex + 1 : GridControl.InvalidRowHandle; }

		public int GetPrevVisibleRow(int visibleIndex) { return visibleIndex > 0 && visibleIndex <= _display.Count ? visibleIndex - 1 : GridControl.InvalidRowHandle; }

		/// <summary>The nesting level of a row: a group row's level, or the group count for a data row.</summary>
		public int GetRowLevel(int rowHandle) { return IsValidGroupHandle(rowHandle) ? _groups[-rowHandle - 1].Level : GroupCount; }

		public bool GetRowExpanded(int rowHandle) { return IsValidGroupHandle(rowHandle) && !_collapsed.Contains(_groups[-rowHandle - 1].Key); }

		public void ExpandGroupRow(int rowHandle) { SetExpanded(rowHandle, true); }
		public void CollapseGroupRow(int rowHandle) { SetExpanded(rowHandle, false); }

		private void SetExpanded(int rowHandle, bool expanded)
		{
			if (!IsValidGroupHandle(rowHandle)) return;
			string key = _groups[-rowHandle - 1].Key;
			if (expanded ? !_collapsed.Remove(key) : !_collapsed.Add(key)) return;
			BuildDisplay();
			OnRowsChanged();
		}

		public void ExpandAllGroups() { _collapsed.Clear(); BuildDisplay(); OnRowsChanged(); }

		public void CollapseAllGroups()
		{
			foreach (GroupInfo g in _groups) _collapsed.Add(g.Key);
			BuildDisplay();
			OnRowsChanged();
		}

		public object GetRowCellValue(int rowHandle, GridColumn column)
		{
			// Group rows give null here. In DevExpress, a group row handle with its grouping
			// column returns that group's value.
			if (column == null || !IsDataRow(rowHandle)) return null;
			if (column == _selectorColumn) return _selected.Contains(_rows[rowHandle]);
			return GetListValue(_rows[rowHandle], column);
		}

		public object GetRowCellValue(int rowHandle, string fieldName) { return GetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName)); }

		public string GetRowCellDisplayText(int rowHandle, GridColumn column) { return GetDisplayText(column, GetRowCellValue(rowHandle, column)); }

		public object GetFocusedRowCellValue(GridColumn column) { return GetRowCellValue(_focused, column); }
		public object GetFocusedRowCellValue(string fieldName) { return GetRowCellValue(_focused, fieldName); }

		/// <summary>Sets a cell, raising CellValueChanging before and CellValueChanged after.</summary>
		public void SetRowCellValue(int rowHandle, GridColumn column, object value)
		{
			if (column == null || !IsDataRow(rowHandle)) return;
			if (column == _selectorColumn) { if (true.Equals(value)) SelectRow(rowHandle); else UnselectRow(rowHandle); return; }
			var e = new CellValueChangedEventArgs(rowHandle, column, value);
			// Only CellValueChanging is raised here, before the value is stored, and no
			// CellValueChanged event follows. DevExpress raises CellValueChanged once
			// SetRowCellValue has set the value.
			CellValueChanging?.Invoke(this, e);
			SetListValue(_rows[rowHandle], column, value);
			RefreshRow(rowHandle);
		}

		/// <summary>The first data row from startRowHandle on whose column holds the value, or InvalidRowHandle.</summary>
		public int LocateByValue(int startRowHandle, GridColumn column, object value)
		{
			for (int h = Math.Max(0, startRowHandle); h < _rows.Count; h++)
				if (Equals(GetRowCellValue(h, column), value)) return h;
			return GridControl.InvalidRowHandle;
		}

		public virtual void RefreshRow(int rowHandle) { }
		public virtual void RefreshRowCell(int rowHandle, GridColumn column) { RefreshRow(rowHandle); }

		/// <summary>Appends a record when the data source allows it, and focuses it.</summary>
		public void AddNewRow()
		{
			if (OptionsBehavior.AllowAddRows == DefaultBoolean.False || !(_list is IBindingList bl) || !bl.AllowNew) return;
			object row = bl.AddNew();
			(row as IEditableObject)?.EndEdit();
			LayoutChanged();
			int h = GetRowHandle(_list.IndexOf(row));
			if (h != GridControl.InvalidRowHandle) FocusedRowHandle = h;
		}

		/// <summary>Removes the selected records when the data source allows it.</summary>
		public void DeleteSelectedRows()
		{
			if (OptionsBehavior.AllowDeleteRows == DefaultBoolean.False || _list == null || _list.IsFixedSize || _list.IsReadOnly) return;
			var sources = new List<int>();
			foreach (int h in GetSelectedRows()) sources.Add(_rows[h]);
			sources.Sort();
			for (int i = sources.Count - 1; i >= 0; i--) _list.RemoveAt(sources[i]);
			_selected.Clear();
			LayoutChanged();
		}

		#endregion

		#region Focus

		public int FocusedRowHandle
		{
			get { return _focused; }
			set
			{
				if (value == _focused) return;
				if (!IsValidRowHandle(value) && value != GridControl.InvalidRowHandle && !(value == GridControl.AutoFilterRowHandle && OptionsView.ShowAutoFilterRow)) return;
				if (IsDataRow(value) && !_display.Contains(value)) MakeRowVisible(value);
				int prev = _focused;
				_focused = value;
				OnFocusedRowChanged(prev, value);
			}
		}

		public GridColumn FocusedColumn
		{
			get { return _focusedColumn; }
			set { _focusedColumn = value; OnFocusedColumnChanged(); }
		}

		protected virtual void OnFocusedColumnChanged() { }

		/// <summary>Expands the groups that hide a data row.</summary>
		private void MakeRowVisible(int rowHandle)
		{
			if (!IsDataRow(rowHandle)) return;
			foreach (GroupInfo g in _groups)
				if (rowHandle >= g.FirstRow && rowHandle < g.FirstRow + g.RowCount) _collapsed.Remove(g.Key);
			BuildDisplay();
			OnRowsChanged();
		}

		protected virtual void OnFocusedRowChanged(int prev, int focused)
		{
			if (!OptionsSelection.MultiSelect)
			{
				bool had = _selected.Count > 0;
				_selected.Clear();
				if (IsDataRow(focused)) _selected.Add(_rows[focused]);
				if (had || _selected.Count > 0) OnSelectionChanged(CollectionChangeAction.Refresh, focused);
			}
			FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, focused));
		}

		public void MoveFirst() { FocusedRowHandle = GetVisibleRowHandle(0); }
		public void MoveLast() { FocusedRowHandle = GetVisibleRowHandle(_display.Count - 1); }
		public void MoveNext() { FocusedRowHandle = GetVisibleRowHandle(GetNextVisibleRow(GetVisibleIndex(_focused))); }
		public void MovePrev() { FocusedRowHandle = GetVisibleRowHandle(GetPrevVisibleRow(GetVisibleIndex(_focused))); }

		#endregion

		#region Selection

		/// <summary>The selected data rows in display order; without multi-select, the focused data row.</summary>
		public int[] GetSelectedRows()
		{
			var list = new List<int>();
			foreach (int s in _selected) { int h; if (_handleOfSource.TryGetValue(s, out h)) list.Add(h); }
			list.Sort();
			return list.ToArray();
		}

		public bool IsRowSelected(int rowHandle) { return IsDataRow(rowHandle) && _selected.Contains(_rows[rowHandle]); }

		public void SelectRow(int rowHandle)
		{
			if (!IsDataRow(rowHandle)) return;
			if (!OptionsSelection.MultiSelect) { FocusedRowHandle = rowHandle; return; }
			if (_selected.Add(_rows[rowHandle])) OnSelectionChanged(CollectionChangeAction.Add, rowHandle);
		}

		public void UnselectRow(int rowHandle)
		{
			if (!IsDataRow(rowHandle)) return;
			if (_selected.Remove(_rows[rowHandle])) OnSelectionChanged(CollectionChangeAction.Remove, rowHandle);
		}

		/// <summary>Selects the data rows shown between two rows, both included.</summary>
		public void SelectRange(int startRowHandle, int endRowHandle)
		{
			if (!OptionsSelection.MultiSelect) { SelectRow(endRowHandle); return; }
			int a = GetVisibleIndex(startRowHandle), b = GetVisibleIndex(endRowHandle);
			if (a < 0) a = b;
			if (b < 0) b = a;
			if (a < 0) return;
			if (a > b) { int t = a; a = b; b = t; }
			bool changed = false;
			for (int i = a; i <= b; i++) { int h = _display[i]; if (IsDataRow(h) && _selected.Add(_rows[h])) changed = true; }
			if (changed) OnSelectionChanged(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle);
		}

		public void SelectAll()
		{
			if (!OptionsSelection.MultiSelect) return;
			foreach (int s in _rows) _selected.Add(s);
			OnSelectionChanged(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle);
		}

		public void ClearSelection()
		{
			if (_selected.Count == 0) return;
			_selected.Clear();
			OnSelectionChanged(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle);
		}

		protected virtual void OnSelectionChanged(CollectionChangeAction action, int controllerRow)
		{
			SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(action, controllerRow));
		}

		#endregion

		#region Filtering

		public void ApplyFindFilter(string text)
		{
			text = (text ?? string.Empty).Trim();
			if (text == _findText) return;
			_findText = text;
			LayoutChanged();
			ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>The text typed in the auto filter row for a column.</summary>
		internal string GetAutoFilterText(GridColumn column)
		{
			string s;
			return column != null && _autoFilter.TryGetValue(column, out s) ? s : string.Empty;
		}

		internal void SetAutoFilterText(GridColumn column, string text)
		{
			if (column == null || GetAutoFilterText(column) == (text ?? string.Empty)) return;
			if (string.IsNullOrEmpty(text)) _autoFilter.Remove(column); else _autoFilter[column] = text;
			LayoutChanged();
			ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>A description of the active filter, empty when none.</summary>
		internal string GetFilterDisplayText()
		{
			var parts = new List<string>();
			foreach (var f in _autoFilter) parts.Add(string.Format("[{0}] begins with '{1}'", f.Key.GetCaption(), f.Value));
			return string.Join(" And ", parts);
		}

		public void ClearColumnsFilter()
		{
			if (_autoFilter.Count == 0) return;
			_autoFilter.Clear();
			LayoutChanged();
			ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
		}

		#endregion
	}

	/// <summary>Reads lists and their fields from the data sources grids and lookups are bound to.</summary>
	internal static class GridDataHelper
	{
		internal static IList ResolveList(object source, string member)
		{
			if (source == null) return null;
			if (source is DataSet ds)
			{
				DataTable t = member.Length > 0 && ds.Tables.Contains(member) ? ds.Tables[member] : ds.Tables.Count > 0 ? ds.Tables[0] : null;
				return t?.DefaultView;
			}
			if (source is DataTable dt) return dt.DefaultView;
			if (source is IListSource ls) return ls.GetList();
			return source as IList;
		}

		internal static PropertyDescriptorCollection GetItemProperties(IList list)
		{
			if (list is ITypedList typed) return typed.GetItemProperties(null);
			if (list.Count > 0 && list[0] != null) return TypeDescriptor.GetProperties(list[0]);
			foreach (Type i in list.GetType().GetInterfaces())
				if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>)) return TypeDescriptor.GetProperties(i.GetGenericArguments()[0]);
			return new PropertyDescriptorCollection(new PropertyDescriptor[0]);
		}

	}

	/// <summary>The sorted columns of a view.</summary>
	public class ColumnSortInfoCollection
	{
		/// <summary>
		/// This stub stores no sort entries and only forwards ClearSorting to the view. The
		/// DevExpress collection holds GridColumnSortInfo items that can be added, read and
		/// removed.
		/// </summary>
		private readonly ColumnView _view;
		internal ColumnSortInfoCollection(ColumnView view) { _view = view; }
		public void ClearSorting() { _view.ClearSorting(); }
	}
}
