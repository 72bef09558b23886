// Stand-in for DevExpress WinForms: the grid's column and group panel menus, their captions and
// images, and the find panel.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Localization
{
	public enum GridStringId
	{
		MenuColumnSortAscending, MenuColumnSortDescending, MenuColumnClearSorting, MenuColumnGroup, MenuColumnUnGroup,
		MenuGroupPanelShow, MenuGroupPanelHide, MenuColumnRemoveColumn, MenuColumnBestFit, MenuColumnBestFitAllColumns,
		MenuClearGrouping, MenuShowSearchPanel, MenuHideSearchPanel, MenuColumnAutoFilterRowShow, MenuColumnAutoFilterRowHide,
		MenuGroupPanelFullExpand, MenuGroupPanelFullCollapse, MenuGroupPanelClearGrouping
	}

	/// <summary>The captions of the grid's menu commands.</summary>
	public static class GridLocalizer
	{
		/// <summary>
		/// GetString returns fixed English captions, and for an id with no case it returns the enum
		/// member's name. In DevExpress, GetString reads from the active localizer
		/// (GridLocalizer.Active), so assigning a custom localizer there replaces the text. This
		/// stub has no such localizer.
		/// </summary>
		public static string GetString(GridStringId id)
		{
			switch (id)
			{
				case GridStringId.MenuColumnSortAscending: return "Sort Ascending";
				case GridStringId.MenuColumnSortDescending: return "Sort Descending";
				case GridStringId.MenuColumnClearSorting: return "Clear Sorting";
				case GridStringId.MenuColumnGroup: return "Group By This Column";
				case GridStringId.MenuColumnUnGroup: return "UnGroup";
				case GridStringId.MenuGroupPanelShow: return "Show Group By Box";
				case GridStringId.MenuGroupPanelHide: return "Hide Group By Box";
				case GridStringId.MenuColumnRemoveColumn: return "Hide This Column";
				case GridStringId.MenuColumnBestFit: return "Best Fit";
				case GridStringId.MenuColumnBestFitAllColumns: return "Best Fit (all columns)";
				case GridStringId.MenuClearGrouping: return "Clear Grouping";
				case GridStringId.MenuShowSearchPanel: return "Show Find Panel";
				case GridStringId.MenuHideSearchPanel: return "Hide Find Panel";
				case GridStringId.MenuColumnAutoFilterRowShow: return "Show Auto Filter Row";
				case GridStringId.MenuColumnAutoFilterRowHide: return "Hide Auto Filter Row";
				case GridStringId.MenuGroupPanelFullExpand: return "Full Expand";
				case GridStringId.MenuGroupPanelFullCollapse: return "Full Collapse";
				case GridStringId.MenuGroupPanelClearGrouping: return "Clear Grouping";
			}
			return id.ToString();
		}
	}
}

namespace DevExpress.XtraGrid.Menu
{
	/// <summary>The images of the grid menus: plain placeholder glyphs.</summary>
	public static class GridMenuImages
	{
		private static ImageCollection _column, _groupPanel, _groupPanelLarge;

		public static ImageCollection Column { get { return _column ?? (_column = Make(16, 10)); } }
		public static ImageCollection GroupPanel { get { return _groupPanel ?? (_groupPanel = Make(16, 4)); } }
		public static ImageCollection GroupPanelLarge { get { return _groupPanelLarge ?? (_groupPanelLarge = Make(32, 4)); } }

		private static ImageCollection Make(int size, int count)
		{
			var c = new ImageCollection { ImageSize = new Size(size, size) };
			for (int i = 0; i < count; i++) c.Images.Add(new Bitmap(size, size));
			return c;
		}
	}

	/// <summary>A menu of a grid view. Init builds the items; each item carries its GridStringId in Tag.</summary>
	public class GridViewMenu : DXPopupMenu
	{
		public GridViewMenu(GridView view) { View = view; }

		public GridView View { get; private set; }
		protected GridColumn Column { get; private set; }

		public void Init(GridColumn column)
		{
			Column = column;
			Items.Clear();
			CreateItems();
		}

		protected virtual void CreateItems() { }

		/// <summary>Creates an item for a command; clicking it performs the command.</summary>
		protected DXMenuItem CreateMenuItem(GridStringId id, Image image, Image largeImage, bool beginGroup)
		{
			var item = new DXMenuItem(GridLocalizer.GetString(id)) { Tag = id, Image = image, BeginGroup = beginGroup };
			item.Click += (s, e) => Execute(id);
			return item;
		}

		protected DXMenuItem CreateMenuItem(GridStringId id, Image image, bool beginGroup) { return CreateMenuItem(id, image, null, beginGroup); }

		private void Execute(GridStringId id)
		{
			GridView v = View;
			GridColumn c = Column;
			switch (id)
			{
				case GridStringId.MenuColumnSortAscending:
				case GridStringId.MenuColumnSortDescending:
					if (c == null) return;
					v.BeginUpdate();
					foreach (GridColumn o in v.Columns) if (o != c && o.GroupIndex < 0) o.SortOrder = ColumnSortOrder.None;
					c.SortOrder = id == GridStringId.MenuColumnSortAscending ? ColumnSortOrder.Ascending : ColumnSortOrder.Descending;
					v.EndUpdate();
					break;
				case GridStringId.MenuColumnClearSorting: if (c != null) c.SortOrder = ColumnSortOrder.None; break;
				case GridStringId.MenuColumnGroup: c?.Group(); break;
				case GridStringId.MenuColumnUnGroup: c?.UnGroup(); break;
				case GridStringId.MenuGroupPanelShow: v.OptionsView.ShowGroupPanel = true; break;
				case GridStringId.MenuGroupPanelHide: v.OptionsView.ShowGroupPanel = false; break;
				case GridStringId.MenuColumnRemoveColumn: if (c != null) c.Visible = false; break;
				case GridStringId.MenuColumnBestFit: c?.BestFit(); break;
				case GridStringId.MenuColumnBestFitAllColumns: foreach (GridColumn o in v.VisibleColumns) o.BestFit(); break;
				case GridStringId.MenuClearGrouping:
				case GridStringId.MenuGroupPanelClearGrouping: v.ClearGrouping(); break;
				case GridStringId.MenuShowSearchPanel: v.ShowFindPanel(); break;
				case GridStringId.MenuHideSearchPanel: v.HideFindPanel(); break;
				case GridStringId.MenuColumnAutoFilterRowShow: v.OptionsView.ShowAutoFilterRow = true; break;
				case GridStringId.MenuColumnAutoFilterRowHide: v.OptionsView.ShowAutoFilterRow = false; break;
				case GridStringId.MenuGroupPanelFullExpand: v.ExpandAllGroups(); break;
				case GridStringId.MenuGroupPanelFullCollapse: v.CollapseAllGroups(); break;
			}
		}

		/// <summary>Shows the menu at a point of the grid control.</summary>
		public void Show(Point point) { ShowMenu(View.GridControl, point); }
	}

	/// <summary>The menu of a column header (or of the grid when no column is given).</summary>
	public class GridViewColumnMenu : GridViewMenu
	{
		public GridViewColumnMenu(GridView view) : base(view) { }

		protected override void CreateItems()
		{
			GridView v = View;
			GridColumn c = Column;
			ImageCollection img = GridMenuImages.Column;
			if (c != null && v.OptionsCustomization.AllowSort && c.OptionsColumn.AllowSort)
			{
				Items.Add(CreateMenuItem(GridStringId.MenuColumnSortAscending, img.GetImage(0), false));
				Items.Add(CreateMenuItem(GridStringId.MenuColumnSortDescending, img.GetImage(1), false));
				if (c.SortOrder != ColumnSortOrder.None) Items.Add(CreateMenuItem(GridStringId.MenuColumnClearSorting, null, false));
			}
			if (v.OptionsCustomization.AllowGroup)
			{
				if (c != null && c.OptionsColumn.AllowGroup)
					Items.Add(CreateMenuItem(c.GroupIndex >= 0 ? GridStringId.MenuColumnUnGroup : GridStringId.MenuColumnGroup, img.GetImage(2), true));
				if (v.GroupCount > 0) Items.Add(CreateMenuItem(GridStringId.MenuClearGrouping, null, c == null));
				Items.Add(CreateMenuItem(v.OptionsView.ShowGroupPanel ? GridStringId.MenuGroupPanelHide : GridStringId.MenuGroupPanelShow, img.GetImage(3), false));
			}
			if (c != null && c.OptionsColumn.AllowShowHide) Items.Add(CreateMenuItem(GridStringId.MenuColumnRemoveColumn, img.GetImage(4), true));
			if (c != null) Items.Add(CreateMenuItem(GridStringId.MenuColumnBestFit, img.GetImage(5), true));
			Items.Add(CreateMenuItem(GridStringId.MenuColumnBestFitAllColumns, null, c == null));
			if (v.OptionsCustomization.AllowFilter && v.OptionsMenu.ShowAutoFilterRowItem)
				Items.Add(CreateMenuItem(v.OptionsView.ShowAutoFilterRow ? GridStringId.MenuColumnAutoFilterRowHide : GridStringId.MenuColumnAutoFilterRowShow, img.GetImage(6), true));
			if (v.OptionsFind.AllowFindPanel && !v.OptionsFind.AlwaysVisible)
				Items.Add(CreateMenuItem(v.IsFindPanelVisible ? GridStringId.MenuHideSearchPanel : GridStringId.MenuShowSearchPanel, img.GetImage(7), false));
		}
	}

	/// <summary>The menu of the group panel.</summary>
	public class GridViewGroupPanelMenu : GridViewMenu
	{
		public GridViewGroupPanelMenu(GridView view) : base(view) { }

		protected override void CreateItems()
		{
			ImageCollection img = GridMenuImages.GroupPanel;
			Items.Add(CreateMenuItem(GridStringId.MenuGroupPanelFullExpand, img.GetImage(0), false));
			Items.Add(CreateMenuItem(GridStringId.MenuGroupPanelFullCollapse, img.GetImage(1), false));
			Items.Add(CreateMenuItem(GridStringId.MenuGroupPanelClearGrouping, img.GetImage(2), true));
			Items.Add(CreateMenuItem(GridStringId.MenuGroupPanelHide, img.GetImage(3), true));
		}
	}
}

namespace DevExpress.XtraGrid.Controls
{
	/// <summary>The find panel of a view: a search box that filters the rows after a pause in typing,
	/// with Find and Clear buttons and a close button.</summary>
	public class FindControl : Panel
	{
		private readonly Timer _timer = new Timer();

		public FindControl(ColumnView view, object properties)
		{
			View = view;
			Height = 32;
			Padding = new Padding(4);
			FindEdit = new TextEdit { Name = "teFind", Dock = DockStyle.Fill };
			FindButton = new SimpleButton { Name = "btFind", Text = "Find", Dock = DockStyle.Right, Width = 60 };
			ClearButton = new SimpleButton { Name = "btClear", Text = "Clear", Dock = DockStyle.Right, Width = 60 };
			CloseButton = new SimpleButton { Name = "btClose", Text = "\u00d7", Dock = DockStyle.Left, Width = 24 };
			Controls.Add(FindEdit);
			Controls.Add(FindButton);
			Controls.Add(ClearButton);
			Controls.Add(CloseButton);
			_timer.Interval = Math.Max(1, view.OptionsFind.FindDelay);
			_timer.Tick += (s, e) => ApplyFind();
			FindEdit.EditValueChanged += (s, e) => { _timer.Stop(); _timer.Start(); };
			FindEdit.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { ApplyFind(); e.Handled = true; } else if (e.KeyCode == Keys.Escape) { ClearFind(); e.Handled = true; } };
			FindButton.Click += (s, e) => ApplyFind();
			ClearButton.Click += (s, e) => ClearFind();
			CloseButton.Click += (s, e) => (view as GridView)?.HideFindPanel();
		}

		public ColumnView View { get; private set; }
		public TextEdit FindEdit { get; private set; }
		public SimpleButton FindButton { get; private set; }
		public SimpleButton ClearButton { get; private set; }
		public SimpleButton CloseButton { get; private set; }

		/// <summary>Filters the view by the text in the find box.</summary>
		public virtual void ApplyFind()
		{
			_timer.Stop();
			View.ApplyFindFilter(FindEdit.Text);
		}

		public virtual void ClearFind()
		{
			FindEdit.Text = string.Empty;
			ApplyFind();
		}

		internal void FocusFindEdit() { if (FindEdit.CanFocus) FindEdit.Focus(); }

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			CloseButton.Visible = !View.OptionsFind.AlwaysVisible;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) _timer.Dispose();
			base.Dispose(disposing);
		}
	}
}
