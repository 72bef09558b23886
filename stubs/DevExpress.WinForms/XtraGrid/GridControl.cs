// Stand-in for DevExpress WinForms: the grid control. It hosts a WinForms DataGridView (in virtual
// mode) that its main view fills and draws, plus the find panel, group panel, filter panel and the
// record navigator around it.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
	public class ViewCollection : Collection<BaseView>
	{
		public void AddRange(BaseView[] views) { foreach (var v in views) if (!Contains(v)) Add(v); }
	}

	public class RepositoryItemCollection : Collection<RepositoryItem>
	{
		public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
	}

	public class NavigatorButton
	{
		private bool _visible = true, _enabled = true;
		internal event EventHandler Changed;
		public bool Visible { get { return _visible; } set { _visible = value; Changed?.Invoke(this, EventArgs.Empty); } }
		public bool Enabled { get { return _enabled; } set { _enabled = value; Changed?.Invoke(this, EventArgs.Empty); } }
	}

	/// <summary>
	/// This stub has nine buttons, whereas the DevExpress navigator also has PrevPage and NextPage
	/// buttons.
	/// </summary>
	public class NavigatorButtons
	{
		internal NavigatorButtons(EventHandler changed)
		{
			NavigatorButton[] all = { First = new NavigatorButton(), Prev = new NavigatorButton(), Next = new NavigatorButton(), Last = new NavigatorButton(),
				Append = new NavigatorButton(), Remove = new NavigatorButton(), Edit = new NavigatorButton(), EndEdit = new NavigatorButton(), CancelEdit = new NavigatorButton() };
			foreach (var b in all) b.Changed += changed;
		}

		public NavigatorButton First { get; private set; }
		public NavigatorButton Prev { get; private set; }
		public NavigatorButton Next { get; private set; }
		public NavigatorButton Last { get; private set; }
		public NavigatorButton Append { get; private set; }
		public NavigatorButton Remove { get; private set; }
		public NavigatorButton Edit { get; private set; }
		public NavigatorButton EndEdit { get; private set; }
		public NavigatorButton CancelEdit { get; private set; }
	}

	/// <summary>The record navigator shown under the grid: move, add, remove and edit buttons and the record number.</summary>
	public class ControlNavigator : ToolStrip
	{
		private readonly GridControl _grid;
		private readonly ToolStripLabel _position = new ToolStripLabel();

		internal ControlNavigator(GridControl grid)
		{
			_grid = grid;
			Dock = DockStyle.Bottom;
			GripStyle = ToolStripGripStyle.Hidden;
			Appearance = new AppearanceObject();
			Appearance.Changed += (s, e) => { if (Appearance.Options.UseFont) Font = Appearance.Font; };
			Buttons = new NavigatorButtons((s, e) => UpdateButtons());
			Add("|\u25c0", Buttons.First, v => v.MoveFirst());
			Add("\u25c0", Buttons.Prev, v => v.MovePrev());
			Items.Add(_position);
			Add("\u25b6", Buttons.Next, v => v.MoveNext());
			Add("\u25b6|", Buttons.Last, v => v.MoveLast());
			Add("+", Buttons.Append, v => v.AddNewRow());
			Add("\u2212", Buttons.Remove, v => v.DeleteSelectedRows());
			Add("\u270e", Buttons.Edit, v => (v as GridView)?.ShowEditor());
			Add("\u2713", Buttons.EndEdit, v => (v as GridView)?.CloseEditor());
			Add("\u2717", Buttons.CancelEdit, v => (v as GridView)?.HideEditor());
		}

		public NavigatorButtons Buttons { get; private set; }
		public AppearanceObject Appearance { get; private set; }

		private void Add(string text, NavigatorButton button, Action<ColumnView> action)
		{
			var item = new ToolStripButton(text) { Tag = button };
			item.Click += (s, e) => { if (_grid.MainView is ColumnView v) action(v); };
			Items.Add(item);
		}

		internal void UpdateButtons()
		{
			foreach (ToolStripItem item in Items)
				if (item.Tag is NavigatorButton b) { item.Visible = b.Visible; item.Enabled = b.Enabled; }
			var view = _grid.MainView as ColumnView;
			int count = view != null ? view.DataRowCount : 0;
			int pos = view != null && view.FocusedRowHandle >= 0 ? view.FocusedRowHandle + 1 : 0;
			// This stub always shows this English text, whereas DevExpress takes the navigator's
			// record text from its localizer.
			_position.Text = string.Format("Record {0} of {1}", pos, count);
		}
	}

	/// <summary>The grid control. Its main view decides what it shows.</summary>
	public class GridControl : UserControl, ISupportInitialize
	{
		public const int InvalidRowHandle = int.MinValue;
		public const int AutoFilterRowHandle = int.MinValue + 2;

		private object _dataSource;
		private string _dataMember = string.Empty;
		private BaseView _mainView;
		private bool _useNavigator;
		private int _initCount;

		public GridControl()
		{
			// This stub creates the look-and-feel object but never reads it, so skin or style
			// settings have no effect here, unlike DevExpress, which paints the grid with them.
			LookAndFeel = new UserLookAndFeel();
			ViewCollection = new ViewCollection();
			RepositoryItems = new RepositoryItemCollection();
			Grid = new GridDataGridView(this) { Dock = DockStyle.Fill };
			TopPanel = new Panel { Dock = DockStyle.Top, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
			BottomPanel = new Panel { Dock = DockStyle.Bottom, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
			EmbeddedNavigator = new ControlNavigator(this) { Visible = false };
			Controls.Add(Grid);
			Controls.Add(TopPanel);
			Controls.Add(BottomPanel);
			Controls.Add(EmbeddedNavigator);
			Size = new Size(400, 200);
		}

		/// <summary>The DataGridView that shows the rows.</summary>
		internal GridDataGridView Grid { get; private set; }
		/// <summary>Holds the find panel and the group panel.</summary>
		internal Panel TopPanel { get; private set; }
		/// <summary>Holds the filter panel.</summary>
		internal Panel BottomPanel { get; private set; }

		public UserLookAndFeel LookAndFeel { get; private set; }
		public ViewCollection ViewCollection { get; private set; }
		public RepositoryItemCollection RepositoryItems { get; private set; }
		public ControlNavigator EmbeddedNavigator { get; private set; }

		public bool UseEmbeddedNavigator
		{
			get { return _useNavigator; }
			set { _useNavigator = value; EmbeddedNavigator.Visible = value; EmbeddedNavigator.UpdateButtons(); }
		}

		public object DataSource
		{
			get { return _dataSource; }
			set { _dataSource = value; OnDataSourceChanged(); }
		}

		public string DataMember
		{
			get { return _dataMember; }
			set { _dataMember = value ?? string.Empty; OnDataSourceChanged(); }
		}

		/// <summary>The view shown; a default grid view is made when none is set.</summary>
		public BaseView MainView
		{
			get
			{
				if (_mainView == null && _initCount == 0) MainView = CreateDefaultView();
				return _mainView;
			}
			set
			{
				if (_mainView == value) return;
				_mainView?.Disconnect();
				_mainView = value;
				if (value != null)
				{
					if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
					value.Connect(this);
				}
			}
		}

		/// <summary>The main view without creating a default one.</summary>
		internal BaseView CurrentView { get { return _mainView; } }


		/// <summary>Creates the view used when none is set.</summary>
		protected virtual BaseView CreateDefaultView() { return new GridView(this); }

		/// <summary>Makes the view load its data and columns now, even before the control is shown.</summary>
		public void ForceInitialize() { MainView?.ReloadData(); }

		/// <summary>Reloads the rows after the data source's content changed.</summary>
		public void RefreshDataSource() { MainView?.ReloadData(); }

		private void OnDataSourceChanged()
		{
			if (_initCount == 0) _mainView?.ReloadData();
		}

		public void BeginInit() { _initCount++; }

		public void EndInit()
		{
			if (--_initCount > 0) return;
			if (_mainView != null) _mainView.ReloadData(); else { var v = MainView; }
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			MainView?.ReloadData();
		}
	}

	/// <summary>The DataGridView inside a grid control. Mouse and key input goes to the view's
	/// handlers first; a handler that sets Handled stops the grid's own processing.</summary>
	internal class GridDataGridView : DataGridView
	{
		private readonly GridControl _grid;

		public GridDataGridView(GridControl grid)
		{
			_grid = grid;
			VirtualMode = true;
			ReadOnly = true;
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			AllowUserToResizeRows = false;
			SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			MultiSelect = false;
			EditMode = DataGridViewEditMode.EditProgrammatically;
			RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			BackgroundColor = SystemColors.Window;
			BorderStyle = BorderStyle.None;
			DoubleBuffered = true;
		}

		private GridView View { get { return _grid.MainView as GridView; } }

		/// <summary>The height the horizontal scroll bar takes, when shown.</summary>
		internal int HorizontalBarHeight { get { return HorizontalScrollBar.Visible ? HorizontalScrollBar.Height : 0; } }

		/// <summary>A point of this grid in the grid control's coordinates.</summary>
		internal Point ToControl(Point p) { return new Point(p.X + Left, p.Y + Top); }

		private DXMouseEventArgs ToArgs(MouseEventArgs e)
		{
			Point p = ToControl(e.Location);
			return new DXMouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			GridView v = View;
			DXMouseEventArgs args = ToArgs(e);
			if (v != null) { v.RaiseMouseDown(args); if (args.Handled) { if (!Focused) Focus(); return; } }
			if (v != null && v.ProcessMouseDownBefore(args)) return;
			base.OnMouseDown(e);
			v?.ProcessMouseDownAfter(args);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			DXMouseEventArgs args = ToArgs(e);
			View?.RaiseMouseUp(args);
			if (!args.Handled) base.OnMouseUp(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			DXMouseEventArgs args = ToArgs(e);
			View?.RaiseMouseMove(args);
			if (!args.Handled) base.OnMouseMove(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			View?.RaiseMouseLeave(e);
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			DXMouseEventArgs args = ToArgs(e);
			GridView v = View;
			if (v != null) { v.RaiseDoubleClick(args); if (!args.Handled) v.ProcessDoubleClick(args); }
			if (!args.Handled) base.OnMouseDoubleClick(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			GridView v = View;
			if (v != null) { v.RaiseKeyDown(e); if (!e.Handled) v.ProcessKey(e); }
			if (!e.Handled) base.OnKeyDown(e);
		}
	}
}
