// Stand-in for DevExpress WinForms: the grid view. It draws its rows into the grid control's
// DataGridView (virtual mode): group rows, row indicators, selection, the auto filter row and
// in-place editors; and it shows the find, group and filter panels and the column menus.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Controls;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Microsoft.Win32;

namespace DevExpress.XtraGrid.Views.Grid
{
	public class GridView : ColumnView
	{
		private const int GroupIndent = 16;
		private GridControl _attached;
		private bool _columnsDirty = true, _syncing, _keyboardNav;
		private int _indicatorWidth = -1, _anchor = GridControl.InvalidRowHandle, _topRow;
		private int _clickedFocusedRow = GridControl.InvalidRowHandle;
		private GridColumn _clickedFocusedColumn;
		private BaseEdit _editor;
		private int _editorRow;
		private GridColumn _editorColumn;
		private FindControl _findPanel;
		private Label _groupPanel;
		private Panel _filterPanel;
		private Label _filterText;

		public GridView() : this(null) { }

		public GridView(GridControl grid)
		{
			Appearance = new GridViewAppearances((s, e) => { _columnsDirty = true; Sync(); });
			FocusRectStyle = DrawFocusRectStyle.CellFocus;
			if (grid != null) GridControl = grid;
		}

		public GridViewAppearances Appearance { get; private set; }
		public DrawFocusRectStyle FocusRectStyle { get; set; }

		/// <summary>The width of the row indicator; -1 uses the default.</summary>
		public int IndicatorWidth { get { return _indicatorWidth; } set { _indicatorWidth = value; Sync(); } }

		public BaseEdit ActiveEditor { get { return _editor; } }

		public event RowIndicatorCustomDrawEventHandler CustomDrawRowIndicator;
		public event PopupMenuShowingEventHandler PopupMenuShowing;
		public event EventHandler TopRowChanged;
		public event EventHandler ShownEditor;

		private GridDataGridView Dgv { get { return _attached?.Grid; } }
		private int FilterRowOffset { get { return OptionsView.ShowAutoFilterRow ? 1 : 0; } }

		#region Connection to the grid control

		protected override void OnConnected()
		{
			GridControl grid = GridControl;
			if (grid == null || grid == _attached || grid.CurrentView != this) return;
			OnDisconnected();
			_attached = grid;
			GridDataGridView d = grid.Grid;
			d.CellValueNeeded += Dgv_CellValueNeeded;
			d.CellFormatting += Dgv_CellFormatting;
			d.CellPainting += Dgv_CellPainting;
			d.RowPostPaint += Dgv_RowPostPaint;
			d.CurrentCellChanged += Dgv_CurrentCellChanged;
			d.Scroll += Dgv_Scroll;
			d.ColumnWidthChanged += Dgv_ColumnWidthChanged;
			d.ColumnDisplayIndexChanged += Dgv_ColumnDisplayIndexChanged;
			d.ColumnHeaderMouseClick += Dgv_ColumnHeaderMouseClick;
			_columnsDirty = true;
			ReloadData();
		}

		protected override void OnDisconnected()
		{
			if (_attached == null) return;
			HideEditor();
			GridDataGridView d = _attached.Grid;
			d.CellValueNeeded -= Dgv_CellValueNeeded;
			d.CellFormatting -= Dgv_CellFormatting;
			d.CellPainting -= Dgv_CellPainting;
			d.RowPostPaint -= Dgv_RowPostPaint;
			d.CurrentCellChanged -= Dgv_CurrentCellChanged;
			d.Scroll -= Dgv_Scroll;
			d.ColumnWidthChanged -= Dgv_ColumnWidthChanged;
			d.ColumnDisplayIndexChanged -= Dgv_ColumnDisplayIndexChanged;
			d.ColumnHeaderMouseClick -= Dgv_ColumnHeaderMouseClick;
			if (_findPanel != null) _attached.TopPanel.Controls.Remove(_findPanel);
			if (_groupPanel != null) _attached.TopPanel.Controls.Remove(_groupPanel);
			if (_filterPanel != null) _attached.BottomPanel.Controls.Remove(_filterPanel);
			_attached = null;
		}

		public override void LayoutChanged()
		{
			_columnsDirty = true;
			base.LayoutChanged();
		}

		protected override void OnRowsChanged() { Sync(); }
		protected override void OnColumnsLayoutChanged() { _columnsDirty = true; Sync(); }
		protected override void OnOptionsChanged() { _columnsDirty = true; base.OnOptionsChanged(); Sync(); }

		/// <summary>Brings the DataGridView, panels and navigator in line with the view.</summary>
		private void Sync()
		{
			GridDataGridView d = Dgv;
			if (d == null || IsUpdating) return;
			_syncing = true;
			try
			{
				if (_columnsDirty) { BuildColumns(d); _columnsDirty = false; }
				ApplyOptions(d);
				int rows = d.Columns.Count == 0 ? 0 : RowCount + FilterRowOffset;
				if (d.RowCount != rows) d.RowCount = rows;
				SyncCurrentCell();
				d.Invalidate();
				UpdatePanels();
				_attached.EmbeddedNavigator.UpdateButtons();
			}
			finally { _syncing = false; }
		}

		private void BuildColumns(GridDataGridView d)
		{
			HideEditor();
			d.Columns.Clear();
			foreach (GridColumn c in VisibleColumns)
			{
				bool check = c == CheckBoxSelectorColumn || c.ColumnEdit is RepositoryItemCheckEdit;
				DataGridViewColumn dc = check ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
				dc.Tag = c;
				dc.Name = c.Name.Length > 0 ? c.Name : c.FieldName;
				dc.HeaderText = c == CheckBoxSelectorColumn || !c.OptionsColumn.ShowCaption ? string.Empty : c.GetCaption();
				dc.Width = Math.Max(dc.MinimumWidth, c.Width);
				dc.SortMode = DataGridViewColumnSortMode.Programmatic;
				// This stub freezes only left-fixed columns, so FixedStyle.Right is stored but not
				// applied, unlike DevExpress, which pins such columns to the right edge.
				dc.Frozen = c.Fixed == FixedStyle.Left || c == CheckBoxSelectorColumn;
				dc.Resizable = OptionsCustomization.AllowColumnResizing && c.OptionsColumn.AllowSize ? DataGridViewTriState.True : DataGridViewTriState.False;
				dc.HeaderCell.SortGlyphDirection = c.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : c.SortOrder == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
				ApplyCellStyle(dc.DefaultCellStyle, c.AppearanceCell, c.DisplayFormat);
				ApplyCellStyle(dc.HeaderCell.Style, c.AppearanceHeader, null);
				dc.AutoSizeMode = OptionsView.ColumnAutoWidth && dc.Resizable != DataGridViewTriState.False && !dc.Frozen ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.None;
				if (dc.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill) dc.FillWeight = Math.Max(1, c.Width);
				d.Columns.Add(dc);
			}
		}

		private static void ApplyCellStyle(DataGridViewCellStyle style, AppearanceObject a, FormatInfo format)
		{
			if (a.HasFont) style.Font = a.GetFont(null);
			if (!a.ForeColor.IsEmpty) style.ForeColor = a.ForeColor;
			if (!a.BackColor.IsEmpty) style.BackColor = a.BackColor;
			TextOptions t = a.TextOptions;
			int h = t.HAlignment == HorzAlignment.Center ? 1 : t.HAlignment == HorzAlignment.Far ? 2 : 0;
			int v = t.VAlignment == VertAlignment.Top ? 0 : t.VAlignment == VertAlignment.Bottom ? 2 : 1;
			style.Alignment = (DataGridViewContentAlignment)(1 << (h + 4 * v));
			style.WrapMode = t.WordWrap == WordWrap.Wrap ? DataGridViewTriState.True : DataGridViewTriState.NotSet;
		}

		private void ApplyOptions(GridDataGridView d)
		{
			GridOptionsView o = OptionsView;
			d.ColumnHeadersVisible = o.ShowColumnHeaders;
			d.RowHeadersVisible = o.ShowIndicator;
			int w = _indicatorWidth > 0 ? _indicatorWidth : 30;
			if (d.RowHeadersWidth != w) d.RowHeadersWidth = Math.Max(4, w);
			d.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
			d.AllowUserToResizeColumns = OptionsCustomization.AllowColumnResizing;
			d.StandardTab = !OptionsNavigation.UseTabKey;
			bool h = o.ShowHorizontalLines != DefaultBoolean.False, v = o.ShowVerticalLines != DefaultBoolean.False;
			d.CellBorderStyle = h && v ? DataGridViewCellBorderStyle.Single : h ? DataGridViewCellBorderStyle.SingleHorizontal : v ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.None;
			d.AutoSizeRowsMode = o.RowAutoHeight ? DataGridViewAutoSizeRowsMode.DisplayedCells : DataGridViewAutoSizeRowsMode.None;
			if (Appearance.Row.HasFont) d.DefaultCellStyle.Font = Appearance.Row.GetFont(d.Font);
			if (Appearance.HeaderPanel.HasFont) d.ColumnHeadersDefaultCellStyle.Font = Appearance.HeaderPanel.GetFont(d.Font);
		}

		private void SyncCurrentCell()
		{
			GridDataGridView d = Dgv;
			if (d == null || d.Columns.Count == 0) return;
			int row = DgvRowOf(FocusedRowHandle);
			if (row < 0 || row >= d.RowCount) { if (d.CurrentCell != null) d.CurrentCell = null; return; }
			int col = d.CurrentCell != null ? d.CurrentCell.ColumnIndex : -1;
			if (FocusedColumn != null) foreach (DataGridViewColumn dc in d.Columns) if (dc.Tag == FocusedColumn) col = dc.Index;
			if (col < 0 || !d.Columns[col].Visible) col = 0;
			bool wasSyncing = _syncing;
			_syncing = true;
			try { if (d.CurrentCell == null || d.CurrentCell.RowIndex != row || d.CurrentCell.ColumnIndex != col) d.CurrentCell = d[col, row]; }
			catch (InvalidOperationException) { }
			finally { _syncing = wasSyncing; }
		}

		private int DgvRowOf(int rowHandle)
		{
			if (rowHandle == GridControl.AutoFilterRowHandle) return OptionsView.ShowAutoFilterRow ? 0 : -1;
			int vi = GetVisibleIndex(rowHandle);
			return vi < 0 ? -1 : vi + FilterRowOffset;
		}

		private int HandleOfDgvRow(int row)
		{
			if (OptionsView.ShowAutoFilterRow && row == 0) return GridControl.AutoFilterRowHandle;
			return GetVisibleRowHandle(row - FilterRowOffset);
		}

		private static GridColumn ColumnOf(DataGridView d, int index) { return index >= 0 && index < d.Columns.Count ? d.Columns[index].Tag as GridColumn : null; }

		#endregion

		#region Drawing

		private void Dgv_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			var d = (DataGridView)sender;
			int h = HandleOfDgvRow(e.RowIndex);
			GridColumn c = ColumnOf(d, e.ColumnIndex);
			if (c == null) return;
			bool check = d.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn;
			if (h == GridControl.AutoFilterRowHandle) e.Value = check ? null : GetAutoFilterText(c);
			else if (!IsDataRow(h)) e.Value = check ? (object)false : null;
			else if (c == CheckBoxSelectorColumn) e.Value = IsRowSelected(h);
			else
			{
				object v = GetRowCellValue(h, c);
				if (check) e.Value = c.ColumnEdit is RepositoryItemCheckEdit ce ? Equals(v, ce.ValueChecked) : true.Equals(v);
				else e.Value = GetDisplayText(c, v);
			}
		}

		private void Dgv_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			int h = HandleOfDgvRow(e.RowIndex);
			DataGridViewCellStyle s = e.CellStyle;
			if (h == GridControl.AutoFilterRowHandle)
			{
				s.BackColor = s.SelectionBackColor = SystemColors.Info;
				s.ForeColor = s.SelectionForeColor = SystemColors.InfoText;
				return;
			}
			if (IsGroupRow(h))
			{
				s.BackColor = s.SelectionBackColor = Appearance.GroupRow.BackColor.IsEmpty ? SystemColors.Control : Appearance.GroupRow.BackColor;
				return;
			}
			if (IsRowSelected(h))
			{
				s.BackColor = s.SelectionBackColor = Appearance.SelectedRow.BackColor.IsEmpty ? SystemColors.Highlight : Appearance.SelectedRow.BackColor;
				s.ForeColor = s.SelectionForeColor = SystemColors.HighlightText;
				return;
			}
			int vi = GetVisibleIndex(h);
			if (OptionsView.EnableAppearanceEvenRow && vi % 2 == 0 && !Appearance.EvenRow.BackColor.IsEmpty) s.BackColor = Appearance.EvenRow.BackColor;
			if (OptionsView.EnableAppearanceOddRow && vi % 2 == 1 && !Appearance.OddRow.BackColor.IsEmpty) s.BackColor = Appearance.OddRow.BackColor;
			// The focused row of a multi-select view that is not selected is only tinted.
			s.SelectionBackColor = ControlPaint.LightLight(SystemColors.Highlight);
			s.SelectionForeColor = s.ForeColor;
		}

		private void Dgv_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (e.RowIndex < 0) return;
			int h = HandleOfDgvRow(e.RowIndex);
			if (e.ColumnIndex < 0)
			{
				e.PaintBackground(e.ClipBounds, false);
				var info = new IndicatorObjectInfoArgs { ImageIndex = h == FocusedRowHandle ? 0 : -1, Bounds = e.CellBounds };
				var args = new RowIndicatorCustomDrawEventArgs(h, e.Graphics, info);
				if (h != GridControl.AutoFilterRowHandle) CustomDrawRowIndicator?.Invoke(this, args);
				if (!args.Handled)
				{
					Rectangle r = e.CellBounds;
					if (info.ImageIndex >= 0)
					{
						int cy = r.Y + r.Height / 2;
						e.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(r.X + 4, cy - 4), new Point(r.X + 8, cy), new Point(r.X + 4, cy + 4) });
					}
					if (info.DisplayText.Length > 0)
						TextRenderer.DrawText(e.Graphics, info.DisplayText, e.CellStyle.Font, new Rectangle(r.X + 2, r.Y, r.Width - 5, r.Height), SystemColors.ControlText,
							TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
				}
				e.Handled = true;
				return;
			}
			if (IsGroupRow(h))
			{
				e.PaintBackground(e.ClipBounds, false);
				e.Handled = true;
			}
		}

		private void Dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
			int h = HandleOfDgvRow(e.RowIndex);
			if (!IsGroupRow(h)) return;
			var d = (DataGridView)sender;
			Rectangle box = GroupButtonBounds(d, e.RowBounds, h);
			e.Graphics.FillRectangle(SystemBrushes.Window, box);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, box);
			int cy = box.Y + box.Height / 2, cx = box.X + box.Width / 2;
			e.Graphics.DrawLine(SystemPens.ControlText, box.X + 2, cy, box.Right - 2, cy);
			if (!GetRowExpanded(h)) e.Graphics.DrawLine(SystemPens.ControlText, cx, box.Y + 2, cx, box.Bottom - 2);
			Font f = Appearance.GroupRow.HasFont ? Appearance.GroupRow.GetFont(d.Font) : new Font(d.Font, FontStyle.Bold);
			var text = new Rectangle(box.Right + 4, e.RowBounds.Y, e.RowBounds.Right - box.Right - 4, e.RowBounds.Height);
			TextRenderer.DrawText(e.Graphics, GetGroupRowText(h), f, text, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
		}

		private Rectangle GroupButtonBounds(DataGridView d, Rectangle rowBounds, int rowHandle)
		{
			int x = (d.RowHeadersVisible ? d.RowHeadersWidth : 0) + 4 + GetRowLevel(rowHandle) * GroupIndent - d.HorizontalScrollingOffset;
			return new Rectangle(x, rowBounds.Y + (rowBounds.Height - 9) / 2, 9, 9);
		}

		public override void RefreshRow(int rowHandle)
		{
			GridDataGridView d = Dgv;
			int row = DgvRowOf(rowHandle);
			if (d != null && row >= 0 && row < d.RowCount) d.InvalidateRow(row);
		}

		protected override void OnFocusedRowChanged(int prev, int focused)
		{
			base.OnFocusedRowChanged(prev, focused);
			if (_syncing) return;
			SyncCurrentCell();
			RefreshRow(prev);
			RefreshRow(focused);
			_attached?.EmbeddedNavigator.UpdateButtons();
		}

		protected override void OnFocusedColumnChanged() { if (!_syncing) SyncCurrentCell(); }

		protected override void OnSelectionChanged(CollectionChangeAction action, int controllerRow)
		{
			base.OnSelectionChanged(action, controllerRow);
			Dgv?.Invalidate();
		}

		#endregion

		#region Input

		private void Dgv_CurrentCellChanged(object sender, EventArgs e)
		{
			if (_syncing) return;
			var d = (DataGridView)sender;
			if (d.CurrentCell == null) return;
			HideEditor();
			int h = HandleOfDgvRow(d.CurrentCell.RowIndex);
			_syncing = true;
			try
			{
				FocusedColumn = ColumnOf(d, d.CurrentCell.ColumnIndex);
				int prev = FocusedRowHandle;
				FocusedRowHandle = h;
				if (_keyboardNav && IsDataRow(h) && OptionsSelection.MultiSelect && !IsCheckBoxSelect && h != prev)
				{
					ClearSelection();
					SelectRow(h);
					_anchor = h;
				}
			}
			finally { _syncing = false; _keyboardNav = false; }
			d.Invalidate();
		}

		private void Dgv_Scroll(object sender, ScrollEventArgs e)
		{
			if (e.ScrollOrientation != ScrollOrientation.VerticalScroll) { HideEditor(); return; }
			HideEditor();
			int top = TopRowIndex;
			if (top != _topRow) { _topRow = top; TopRowChanged?.Invoke(this, EventArgs.Empty); }
		}

		private void Dgv_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			if (!_syncing && e.Column.Tag is GridColumn c) c.SetWidthCore(e.Column.Width);
		}

		private void Dgv_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
		{
			if (_syncing) return;
			var d = (DataGridView)sender;
			var order = new List<DataGridViewColumn>();
			foreach (DataGridViewColumn dc in d.Columns) order.Add(dc);
			order.Sort((a, b) => a.DisplayIndex.CompareTo(b.DisplayIndex));
			int i = 0;
			foreach (DataGridViewColumn dc in order)
				if (dc.Tag is GridColumn c && c != CheckBoxSelectorColumn) c.SetVisibleIndexCore(i++);
		}

		/// <summary>A header click sorts by the column; Ctrl clears its sorting, Shift adds it to the sorting.</summary>
		private void Dgv_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left) return;
			GridColumn c = ColumnOf((DataGridView)sender, e.ColumnIndex);
			if (c == null || c == CheckBoxSelectorColumn || !OptionsCustomization.AllowSort || !c.OptionsColumn.AllowSort) return;
			BeginUpdate();
			try
			{
				Keys mods = Control.ModifierKeys;
				if ((mods & Keys.Control) != 0) { c.SortOrder = ColumnSortOrder.None; }
				else
				{
					ColumnSortOrder next = c.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
					if ((mods & Keys.Shift) == 0) foreach (GridColumn o in Columns) if (o != c && o.GroupIndex < 0) o.SetSortCore(ColumnSortOrder.None, -1);
					c.SortOrder = next;
				}
			}
			finally { EndUpdate(); }
		}

		/// <summary>Handles a mouse press before the DataGridView does; true means it was fully handled.</summary>
		internal bool ProcessMouseDownBefore(DXMouseEventArgs e)
		{
			GridHitInfo hit = CalcHitInfo(e.Location);
			_clickedFocusedRow = FocusedRowHandle;
			_clickedFocusedColumn = FocusedColumn;
			if (e.Button == MouseButtons.Right)
			{
				if (hit.InColumn && OptionsMenu.EnableColumnMenu) { ShowGridMenu(GridMenuType.Column, hit, e.Location); return true; }
				if (hit.InGroupRow) { FocusedRowHandle = hit.RowHandle; return true; }
				return false;
			}
			if (e.Button != MouseButtons.Left) return false;
			if (hit.InGroupRow)
			{
				HideEditor();
				FocusedRowHandle = hit.RowHandle;
				if (hit.HitTest == GridHitTest.RowGroupButton) { if (GetRowExpanded(hit.RowHandle)) CollapseGroupRow(hit.RowHandle); else ExpandGroupRow(hit.RowHandle); }
				Dgv?.Focus();
				return true;
			}
			if (hit.InDataRow && hit.Column == CheckBoxSelectorColumn && hit.Column != null)
			{
				HideEditor();
				FocusedRowHandle = hit.RowHandle;
				if (IsRowSelected(hit.RowHandle)) UnselectRow(hit.RowHandle); else SelectRow(hit.RowHandle);
				_anchor = hit.RowHandle;
				Dgv?.Focus();
				return true;
			}
			return false;
		}

		/// <summary>Applies selection, check toggling and editor opening after the DataGridView moved focus.</summary>
		internal void ProcessMouseDownAfter(DXMouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left) return;
			GridHitInfo hit = CalcHitInfo(e.Location);
			if (hit.RowHandle == GridControl.AutoFilterRowHandle && hit.Column != null && OptionsCustomization.AllowFilter)
			{
				FocusedRowHandle = hit.RowHandle;
				FocusedColumn = hit.Column;
				ShowEditor();
				return;
			}
			if (!hit.InDataRow) return;
			if (FocusedRowHandle != hit.RowHandle) FocusedRowHandle = hit.RowHandle;
			if (hit.Column != null) FocusedColumn = hit.Column;
			if (OptionsSelection.MultiSelect)
			{
				Keys mods = Control.ModifierKeys;
				if ((mods & Keys.Control) != 0) { if (IsRowSelected(hit.RowHandle)) UnselectRow(hit.RowHandle); else SelectRow(hit.RowHandle); _anchor = hit.RowHandle; }
				else if ((mods & Keys.Shift) != 0 && _anchor != GridControl.InvalidRowHandle) { ClearSelection(); SelectRange(_anchor, hit.RowHandle); }
				else { ClearSelection(); SelectRow(hit.RowHandle); _anchor = hit.RowHandle; }
			}
			if (hit.Column == null || !CanEditColumn(hit.Column)) return;
			if (hit.Column.ColumnEdit is RepositoryItemCheckEdit ce)
			{
				object v = GetRowCellValue(hit.RowHandle, hit.Column);
				SetRowCellValue(hit.RowHandle, hit.Column, Equals(v, ce.ValueChecked) ? ce.ValueUnchecked : ce.ValueChecked);
			}
			else if (_clickedFocusedRow == hit.RowHandle && _clickedFocusedColumn == hit.Column) ShowEditor();
		}

		internal void ProcessDoubleClick(DXMouseEventArgs e)
		{
			GridHitInfo hit = CalcHitInfo(e.Location);
			if (hit.InGroupRow && hit.HitTest != GridHitTest.RowGroupButton)
			{
				if (GetRowExpanded(hit.RowHandle)) CollapseGroupRow(hit.RowHandle); else ExpandGroupRow(hit.RowHandle);
				e.Handled = true;
			}
			else if (hit.InDataRow && hit.Column != null && CanEditColumn(hit.Column) && !(hit.Column.ColumnEdit is RepositoryItemCheckEdit)) ShowEditor();
		}

		internal void ProcessKey(KeyEventArgs e)
		{
			int h = FocusedRowHandle;
			switch (e.KeyCode)
			{
				case Keys.Space:
					if (OptionsSelection.MultiSelect && IsDataRow(h) && (IsCheckBoxSelect || e.Control))
					{
						if (IsRowSelected(h)) UnselectRow(h); else SelectRow(h);
						e.Handled = true;
					}
					break;
				case Keys.A:
					if (e.Control && OptionsSelection.MultiSelect) { SelectAll(); e.Handled = true; }
					break;
				case Keys.Enter:
				case Keys.F2:
					if ((IsDataRow(h) || h == GridControl.AutoFilterRowHandle) && FocusedColumn != null && (h < 0 || CanEditColumn(FocusedColumn))) { ShowEditor(); e.Handled = true; }
					break;
				case Keys.Left:
				case Keys.Right:
					if (IsGroupRow(h)) { if (e.KeyCode == Keys.Left) CollapseGroupRow(h); else ExpandGroupRow(h); e.Handled = true; }
					break;
				case Keys.Up:
				case Keys.Down:
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.Home:
				case Keys.End:
					_keyboardNav = !e.Control;
					break;
			}
		}

		#endregion

		#region Editing

		private bool CanEditColumn(GridColumn column)
		{
			return column != CheckBoxSelectorColumn && OptionsBehavior.Editable && !OptionsBehavior.ReadOnly && column.OptionsColumn.AllowEdit && !column.OptionsColumn.ReadOnly;
		}

		/// <summary>Opens an editor over the focused cell.</summary>
		public void ShowEditor()
		{
			GridDataGridView d = Dgv;
			if (_editor != null || d == null) return;
			int h = FocusedRowHandle;
			GridColumn c = FocusedColumn;
			bool filterRow = h == GridControl.AutoFilterRowHandle;
			if (c == null || c == CheckBoxSelectorColumn || (!filterRow && (!IsDataRow(h) || !CanEditColumn(c)))) return;
			int row = DgvRowOf(h), col = -1;
			foreach (DataGridViewColumn dc in d.Columns) if (dc.Tag == c) col = dc.Index;
			if (row < 0 || col < 0) return;
			// This stub always uses a plain text editor in the auto filter row, whereas DevExpress
			// gives that row an editor that matches the column's editor, such as a check box or a
			// date editor.
			RepositoryItem item = filterRow || c.ColumnEdit == null || c.ColumnEdit is RepositoryItemCheckEdit ? new RepositoryItemTextEdit() : c.ColumnEdit;
			BaseEdit editor = item.CreateEditor();
			if (editor == null) return;
			editor.BorderStyle = XtraEditors.Controls.BorderStyles.NoBorder;
			editor.EditValue = filterRow ? GetAutoFilterText(c) : GetRowCellValue(h, c);
			editor.IsModified = false;
			Rectangle r = d.GetCellDisplayRectangle(col, row, false);
			editor.Bounds = r;
			_editor = editor;
			_editorRow = h;
			_editorColumn = c;
			editor.KeyDown += Editor_KeyDown;
			editor.Leave += Editor_Leave;
			if (filterRow) editor.EditValueChanged += (s, e) => SetAutoFilterText(c, Convert.ToString(((BaseEdit)s).EditValue));
			d.Controls.Add(editor);
			editor.Focus();
			if (editor is TextEdit te) te.SelectAll();
			ShownEditor?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Writes the editor's value into the cell.</summary>
		public bool PostEditor()
		{
			if (_editor == null || _editorRow == GridControl.AutoFilterRowHandle) return true;
			if (!_editor.IsModified) return true;
			if (!_editor.DoValidate()) return false;
			SetRowCellValue(_editorRow, _editorColumn, _editor.EditValue);
			_editor.IsModified = false;
			return true;
		}

		/// <summary>Posts the value and closes the editor.</summary>
		public void CloseEditor()
		{
			if (_editor != null && PostEditor()) HideEditor();
		}

		/// <summary>Closes the editor without posting its value.</summary>
		public void HideEditor()
		{
			BaseEdit editor = _editor;
			if (editor == null) return;
			_editor = null;
			editor.KeyDown -= Editor_KeyDown;
			editor.Leave -= Editor_Leave;
			bool hadFocus = editor.ContainsFocus;
			editor.Parent?.Controls.Remove(editor);
			editor.Dispose();
			if (hadFocus) Dgv?.Focus();
		}

		private void Editor_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter && !(sender is MemoEdit)) { CloseEditor(); e.Handled = true; }
			else if (e.KeyCode == Keys.Escape) { HideEditor(); e.Handled = true; }
		}

		private void Editor_Leave(object sender, EventArgs e)
		{
			if (sender == _editor) ((Control)sender).BeginInvoke((Action)(() => { if (sender == _editor) CloseEditor(); }));
		}

		#endregion

		#region Hit testing and view info

		/// <summary>What lies under a point given in the grid control's coordinates.</summary>
		public GridHitInfo CalcHitInfo(Point point)
		{
			var hit = new GridHitInfo();
			GridDataGridView d = Dgv;
			if (d == null) return hit;
			if (!d.Bounds.Contains(point))
			{
				if (_groupPanel != null && _groupPanel.Visible && _groupPanel.RectangleToScreen(_groupPanel.ClientRectangle).Contains(_attached.PointToScreen(point))) hit.HitTest = GridHitTest.GroupPanel;
				else if (_findPanel != null && _findPanel.Visible && _findPanel.RectangleToScreen(_findPanel.ClientRectangle).Contains(_attached.PointToScreen(point))) hit.HitTest = GridHitTest.FindPanel;
				else if (_filterPanel != null && _filterPanel.Visible && _filterPanel.RectangleToScreen(_filterPanel.ClientRectangle).Contains(_attached.PointToScreen(point))) hit.HitTest = GridHitTest.FilterPanel;
				return hit;
			}
			var p = new Point(point.X - d.Left, point.Y - d.Top);
			DataGridView.HitTestInfo t = d.HitTest(p.X, p.Y);
			switch (t.Type)
			{
				case DataGridViewHitTestType.Cell:
					hit.RowHandle = HandleOfDgvRow(t.RowIndex);
					if (IsGroupRow(hit.RowHandle))
					{
						Rectangle rb = d.GetRowDisplayRectangle(t.RowIndex, false);
						Rectangle box = GroupButtonBounds(d, rb, hit.RowHandle);
						box.Inflate(3, 3);
						hit.HitTest = box.Contains(p) ? GridHitTest.RowGroupButton : GridHitTest.Row;
					}
					else
					{
						hit.Column = ColumnOf(d, t.ColumnIndex);
						hit.HitTest = GridHitTest.RowCell;
					}
					break;
				case DataGridViewHitTestType.RowHeader:
					hit.RowHandle = HandleOfDgvRow(t.RowIndex);
					hit.HitTest = GridHitTest.RowIndicator;
					break;
				case DataGridViewHitTestType.ColumnHeader:
					hit.Column = ColumnOf(d, t.ColumnIndex);
					hit.HitTest = GridHitTest.Column;
					break;
				case DataGridViewHitTestType.HorizontalScrollBar: hit.HitTest = GridHitTest.HScrollBar; break;
				case DataGridViewHitTestType.VerticalScrollBar: hit.HitTest = GridHitTest.VScrollBar; break;
				case DataGridViewHitTestType.None:
					int headerBottom = d.ColumnHeadersVisible ? d.ColumnHeadersHeight : 0;
					if (p.Y > headerBottom) hit.HitTest = GridHitTest.EmptyRow;
					break;
			}
			return hit;
		}

		/// <summary>The first row shown below the headers (found by hit testing, which follows the actual scroll position).</summary>
		private static int FirstShownRow(DataGridView d)
		{
			int y = (d.ColumnHeadersVisible ? d.ColumnHeadersHeight : 0) + 1;
			int x = d.RowHeadersVisible ? 1 : Math.Min(d.Width - 1, 2);
			DataGridView.HitTestInfo t = d.HitTest(x, y);
			return t.RowIndex >= 0 ? t.RowIndex : Math.Max(0, d.FirstDisplayedScrollingRowIndex);
		}

		/// <summary>The rows shown at the moment and their heights.</summary>
		public object GetViewInfo()
		{
			var info = new GridViewInfo();
			GridDataGridView d = Dgv;
			if (d == null || d.RowCount == 0) return info;
			int top = d.ColumnHeadersVisible ? d.ColumnHeadersHeight : 0;
			int frozen = OptionsView.ShowAutoFilterRow ? d.Rows[0].Height : 0;
			int room = d.ClientSize.Height - top - frozen - d.HorizontalBarHeight;
			int height = 0, y = top + frozen;
			for (int i = Math.Max(FilterRowOffset, FirstShownRow(d)); i < d.RowCount && height < room; i++)
			{
				int h = d.Rows[i].Height;
				info.RowsInfo.Add(new GridRowInfo(HandleOfDgvRow(i), new Rectangle(0, y, d.ClientSize.Width, h)));
				height += h;
				y += h;
			}
			info.RowsLoadInfo.MaxRowsHeight = room;
			info.RowsLoadInfo.ResultRowsHeight = height;
			info.RowsLoadInfo.ResultRowCount = info.RowsInfo.Count;
			return info;
		}

		/// <summary>The visible index of the first row shown.</summary>
		public int TopRowIndex
		{
			get { GridDataGridView d = Dgv; return d == null || d.RowCount == 0 ? 0 : Math.Max(0, FirstShownRow(d) - FilterRowOffset); }
			set
			{
				GridDataGridView d = Dgv;
				if (d == null || d.RowCount == 0) return;
				int row = Math.Max(FilterRowOffset, Math.Min(d.RowCount - 1, value + FilterRowOffset));
				try { d.FirstDisplayedScrollingRowIndex = row; } catch (InvalidOperationException) { }
				int top = TopRowIndex;
				if (top != _topRow) { _topRow = top; TopRowChanged?.Invoke(this, EventArgs.Empty); }
			}
		}

		#endregion

		#region Panels and menus

		/// <summary>Creates the find panel shown above the rows.</summary>
		protected virtual FindControl CreateFindPanel(object findPanelProperties) { return new FindControl(this, findPanelProperties); }

		public bool IsFindPanelVisible { get { return _findPanel != null && _findPanel.Visible; } }

		public void ShowFindPanel()
		{
			if (!OptionsFind.AllowFindPanel || _attached == null) return;
			if (_findPanel == null)
			{
				_findPanel = CreateFindPanel(null);
				_findPanel.Dock = DockStyle.Top;
			}
			if (_findPanel.Parent != _attached.TopPanel) _attached.TopPanel.Controls.Add(_findPanel);
			_findPanel.Visible = true;
			_findPanel.FocusFindEdit();
		}

		public void HideFindPanel()
		{
			if (_findPanel == null || OptionsFind.AlwaysVisible && OptionsFind.AllowFindPanel) return;
			_findPanel.Visible = false;
			ApplyFindFilter(string.Empty);
		}

		private void UpdatePanels()
		{
			if (_attached == null) return;
			if (OptionsFind.AlwaysVisible && OptionsFind.AllowFindPanel && !IsFindPanelVisible) ShowFindPanel();
			if (!OptionsFind.AllowFindPanel && _findPanel != null && _findPanel.Visible) { _findPanel.Visible = false; ApplyFindFilter(string.Empty); }
			bool showGroup = OptionsView.ShowGroupPanel;
			if (showGroup && _groupPanel == null)
			{
				_groupPanel = new Label { Dock = DockStyle.Top, Height = 28, TextAlign = ContentAlignment.MiddleLeft, BackColor = SystemColors.ControlDark, ForeColor = SystemColors.ControlLightLight, Padding = new Padding(6, 0, 0, 0) };
				_groupPanel.MouseDown += GroupPanel_MouseDown;
			}
			if (_groupPanel != null)
			{
				if (showGroup && _groupPanel.Parent != _attached.TopPanel) _attached.TopPanel.Controls.Add(_groupPanel);
				_groupPanel.Visible = showGroup;
				var names = new List<string>();
				foreach (GridColumn c in GroupedColumns) names.Add("[" + c.GetCaption() + "]");
				// This stub does not let column headers be dragged into the group panel, whereas
				// DevExpress accepts dragged headers there, and its panel prompts for that.
				_groupPanel.Text = names.Count == 0 ? "Right-click a column header and choose Group By This Column" : string.Join(" \u25b8 ", names);
				if (Appearance.GroupPanel.HasFont) _groupPanel.Font = Appearance.GroupPanel.GetFont(_groupPanel.Font);
			}
			string filter = GetFilterDisplayText();
			ShowFilterPanelMode mode = OptionsView.ShowFilterPanelMode;
			bool showFilter = mode == ShowFilterPanelMode.ShowAlways || (mode == ShowFilterPanelMode.Default && filter.Length > 0);
			if (showFilter && _filterPanel == null)
			{
				// This stub's filter panel shows only the filter text and a Clear link, whereas
				// the DevExpress filter panel also has a check box that turns the filter on or off
				// and a button that opens the filter editor.
				_filterPanel = new Panel { Dock = DockStyle.Bottom, Height = 24 };
				var clear = new LinkLabel { Text = "Clear", Dock = DockStyle.Right, AutoSize = true, TextAlign = ContentAlignment.MiddleRight };
				clear.LinkClicked += (s, e) => ClearColumnsFilter();
				_filterText = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
				_filterPanel.Controls.Add(_filterText);
				_filterPanel.Controls.Add(clear);
			}
			if (_filterPanel != null)
			{
				if (showFilter && _filterPanel.Parent != _attached.BottomPanel) _attached.BottomPanel.Controls.Add(_filterPanel);
				_filterPanel.Visible = showFilter;
				_filterText.Text = filter;
				if (Appearance.FilterPanel.HasFont) _filterText.Font = Appearance.FilterPanel.GetFont(_filterText.Font);
			}
		}

		private void GroupPanel_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right || !OptionsMenu.EnableGroupPanelMenu) return;
			Point p = _attached.PointToClient(_groupPanel.PointToScreen(e.Location));
			var hit = new GridHitInfo { HitTest = GridHitTest.GroupPanel };
			ShowGridMenu(GridMenuType.Group, hit, p);
		}

		/// <summary>Builds the standard menu, lets PopupMenuShowing change it and shows it.</summary>
		private void ShowGridMenu(GridMenuType type, GridHitInfo hit, Point p)
		{
			GridViewMenu menu = type == GridMenuType.Group ? (GridViewMenu)new GridViewGroupPanelMenu(this) : new GridViewColumnMenu(this);
			menu.Init(hit.Column);
			var e = new PopupMenuShowingEventArgs(type, menu, hit);
			PopupMenuShowing?.Invoke(this, e);
			if (!e.Allow || e.Menu == null) return;
			if (e.Menu is GridViewMenu gm) gm.Show(p);
			else e.Menu.ShowMenu(_attached, p);
		}

		#endregion

		#region Layout persistence

		/// <summary>Stores column order, widths, visibility, sorting and grouping, and the view's panel options, under a registry key.</summary>
		public void SaveLayoutToRegistry(string path)
		{
			// This stub writes its own plain-text line format that holds only these fields,
			// whereas DevExpress stores a richer layout that also includes the active filter, so
			// neither can read the layouts the other saves.
			var sb = new StringBuilder();
			foreach (GridColumn c in Columns)
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0}|{1}|{2}|{3}|{4}|{5}\n", c.Name.Length > 0 ? c.Name : c.FieldName, c.VisibleIndex, c.Width, (int)c.SortOrder, c.SortIndex, c.GroupIndex);
			Registry.SetValue(path, "Columns", sb.ToString());
			Registry.SetValue(path, "Options", string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}|{3}",
				OptionsView.ShowAutoFilterRow, OptionsView.ShowGroupPanel, IsFindPanelVisible, OptionsView.ColumnAutoWidth));
		}

		/// <summary>Restores what SaveLayoutToRegistry stored; nothing changes when the key holds no layout.</summary>
		public void RestoreLayoutFromRegistry(string path)
		{
			string columns = Registry.GetValue(path, "Columns", null) as string;
			string options = Registry.GetValue(path, "Options", null) as string;
			if (columns == null) return;
			BeginUpdate();
			try
			{
				foreach (string line in columns.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
				{
					string[] f = line.Split('|');
					if (f.Length < 6) continue;
					GridColumn c = Columns.ColumnByName(f[0]) ?? Columns.ColumnByFieldName(f[0]);
					if (c == null) continue;
					int vi, w, so, si, gi;
					if (!int.TryParse(f[1], out vi) || !int.TryParse(f[2], out w) || !int.TryParse(f[3], out so) || !int.TryParse(f[4], out si) || !int.TryParse(f[5], out gi)) continue;
					c.SetVisibleIndexCore(vi);
					c.SetWidthCore(Math.Max(1, w));
					c.SetSortCore((ColumnSortOrder)so, si);
					c.SetGroupIndexCore(gi);
				}
				if (options != null)
				{
					string[] o = options.Split('|');
					bool b;
					if (o.Length > 0 && bool.TryParse(o[0], out b)) OptionsView.ShowAutoFilterRow = b;
					if (o.Length > 1 && bool.TryParse(o[1], out b)) OptionsView.ShowGroupPanel = b;
					if (o.Length > 2 && bool.TryParse(o[2], out b)) { if (b) ShowFindPanel(); else HideFindPanel(); }
					if (o.Length > 3 && bool.TryParse(o[3], out b)) OptionsView.ColumnAutoWidth = b;
				}
			}
			finally { EndUpdate(); }
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing) { OnDisconnected(); _findPanel?.Dispose(); _groupPanel?.Dispose(); _filterPanel?.Dispose(); }
			base.Dispose(disposing);
		}
	}
}
