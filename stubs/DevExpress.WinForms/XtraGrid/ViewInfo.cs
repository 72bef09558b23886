// Stand-in for DevExpress WinForms: what lies under a point of a grid view, and which rows it shows.
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	public enum GridHitTest { None, Column, ColumnEdge, ColumnButton, GroupPanel, GroupPanelColumn, RowIndicator, RowCell, Row, RowEdge, RowGroupButton, EmptyRow, FilterPanel, FindPanel, VScrollBar, HScrollBar }

	public class GridHitInfo
	{
		internal GridHitInfo() { RowHandle = GridControl.InvalidRowHandle; }

		public GridHitTest HitTest { get; internal set; }
		public int RowHandle { get; internal set; }
		public GridColumn Column { get; internal set; }

		public bool InRow { get { return HitTest == GridHitTest.Row || HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowIndicator || HitTest == GridHitTest.RowEdge || HitTest == GridHitTest.RowGroupButton; } }
		public bool InRowCell { get { return HitTest == GridHitTest.RowCell; } }
		public bool InGroupRow { get { return InRow && RowHandle < 0 && RowHandle != GridControl.AutoFilterRowHandle && RowHandle != GridControl.InvalidRowHandle; } }
		public bool InDataRow { get { return InRow && RowHandle >= 0; } }
		public bool InColumn { get { return HitTest == GridHitTest.Column || HitTest == GridHitTest.ColumnEdge; } }
	}

	public class GridRowInfo
	{
		internal GridRowInfo(int rowHandle, Rectangle bounds) { RowHandle = rowHandle; Bounds = bounds; }
		public int RowHandle { get; private set; }
		public Rectangle Bounds { get; private set; }
	}

	/// <summary>Heights of the rows shown: the room for rows, the height they take and their count.</summary>
	public class GridRowsLoadInfo
	{
		public int MaxRowsHeight { get; internal set; }
		public int ResultRowsHeight { get; internal set; }
		public int ResultRowCount { get; internal set; }
	}

	/// <summary>The rows a grid view shows at the moment.</summary>
	public class GridViewInfo
	{
		internal GridViewInfo() { RowsInfo = new List<GridRowInfo>(); RowsLoadInfo = new GridRowsLoadInfo(); }
		public List<GridRowInfo> RowsInfo { get; private set; }
		public GridRowsLoadInfo RowsLoadInfo { get; private set; }
	}
}
