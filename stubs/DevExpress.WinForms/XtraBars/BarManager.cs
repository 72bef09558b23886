// Stand-in for DevExpress WinForms: bars, the bar manager that builds them into the dock controls
// of its form (as WinForms tool strips), and bar item shortcuts.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;

namespace DevExpress.XtraBars
{
	public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }

	[Flags]
	public enum BarCanDockStyle { Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }

	public class BarOptions
	{
		public bool UseWholeRow { get; set; }
		public bool DrawDragBorder { get; set; } = true;
		public bool AllowQuickCustomization { get; set; } = true;
		public bool DisableClose { get; set; }
		public bool DisableCustomization { get; set; }
		public bool MultiLine { get; set; }
	}

	/// <summary>A toolbar, main menu or status bar of a bar manager.</summary>
	public class Bar
	{
		private bool _visible = true;
		private string _text = string.Empty;

		public Bar()
		{
			ItemLinks = new BarItemLinkCollection();
			LinksPersistInfo = new LinksInfo(ItemLinks);
			OptionsBar = new BarOptions();
		}

		public string BarName { get; set; } = string.Empty;
		public BarDockStyle DockStyle { get; set; }
		public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
		public int DockCol { get; set; }
		public int DockRow { get; set; }
		public BarOptions OptionsBar { get; private set; }
		public BarItemLinkCollection ItemLinks { get; private set; }
		public LinksInfo LinksPersistInfo { get; private set; }

		public string Text { get { return _text; } set { _text = value ?? string.Empty; if (Strip != null) Strip.Text = _text; } }
		public bool Visible { get { return _visible; } set { _visible = value; if (Strip != null) Strip.Visible = value; } }

		/// <summary>The tool strip showing the bar, once built.</summary>
		internal ToolStrip Strip { get; set; }
	}

	public class Bars : Collection<Bar>
	{
		public void AddRange(Bar[] bars) { foreach (var b in bars) Add(b); }
	}

	/// <summary>The area along a form edge where bars are docked.</summary>
	public class BarDockControl : Panel
	{
		public BarDockControl()
		{
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			CausesValidation = false;
		}
	}

	public class StandaloneBarDockControl : BarDockControl { }

	public class BarDockControls : Collection<BarDockControl> { }

	public class BarManagerProperties
	{
		public bool AllowLinkLighting { get; set; } = true;
		public Size DefaultGlyphSize { get; set; } = new Size(16, 16);
		public Size DefaultLargeGlyphSize { get; set; } = new Size(32, 32);
	}

	/// <summary>Shared look settings of bars and dock panels.</summary>
	public class BarAndDockingController : Component, ISupportInitialize
	{
		public BarAndDockingController() { LookAndFeel = new UserLookAndFeel(); PropertiesBar = new BarManagerProperties(); }
		public BarAndDockingController(IContainer container) : this() { container?.Add(this); }

		public UserLookAndFeel LookAndFeel { get; private set; }
		public string PaintStyleName { get; set; } = string.Empty;
		public BarManagerProperties PropertiesBar { get; private set; }

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}

	/// <summary>Holds the controller used by default.</summary>
	public class DefaultBarAndDockingController : Component
	{
		private static readonly BarAndDockingController _controller = new BarAndDockingController();
		public DefaultBarAndDockingController() { }
		public DefaultBarAndDockingController(IContainer container) : this() { container?.Add(this); }
		public BarAndDockingController Controller { get { return _controller; } }
	}

	/// <summary>Builds its bars into the dock controls of its form and runs item shortcuts.</summary>
	public class BarManager : Component, ISupportInitialize, IDXMenuManager
	{
		private Control _form;
		private bool _initializing, _built;
		private ShortcutFilter _filter;

		public BarManager()
		{
			Bars = new Bars();
			Items = new BarItems(i => { if (i.Manager == null) i.Manager = this; });
			DockControls = new BarDockControls();
			RepositoryItems = new RepositoryItemCollection();
		}

		public BarManager(IContainer container) : this() { container?.Add(this); }

		public Bars Bars { get; private set; }
		public BarItems Items { get; private set; }
		public BarDockControls DockControls { get; private set; }
		public RepositoryItemCollection RepositoryItems { get; private set; }
		public BarAndDockingController Controller { get; set; }
		/// <summary>An ImageCollection or ImageList holding the images of ImageIndex.</summary>
		public object Images { get; set; }
		public int MaxItemId { get; set; }
		public Bar MainMenu { get; set; }
		public Bar StatusBar { get; set; }
		public bool AllowCustomization { get; set; } = true;
		public bool AllowMoveBarOnToolbar { get; set; } = true;
		public bool AllowQuickCustomization { get; set; } = true;

		/// <summary>The form or user control whose dock controls hold the bars.</summary>
		public Control Form
		{
			get { return _form; }
			set
			{
				if (_form == value) return;
				if (_form != null) _form.HandleCreated -= Form_HandleCreated;
				_form = value;
				if (_form != null) _form.HandleCreated += Form_HandleCreated;
				if (!_initializing) Build();
			}
		}

		/// <summary>The editor of a bar edit item that has the focus, or null.</summary>
		public DevExpress.XtraEditors.BaseEdit ActiveEditor
		{
			get
			{
				foreach (BarItem item in Items)
					if (item is BarEditItem edit && edit.FocusedEditor != null) return edit.FocusedEditor;
				return null;
			}
		}

		public void BeginInit() { _initializing = true; }

		public void EndInit()
		{
			_initializing = false;
			Build();
		}

		private void Form_HandleCreated(object sender, EventArgs e)
		{
			if (!_built) Build();
			if (_filter == null)
			{
				_filter = new ShortcutFilter(this);
				Application.AddMessageFilter(_filter);
			}
		}

		/// <summary>Builds (or rebuilds) a tool strip for each bar in the dock control of its side.</summary>
		private void Build()
		{
			if (_form == null || _initializing) return;
			_built = true;
			AssignDocks();
			foreach (Bar bar in Bars)
			{
				BarDockControl dock = DockControlFor(bar.DockStyle);
				if (dock == null) continue;
				if (bar.Strip != null) { bar.Strip.Parent?.Controls.Remove(bar.Strip); bar.Strip.Dispose(); }
				ToolStrip strip = bar == MainMenu ? new MenuStrip() : new ToolStrip();
				strip.Text = bar.Text;
				strip.GripStyle = bar.OptionsBar.DrawDragBorder ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden;
				strip.Visible = bar.Visible;
				bool vertical = bar.DockStyle == BarDockStyle.Left || bar.DockStyle == BarDockStyle.Right;
				strip.Dock = vertical ? DockStyle.Left : DockStyle.Top;
				if (vertical) strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
				if (bar == StatusBar) strip.RenderMode = ToolStripRenderMode.System;
				BarRenderer.Fill(strip.Items, bar.ItemLinks, false);
				bar.Strip = strip;
				dock.Controls.Add(strip);
				strip.BringToFront();
			}
		}

		/// <summary>Dock controls without a set side get Top, Bottom, Left and Right in the order added.</summary>
		private void AssignDocks()
		{
			var order = new[] { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right };
			int i = 0;
			foreach (BarDockControl d in DockControls)
			{
				if (d is StandaloneBarDockControl) continue;
				if (d.Dock == DockStyle.None && i < order.Length) d.Dock = order[i];
				i++;
			}
		}

		private BarDockControl DockControlFor(BarDockStyle style)
		{
			DockStyle want = style == BarDockStyle.Left ? DockStyle.Left : style == BarDockStyle.Right ? DockStyle.Right : style == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
			foreach (BarDockControl d in DockControls)
				if (style == BarDockStyle.Standalone ? d is StandaloneBarDockControl : d.Dock == want && !(d is StandaloneBarDockControl)) return d;
			return null;
		}

		/// <summary>Runs the item whose shortcut is pressed while the manager's form has focus.</summary>
		internal bool ProcessShortcut(Keys keys)
		{
			if (_form == null || !_form.ContainsFocus) return false;
			foreach (BarItem item in Items)
				if (item.ItemShortcut.IsExist && item.ItemShortcut.Key == keys && item.Enabled && item.Visibility != BarItemVisibility.Never)
				{
					item.PerformClick();
					return true;
				}
			return false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _filter != null) { Application.RemoveMessageFilter(_filter); _filter = null; }
			base.Dispose(disposing);
		}

		private sealed class ShortcutFilter : IMessageFilter
		{
			private readonly BarManager _manager;
			public ShortcutFilter(BarManager manager) { _manager = manager; }

			public bool PreFilterMessage(ref Message m)
			{
				const int WM_KEYDOWN = 0x100, WM_SYSKEYDOWN = 0x104;
				if (m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN) return false;
				Keys keys = (Keys)(m.WParam.ToInt64() & 0xFFFF) | Control.ModifierKeys;
				return _manager.ProcessShortcut(keys);
			}
		}
	}
}

namespace DevExpress.Utils.Menu
{
	/// <summary>A component that shows the menus of the controls that use it.</summary>
	public interface IDXMenuManager { }
}
