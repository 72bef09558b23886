// Stand-in for DevExpress WinForms: grid columns.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
	public enum FixedStyle { None, Left, Right }

	public class OptionsColumn
	{
		public bool AllowEdit { get; set; } = true;
		public bool AllowFocus { get; set; } = true;
		public bool AllowMove { get; set; } = true;
		public bool AllowShowHide { get; set; } = true;
		public bool AllowSize { get; set; } = true;
		public bool AllowSort { get; set; } = true;
		public bool AllowGroup { get; set; } = true;
		public bool ReadOnly { get; set; }
		public bool ShowCaption { get; set; } = true;
		public bool ShowInCustomizationForm { get; set; } = true;
	}

	/// <summary>A column of a grid view. Changes are passed to the view, which redraws.</summary>
	public class GridColumn : Component
	{
		private string _caption = string.Empty, _fieldName = string.Empty;
		private bool _visible;
		private int _visibleIndex = -1, _width = 75, _sortIndex = -1, _groupIndex = -1;
		private ColumnSortOrder _sortOrder;
		private FixedStyle _fixed;
		private RepositoryItem _columnEdit;

		public GridColumn()
		{
			OptionsColumn = new OptionsColumn();
			AppearanceCell = NewAppearance();
			AppearanceHeader = NewAppearance();
			DisplayFormat = new FormatInfo();
		}

		public ColumnView View { get; internal set; }

		public string Name { get; set; } = string.Empty;
		public OptionsColumn OptionsColumn { get; private set; }
		public AppearanceObject AppearanceCell { get; private set; }
		public AppearanceObject AppearanceHeader { get; private set; }
		public FormatInfo DisplayFormat { get; private set; }
		public UnboundColumnType UnboundType { get; set; }

		public string Caption { get { return _caption; } set { _caption = value ?? string.Empty; Changed(); } }
		public string FieldName { get { return _fieldName; } set { _fieldName = value ?? string.Empty; Changed(true); } }

		/// <summary>The caption, or the field name when no caption is set.</summary>
		public string GetCaption() { return _caption.Length > 0 ? _caption : _fieldName; }

		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible == value) return;
				_visible = value;
				if (value && _visibleIndex < 0) _visibleIndex = View != null ? View.NextVisibleIndex() : 0;
				if (!value) _visibleIndex = -1;
				Changed();
			}
		}

		/// <summary>The position among the visible columns; -1 hides the column.</summary>
		public int VisibleIndex
		{
			get { return _visibleIndex; }
			set
			{
				_visibleIndex = value;
				_visible = value >= 0;
				View?.OnColumnVisibleIndexChanged(this);
				Changed();
			}
		}

		/// <summary>
		/// Widths are only clamped to 1 in this stub, whereas DevExpress also keeps a column at
		/// least as wide as its MinWidth, a property this stub does not have.
		/// </summary>
		public int Width { get { return _width; } set { _width = Math.Max(1, value); Changed(); } }
		public FixedStyle Fixed { get { return _fixed; } set { _fixed = value; Changed(); } }
		public RepositoryItem ColumnEdit { get { return _columnEdit; } set { _columnEdit = value; Changed(); } }

		public ColumnSortOrder SortOrder
		{
			get { return _sortOrder; }
			set
			{
				_sortOrder = value;
				if (value == ColumnSortOrder.None) _sortIndex = -1;
				else if (_sortIndex < 0) _sortIndex = View != null ? View.NextSortIndex(this) : 0;
				Changed(true);
			}
		}

		/// <summary>The position among the sorted columns; -1 means not sorted.</summary>
		public int SortIndex
		{
			get { return _sortIndex; }
			set
			{
				_sortIndex = value;
				if (value < 0) _sortOrder = ColumnSortOrder.None;
				else if (_sortOrder == ColumnSortOrder.None) _sortOrder = ColumnSortOrder.Ascending;
				Changed(true);
			}
		}

		/// <summary>The position among the grouped columns; -1 means not grouped.</summary>
		public int GroupIndex
		{
			get { return _groupIndex; }
			set { View?.SetGroupIndex(this, value); }
		}

		internal void SetGroupIndexCore(int value) { _groupIndex = value; if (value >= 0 && _sortOrder == ColumnSortOrder.None) _sortOrder = ColumnSortOrder.Ascending; }
		internal void SetSortCore(ColumnSortOrder order, int index) { _sortOrder = order; _sortIndex = index; }
		internal void SetVisibleIndexCore(int index) { _visibleIndex = index; _visible = index >= 0; }
		internal void SetWidthCore(int width) { _width = width; }

		/// <summary>Groups the view by this column, after the columns already grouped.</summary>
		public void Group() { if (_groupIndex < 0) GroupIndex = View != null ? View.GroupCount : 0; }

		public void UnGroup() { GroupIndex = -1; }

		/// <summary>Sets the width that fits the caption and the values of the first rows.</summary>
		public void BestFit() { View?.BestFitColumn(this); }

		public bool IsUnbound { get { return UnboundType != UnboundColumnType.Bound; } }

		private void Changed(bool data = false) { View?.OnColumnChanged(this, data); }

		private AppearanceObject NewAppearance()
		{
			var a = new AppearanceObject();
			a.Changed += (s, e) => Changed();
			return a;
		}

		public override string ToString() { return GetCaption(); }
	}

	public class GridColumnCollection : Collection<GridColumn>
	{
		private readonly ColumnView _view;

		internal GridColumnCollection(ColumnView view) { _view = view; }

		/// <summary>The column with the given field name or, failing that, name.</summary>
		public GridColumn this[string fieldName]
		{
			get { return ColumnByFieldName(fieldName) ?? ColumnByName(fieldName); }
		}

		public GridColumn ColumnByFieldName(string fieldName)
		{
			foreach (GridColumn c in this) if (c.FieldName == fieldName) return c;
			return null;
		}

		public GridColumn ColumnByName(string name)
		{
			foreach (GridColumn c in this) if (c.Name == name) return c;
			return null;
		}

		/// <summary>Adds a new visible column.</summary>
		public GridColumn Add()
		{
			var c = new GridColumn();
			Add(c);
			c.Visible = true;
			return c;
		}

		/// <summary>Adds a hidden column bound to a field.</summary>
		public GridColumn AddField(string fieldName)
		{
			var c = new GridColumn { FieldName = fieldName, Name = "col" + fieldName };
			Add(c);
			return c;
		}

		public void AddRange(GridColumn[] columns) { _view.BeginUpdate(); try { foreach (var c in columns) Add(c); } finally { _view.EndUpdate(); } }

		protected override void InsertItem(int index, GridColumn item)
		{
			base.InsertItem(index, item);
			item.View = _view;
			_view.OnColumnsChanged();
		}

		protected override void RemoveItem(int index)
		{
			GridColumn c = this[index];
			base.RemoveItem(index);
			c.View = null;
			_view.OnColumnsChanged();
		}

		protected override void ClearItems()
		{
			foreach (var c in this) c.View = null;
			base.ClearItems();
			_view.OnColumnsChanged();
		}
	}
}
