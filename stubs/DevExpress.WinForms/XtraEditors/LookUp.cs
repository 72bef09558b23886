// Stand-in for DevExpress WinForms: lookup editors that pick a record from a grid in their drop-down
// (with a search box in the search variant), and the search control.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;

namespace DevExpress.XtraEditors.Repository
{
	/// <summary>Settings of a grid lookup: the records, the fields shown and stored, and the grid view of the drop-down.</summary>
	public class RepositoryItemGridLookUpEditBase : RepositoryItemPopupBase
	{
		private GridView _view;
		private object _dataSource;

		public RepositoryItemGridLookUpEditBase()
		{
			LookUpGrid = new GridControl { Name = "gridControl" };
			View = new GridView();
		}

		public override string EditorTypeName { get { return "GridLookUpEditBase"; } }

		/// <summary>The grid shown in the drop-down.</summary>
		internal GridControl LookUpGrid { get; private set; }

		public string DisplayMember { get; set; } = string.Empty;
		public string ValueMember { get; set; } = string.Empty;

		public object DataSource
		{
			get { return _dataSource; }
			set { _dataSource = value; LookUpGrid.DataSource = value; OnPropertiesChanged(); }
		}

		/// <summary>The view of the drop-down grid.</summary>
		public GridView View
		{
			get { return _view; }
			set
			{
				if (value == null || value == _view) return;
				_view = value;
				_view.GridControl = LookUpGrid;
				LookUpGrid.MainView = _view;
			}
		}

		/// <summary>The value stored for a record of the data source.</summary>
		internal object GetRowValue(int dataSourceIndex, string member)
		{
			IList list = GridDataHelper.ResolveList(_dataSource, string.Empty);
			if (list == null || dataSourceIndex < 0 || dataSourceIndex >= list.Count) return null;
			if (string.IsNullOrEmpty(member)) return list[dataSourceIndex];
			PropertyDescriptor p = GridDataHelper.GetItemProperties(list).Find(member, true);
			return p?.GetValue(list[dataSourceIndex]);
		}

		/// <summary>The index of the first record whose member equals the value, or -1.</summary>
		internal int FindRecord(string member, object value)
		{
			IList list = GridDataHelper.ResolveList(_dataSource, string.Empty);
			if (list == null || value == null) return -1;
			for (int i = 0; i < list.Count; i++) if (Equals(GetRowValue(i, member), value)) return i;
			return -1;
		}

		public override string GetDisplayText(object editValue)
		{
			int i = FindRecord(ValueMember, editValue);
			if (i < 0) return editValue == null || editValue is DBNull ? NullText ?? string.Empty : Convert.ToString(editValue);
			return Convert.ToString(GetRowValue(i, DisplayMember));
		}
	}

	public class RepositoryItemGridLookUpEdit : RepositoryItemGridLookUpEditBase
	{
		public override string EditorTypeName { get { return "GridLookUpEdit"; } }
	}

	public class RepositoryItemSearchLookUpEdit : RepositoryItemGridLookUpEditBase
	{
		public override string EditorTypeName { get { return "SearchLookUpEdit"; } }
		public bool ShowClearButton { get; set; } = true;
	}

	public class RepositoryItemSearchControl : RepositoryItemButtonEdit
	{
		public override string EditorTypeName { get { return "SearchControl"; } }
		protected override ButtonPredefines DefaultButtonKind { get { return ButtonPredefines.Clear; } }
		/// <summary>Milliseconds of quiet typing before the client is filtered.</summary>
		public int FindDelay { get; set; } = 1000;
	}
}

namespace DevExpress.XtraEditors.Popup
{
	/// <summary>The drop-down of a grid lookup: the lookup's grid. A click on a record or Enter picks it.</summary>
	public class PopupGridLookUpEditForm : PopupBaseForm
	{
		public PopupGridLookUpEditForm(GridLookUpEditBase ownerEdit) : base(ownerEdit)
		{
			MinimumSize = new Size(120, 80);
			Grid = ownerEdit.Properties.LookUpGrid;
			Grid.Dock = DockStyle.Fill;
			Grid.Grid.CellMouseClick += (s, e) =>
			{
				if (e.Button == MouseButtons.Left && e.RowIndex >= 0 && View.IsDataRow(View.FocusedRowHandle)) OwnerEdit.ClosePopup(PopupCloseMode.Normal);
			};
			AddGrid();
		}

		protected GridControl Grid { get; private set; }

		private GridView View { get { return ((GridLookUpEditBase)OwnerEdit).Properties.View; } }

		/// <summary>Places the grid in the window.</summary>
		protected virtual void AddGrid() { Controls.Add(Grid); }

		public override void ShowPopupForm()
		{
			var edit = (GridLookUpEditBase)OwnerEdit;
			int record = edit.Properties.FindRecord(edit.Properties.ValueMember, edit.EditValue);
			int h = record >= 0 ? View.GetRowHandle(record) : GridControl.InvalidRowHandle;
			if (h != GridControl.InvalidRowHandle) View.FocusedRowHandle = h;
		}

		public override object ResultValue
		{
			get
			{
				var edit = (GridLookUpEditBase)OwnerEdit;
				int record = View.GetDataSourceRowIndex(View.FocusedRowHandle);
				return record >= 0 ? edit.Properties.GetRowValue(record, edit.Properties.ValueMember) : edit.EditValue;
			}
		}

		protected internal override Size CalcFormSize() { return new Size(Math.Max(OwnerEdit.Width, 400), 300); }

		protected override void OnShown(EventArgs e) { base.OnShown(e); Grid.Grid.Focus(); }
	}

	/// <summary>The drop-down of a search lookup: a find box and button above the grid, in layout control "lc".</summary>
	public class PopupSearchLookUpEditForm : PopupGridLookUpEditForm
	{
		public PopupSearchLookUpEditForm(SearchLookUpEdit ownerEdit) : base(ownerEdit) { }

		protected override void AddGrid()
		{
			var lc = new LayoutControl { Name = "lc", Dock = DockStyle.Fill, BackColor = SystemColors.Control };
			var teFind = new TextEdit { Name = "teFind" };
			var btFind = new SimpleButton { Name = "btFind", Text = "Find", Width = 70, Height = 24 };
			var findGroup = lc.Root.AddGroup();
			findGroup.LayoutType = XtraLayout.Utils.LayoutType.Horizontal;
			findGroup.Add(new LayoutControlItem(lc, teFind) { TextVisible = false });
			findGroup.Add(new LayoutControlItem(lc, btFind) { TextVisible = false });
			lc.Root.Add(new LayoutControlItem(lc, Grid) { TextVisible = false });
			var view = (GridView)Grid.MainView;
			teFind.EditValueChanged += (s, e) => view.ApplyFindFilter(teFind.Text);
			btFind.Click += (s, e) => view.ApplyFindFilter(teFind.Text);
			Controls.Add(lc);
		}
	}
}

namespace DevExpress.XtraEditors
{
	/// <summary>Base of the grid lookups. EditValue is the ValueMember of the picked record; the text shows its DisplayMember.</summary>
	public class GridLookUpEditBase : PopupBaseEdit
	{
		public GridLookUpEditBase() { }

		public override string EditorTypeName { get { return "GridLookUpEditBase"; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemGridLookUpEditBase Properties { get { return (RepositoryItemGridLookUpEditBase)base.Properties; } }

		protected override bool IsTextReadOnly { get { return true; } }

		protected override string FormatEditValue(object value) { return Properties.GetDisplayText(value); }

		/// <summary>A text names the record whose DisplayMember equals it; other text clears the value.</summary>
		protected override object ParseEditText(string text)
		{
			int i = Properties.FindRecord(Properties.DisplayMember, text);
			return i >= 0 ? Properties.GetRowValue(i, Properties.ValueMember) : null;
		}

		protected override PopupBaseForm CreatePopupForm() { return new PopupGridLookUpEditForm(this); }
	}

	public class GridLookUpEdit : GridLookUpEditBase
	{
		public override string EditorTypeName { get { return "GridLookUpEdit"; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemGridLookUpEdit Properties { get { return (RepositoryItemGridLookUpEdit)base.Properties; } }
	}

	public class SearchLookUpEdit : GridLookUpEditBase
	{
		public override string EditorTypeName { get { return "SearchLookUpEdit"; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemSearchLookUpEdit Properties { get { return (RepositoryItemSearchLookUpEdit)base.Properties; } }

		protected override PopupBaseForm CreatePopupForm() { return new PopupSearchLookUpEditForm(this); }
	}

	/// <summary>A search box that filters the rows of its client grid after a pause in typing.</summary>
	public class SearchControl : ButtonEdit
	{
		private readonly Timer _timer = new Timer();

		public SearchControl()
		{
			_timer.Tick += (s, e) => { _timer.Stop(); ApplyFilter(); };
		}

		public override string EditorTypeName { get { return "SearchControl"; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemSearchControl Properties { get { return (RepositoryItemSearchControl)base.Properties; } }

		/// <summary>The grid control whose main view is filtered.</summary>
		public object Client { get; set; }

		protected override void OnEditValueChanged()
		{
			base.OnEditValueChanged();
			if (_timer == null) return;
			_timer.Stop();
			_timer.Interval = Math.Max(1, Properties.FindDelay);
			_timer.Start();
		}

		protected override void OnButtonClick(EditorButton button)
		{
			base.OnButtonClick(button);
			if (button.Kind == ButtonPredefines.Clear) { Text = string.Empty; _timer.Stop(); ApplyFilter(); }
		}

		private void ApplyFilter()
		{
			((Client as GridControl)?.MainView as ColumnView)?.ApplyFindFilter(Text);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) _timer.Dispose();
			base.Dispose(disposing);
		}
	}
}
