// Stand-in for DevExpress WinForms: the ribbon. It is drawn as a quick access tool strip above a
// tab control with one tool strip per page (groups separated), plus an application menu button;
// the status bar is a tool strip docked at the bottom.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;

namespace DevExpress.XtraBars.Commands.Ribbon
{
	public enum ShowCaptionButtonMode { Auto, Enable, Disable, Hide }
}

namespace DevExpress.XtraBars.Ribbon
{
	[Flags]
	public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4, All = 7 }

	public enum RibbonControlStyle { Default, Office2007, Office2010, Office2013, MacOffice }

	public enum RibbonQuickAccessToolbarLocation { Default, Above, Below, Hidden }

	/// <summary>A group of links on a ribbon page.</summary>
	public class RibbonPageGroup : Component
	{
		public RibbonPageGroup() { ItemLinks = new BarItemLinkCollection(); }
		public RibbonPageGroup(string text) : this() { Text = text; }

		public string Name { get; set; } = string.Empty;
		public string Text { get; set; } = string.Empty;
		public bool Visible { get; set; } = true;
		public bool ShowCaptionButton { get; set; } = true;
		public bool AllowTextClipping { get; set; } = true;
		public BarItemLinkCollection ItemLinks { get; private set; }
	}

	public class RibbonPageGroupCollection : Collection<RibbonPageGroup>
	{
		public void AddRange(RibbonPageGroup[] groups) { foreach (var g in groups) Add(g); }
	}

	/// <summary>A page (tab) of the ribbon.</summary>
	public class RibbonPage : Component
	{
		public RibbonPage() { Groups = new RibbonPageGroupCollection(); }
		public RibbonPage(string text) : this() { Text = text; }

		public string Name { get; set; } = string.Empty;
		public string Text { get; set; } = string.Empty;
		public bool Visible { get; set; } = true;
		public RibbonPageGroupCollection Groups { get; private set; }
	}

	public class RibbonPageCollection : Collection<RibbonPage>
	{
		public void AddRange(RibbonPage[] pages) { foreach (var p in pages) Add(p); }
	}

	public class RibbonQuickAccessToolbar
	{
		internal RibbonQuickAccessToolbar() { ItemLinks = new BarItemLinkCollection(); }
		public BarItemLinkCollection ItemLinks { get; private set; }
	}

	public class RibbonCustomizationMenuEventArgs : EventArgs
	{
		internal RibbonCustomizationMenuEventArgs() { ShowCustomizationMenu = true; }
		public bool ShowCustomizationMenu { get; set; }
	}

	public delegate void RibbonCustomizationMenuEventHandler(object sender, RibbonCustomizationMenuEventArgs e);

	/// <summary>The menu of the application button.</summary>
	public class ApplicationMenu : PopupMenu
	{
		public ApplicationMenu() { }
		public ApplicationMenu(IContainer container) : base(container) { }
	}

	/// <summary>The ribbon: quick access toolbar, application button and pages of grouped items.</summary>
	public class RibbonControl : Control, ISupportInitialize, IDXMenuManager
	{
		private readonly ToolStrip _top;
		private readonly TabControl _tabs;
		private readonly ToolStripDropDownButton _appButton;
		private bool _initializing, _minimized;
		private RibbonQuickAccessToolbarLocation _toolbarLocation;

		public RibbonControl()
		{
			Items = new BarItems(i => { });
			Pages = new RibbonPageCollection();
			PageHeaderItemLinks = new BarItemLinkCollection();
			RepositoryItems = new RepositoryItemCollection();
			Toolbar = new RibbonQuickAccessToolbar();
			ExpandCollapseItem = new BarButtonItem { Caption = "Minimize the Ribbon" };
			ExpandCollapseItem.ItemClick += (s, e) => Minimized = !Minimized;
			Dock = DockStyle.Top;
			_tabs = new TabControl { Dock = DockStyle.Fill };
			_tabs.SelectedIndexChanged += (s, e) => SelectedPageChanged?.Invoke(this, EventArgs.Empty);
			_top = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
			_appButton = new ToolStripDropDownButton("File") { ShowDropDownArrow = false };
			_appButton.DropDownItems.Add(new ToolStripMenuItem());
			_appButton.DropDownOpening += (s, e) =>
			{
				_appButton.DropDownItems.Clear();
				(ApplicationButtonDropDownControl as PopupMenu)?.FillItems(_appButton.DropDownItems);
			};
			Controls.Add(_tabs);
			Controls.Add(_top);
			Height = 140;
			_tabs.MouseUp += Ribbon_MouseUp;
		}

		public BarItems Items { get; private set; }
		public RibbonPageCollection Pages { get; private set; }
		public BarItemLinkCollection PageHeaderItemLinks { get; private set; }
		public RepositoryItemCollection RepositoryItems { get; private set; }
		public RibbonQuickAccessToolbar Toolbar { get; private set; }
		public BarButtonItem ExpandCollapseItem { get; private set; }
		public BarAndDockingController Controller { get; set; }
		public RibbonStatusBar StatusBar { get; set; }
		/// <summary>
		/// RibbonStyle is only stored and never changes how this stub draws the ribbon, while in
		/// DevExpress it switches the ribbon's look.
		/// </summary>
		public RibbonControlStyle RibbonStyle { get; set; }
		public int MaxItemId { get; set; }
		/// <summary>The ApplicationMenu (or other popup) opened by the application button.</summary>
		public object ApplicationButtonDropDownControl { get; set; }

		public RibbonQuickAccessToolbarLocation ToolbarLocation
		{
			get { return _toolbarLocation; }
			set { _toolbarLocation = value; Build(); }
		}

		/// <summary>When minimized only the tabs show; the page items are hidden.</summary>
		public bool Minimized
		{
			get { return _minimized; }
			set { _minimized = value; Height = value ? _top.Height + _tabs.ItemSize.Height + 6 : 140; }
		}

		public RibbonPage SelectedPage
		{
			get { return _tabs.SelectedTab?.Tag as RibbonPage; }
			set { foreach (TabPage t in _tabs.TabPages) if (t.Tag == value) _tabs.SelectedTab = t; }
		}

		public event EventHandler SelectedPageChanged;
		public event RibbonCustomizationMenuEventHandler ShowCustomizationMenu;
		public void BeginInit() { _initializing = true; }
		public void EndInit() { _initializing = false; Build(); }

		/// <summary>Rebuilds the tool strips from the pages, groups and links.</summary>
		private void Build()
		{
			// This rebuild runs only from EndInit, the ToolbarLocation setter and the first handle
			// creation, so pages, groups or links added afterwards do not appear until one of
			// those runs again; a DevExpress ribbon redraws itself when its collections change.
			if (_initializing) return;
			_top.Items.Clear();
			_top.Items.Add(_appButton);
			// Below and Above both put the quick access links in the top strip beside the
			// application button; only Hidden changes anything, unlike DevExpress, where Below
			// draws the toolbar under the ribbon.
			if (_toolbarLocation != RibbonQuickAccessToolbarLocation.Hidden) BarRenderer.Fill(_top.Items, Toolbar.ItemLinks, false);
			int before = _top.Items.Count;
			BarRenderer.Fill(_top.Items, PageHeaderItemLinks, false);
			for (int i = before; i < _top.Items.Count; i++) _top.Items[i].Alignment = ToolStripItemAlignment.Right;
			RibbonPage selected = SelectedPage;
			_tabs.TabPages.Clear();
			foreach (RibbonPage page in Pages)
			{
				if (!page.Visible) continue;
				var tab = new TabPage(page.Text) { Tag = page };
				var strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, ImageScalingSize = new Size(16, 16) };
				foreach (RibbonPageGroup group in page.Groups)
				{
					if (!group.Visible) continue;
					// A group shows only as a separator from the previous one; its Text is never
					// drawn, whereas DevExpress draws each group's caption under its items.
					if (strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
					foreach (BarItemLink link in group.ItemLinks)
					{
						RibbonItemStyles style = link.Item?.RibbonStyle ?? RibbonItemStyles.Default;
						link.IsLarge = (style & RibbonItemStyles.Large) != 0 || style == RibbonItemStyles.Default && link.Item?.LargeGlyph != null;
						link.SmallWithoutText = style == RibbonItemStyles.SmallWithoutText;
					}
					BarRenderer.Fill(strip.Items, group.ItemLinks, false);
				}
				tab.Controls.Add(strip);
				_tabs.TabPages.Add(tab);
			}
			if (selected != null) SelectedPage = selected;
		}

		private void Ribbon_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right) return;
			var args = new RibbonCustomizationMenuEventArgs();
			ShowCustomizationMenu?.Invoke(this, args);
			if (!args.ShowCustomizationMenu) return;
			var menu = new ContextMenuStrip();
			menu.Items.Add(_toolbarLocation == RibbonQuickAccessToolbarLocation.Below ? "Show Quick Access Toolbar Above the Ribbon" : "Show Quick Access Toolbar Below the Ribbon", null,
				(s, a) => ToolbarLocation = _toolbarLocation == RibbonQuickAccessToolbarLocation.Below ? RibbonQuickAccessToolbarLocation.Above : RibbonQuickAccessToolbarLocation.Below);
			menu.Items.Add(_minimized ? "Restore the Ribbon" : "Minimize the Ribbon", null, (s, a) => Minimized = !_minimized);
			menu.Show((Control)sender, e.Location);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (_tabs.TabPages.Count == 0) Build();
		}
	}

	/// <summary>The status bar under a ribbon form.</summary>
	public class RibbonStatusBar : Control
	{
		private readonly ToolStrip _strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, RenderMode = ToolStripRenderMode.System };

		public RibbonStatusBar()
		{
			ItemLinks = new BarItemLinkCollection();
			ItemLinks.Changed += (s, e) => Rebuild();
			Dock = DockStyle.Bottom;
			Height = 26;
			Controls.Add(_strip);
		}

		public BarItemLinkCollection ItemLinks { get; private set; }
		public RibbonControl Ribbon { get; set; }
		/// <summary>
		/// ShowSizeGrip is stored but no grip is drawn, unlike DevExpress, where it shows a size
		/// grip at the bar's right end.
		/// </summary>
		public bool ShowSizeGrip { get; set; } = true;

		private void Rebuild()
		{
			_strip.Items.Clear();
			BarRenderer.Fill(_strip.Items, ItemLinks, false);
		}
	}

	/// <summary>A form hosting a ribbon.</summary>
	public class RibbonForm : XtraForm
	{
		public RibbonControl Ribbon { get; set; }
		public RibbonStatusBar StatusBar { get; set; }
	}
}
