// Stand-in for DevExpress WinForms: bar items and their links. An item is shown through links in
// bars, menus and ribbon groups; each link becomes a WinForms tool strip item that follows the
// item's caption, image, state and visibility.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
	/// <summary>
	/// Bar items are drawn through plain WinForms tool strips. Each link becomes a ToolStripItem
	/// that its item builds in CreateView and keeps in a list, and every setter for caption, image,
	/// state or visibility repaints that list through UpdateView. BarRenderer fills strips and
	/// menus from link collections. Sub items and popup menus rebuild their drop-downs each time
	/// they open, and LinksInfo turns designer link descriptions into links as they are added.
	/// </summary>
	public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
	public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }
	public enum BarItemLinkAlignment { Default, Left, Right }
	public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
	public enum BarStaticItemSize { None, Content, Spring }
	public enum BarItemEventFireMode { Default, Immediate, Postponed }
	public enum MenuDrawMode { Default, SmallImagesText, LargeImagesText }

	[Flags]
	public enum BarLinkUserDefines { None = 0, Caption = 1, Glyph = 2, PaintStyle = 4, Width = 8 }

	/// <summary>A keyboard shortcut of a bar item.</summary>
	public class BarShortcut
	{
		public static readonly BarShortcut Empty = new BarShortcut(Keys.None);
		public BarShortcut(Keys key) { Key = key; }
		public Keys Key { get; private set; }
		public bool IsExist { get { return Key != Keys.None; } }
	}

	public class BarItemAppearances
	{
		public AppearanceObject Normal { get; } = new AppearanceObject();
		public AppearanceObject Disabled { get; } = new AppearanceObject();
	}

	public class ItemClickEventArgs : EventArgs
	{
		public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
		public BarItem Item { get; private set; }
		public BarItemLink Link { get; private set; }
	}

	public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

	/// <summary>A command shown on bars, menus and ribbons.</summary>
	public class BarItem : Component
	{
		private string _caption = string.Empty, _hint = string.Empty;
		private Image _glyph, _largeGlyph;
		private int _imageIndex = -1, _largeImageIndex = -1;
		private bool _enabled = true;
		private BarItemVisibility _visibility;
		private BarItemLinkAlignment _alignment;
		private readonly List<ToolStripItem> _views = new List<ToolStripItem>();

		public BarItem() { ItemAppearance = new BarItemAppearances(); ItemShortcut = BarShortcut.Empty; }

		public string Name { get; set; } = string.Empty;
		public int Id { get; set; }
		public object Tag { get; set; }
		public BarManager Manager { get; set; }
		public BarItemAppearances ItemAppearance { get; private set; }
		public BarShortcut ItemShortcut { get; set; }
		public BarItemPaintStyle PaintStyle { get; set; }
		/// <summary>
		/// RibbonStyle, ItemClickFireMode and Border are only stored and never read, so they change
		/// nothing here. In DevExpress, RibbonStyle chooses how large the item is drawn in a
		/// ribbon, and the fire mode can delay ItemClick.
		/// </summary>
		public RibbonItemStyles RibbonStyle { get; set; }
		public BarItemEventFireMode ItemClickFireMode { get; set; }
		public BorderStyles Border { get; set; }

		public string Caption { get { return _caption; } set { _caption = value ?? string.Empty; UpdateViews(); } }
		public string Hint { get { return _hint; } set { _hint = value ?? string.Empty; UpdateViews(); } }
		public Image Glyph { get { return _glyph; } set { _glyph = value; UpdateViews(); } }
		public Image LargeGlyph { get { return _largeGlyph; } set { _largeGlyph = value; UpdateViews(); } }
		public int ImageIndex { get { return _imageIndex; } set { _imageIndex = value; UpdateViews(); } }
		public int LargeImageIndex { get { return _largeImageIndex; } set { _largeImageIndex = value; UpdateViews(); } }
		public bool Enabled { get { return _enabled; } set { _enabled = value; UpdateViews(); } }
		public BarItemVisibility Visibility { get { return _visibility; } set { _visibility = value; UpdateViews(); } }
		public BarItemLinkAlignment Alignment { get { return _alignment; } set { _alignment = value; UpdateViews(); } }

		public event ItemClickEventHandler ItemClick;
		public event ItemClickEventHandler ItemPress;
		public event ItemClickEventHandler ItemDoubleClick;

		/// <summary>Clicks the item as the user would.</summary>
		public void PerformClick() { OnClick(null); }

		/// <summary>Handles a click on a link: ItemPress, then ItemClick.</summary>
		protected internal virtual void OnClick(BarItemLink link)
		{
			if (!_enabled) return;
			var e = new ItemClickEventArgs(this, link);
			ItemPress?.Invoke(this, e);
			ItemClick?.Invoke(this, e);
		}

		internal void RaiseDoubleClick(BarItemLink link) { ItemDoubleClick?.Invoke(this, new ItemClickEventArgs(this, link)); }

		/// <summary>The image for a link: the glyph, or the manager's image at ImageIndex.</summary>
		internal Image GetImage(bool large)
		{
			Image img = large ? (_largeGlyph ?? _glyph) : _glyph;
			if (img != null) return img;
			object images = Manager?.Images;
			int index = large && _largeImageIndex >= 0 ? _largeImageIndex : _imageIndex;
			if (index < 0) return null;
			if (images is ImageCollection ic) return ic.GetImage(index);
			if (images is ImageList il && index < il.Images.Count) return il.Images[index];
			return null;
		}

		#region Tool strip items showing the item

		/// <summary>Creates the tool strip item of a link.</summary>
		internal virtual ToolStripItem CreateView(BarItemLink link, bool inMenu)
		{
			ToolStripItem v = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
			v.Click += (s, e) => OnClick(link);
			v.DoubleClick += (s, e) => RaiseDoubleClick(link);
			return Register(v, link);
		}

		protected ToolStripItem Register(ToolStripItem view, BarItemLink link)
		{
			view.Tag = link;
			_views.Add(view);
			view.Disposed += (s, e) => _views.Remove(view);
			UpdateView(view);
			return view;
		}

		protected void UpdateViews() { foreach (ToolStripItem v in _views.ToArray()) UpdateView(v); }

		/// <summary>Applies the item's state to a tool strip item.</summary>
		protected virtual void UpdateView(ToolStripItem view)
		{
			var link = view.Tag as BarItemLink;
			bool large = link != null && link.IsLarge;
			view.Text = link != null && link.UserCaption != null ? link.UserCaption : _caption;
			view.Image = GetImage(large);
			view.Enabled = _enabled;
			view.Visible = _visibility != BarItemVisibility.Never && _visibility != BarItemVisibility.OnlyInCustomizing && (link == null || link.Visible);
			view.ToolTipText = _hint.Length > 0 ? _hint : _caption;
			view.Alignment = _alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
			BarItemPaintStyle style = link != null && link.PaintStyle != BarItemPaintStyle.Standard ? link.PaintStyle : PaintStyle;
			if (view is ToolStripMenuItem mi)
			{
				if (ItemShortcut.IsExist) mi.ShortcutKeyDisplayString = new KeyShortcut(ItemShortcut.Key).ToString();
				view.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			}
			else if (large)
			{
				view.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
				view.TextImageRelation = TextImageRelation.ImageAboveText;
				view.ImageScaling = ToolStripItemImageScaling.None;
			}
			else if (link != null && link.SmallWithoutText && view.Image != null) view.DisplayStyle = ToolStripItemDisplayStyle.Image;
			else if (style == BarItemPaintStyle.Caption) view.DisplayStyle = ToolStripItemDisplayStyle.Text;
			else if (style == BarItemPaintStyle.CaptionGlyph || view.Image == null) view.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			else view.DisplayStyle = ToolStripItemDisplayStyle.Image;
			// Only the Normal fore and back colors are applied. The Disabled appearance and any
			// other appearance settings have no effect here, unlike DevExpress, which paints items
			// with them.
			if (!ItemAppearance.Normal.ForeColor.IsEmpty) view.ForeColor = ItemAppearance.Normal.ForeColor;
			if (!ItemAppearance.Normal.BackColor.IsEmpty) view.BackColor = ItemAppearance.Normal.BackColor;
		}

		#endregion
	}

	/// <summary>A button; with ButtonStyle Check it stays down, with DropDown it opens DropDownControl.</summary>
	public class BarButtonItem : BarItem
	{
		private bool _down;

		public BarButtonItem() { }
		public BarButtonItem(BarManager manager, string caption) { Manager = manager; Caption = caption; }

		public BarButtonStyle ButtonStyle { get; set; }
		public PopupMenu DropDownControl { get; set; }
		/// <summary>With a drop-down, a click opens the drop-down instead of clicking the item.</summary>
		public bool ActAsDropDown { get; set; }

		public bool Down
		{
			get { return _down; }
			set
			{
				if (_down == value) return;
				_down = value;
				UpdateViews();
			}
		}

		protected internal override void OnClick(BarItemLink link)
		{
			if (!Enabled) return;
			if (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown) Down = !_down;
			base.OnClick(link);
		}

		internal override ToolStripItem CreateView(BarItemLink link, bool inMenu)
		{
			bool dropDown = (ButtonStyle == BarButtonStyle.DropDown || ButtonStyle == BarButtonStyle.CheckDropDown) && DropDownControl != null;
			if (!dropDown) return base.CreateView(link, inMenu);
			ToolStripDropDownItem v;
			if (inMenu) v = new ToolStripMenuItem();
			else if (ActAsDropDown) v = new ToolStripDropDownButton();
			else
			{
				var split = new ToolStripSplitButton();
				split.ButtonClick += (s, e) => OnClick(link);
				v = split;
			}
			var placeholder = new ToolStripMenuItem();
			v.DropDownItems.Add(placeholder);
			v.DropDownOpening += (s, e) => { v.DropDownItems.Clear(); DropDownControl.FillItems(v.DropDownItems); };
			if (inMenu && !ActAsDropDown) v.Click += (s, e) => OnClick(link);
			return Register(v, link);
		}

		protected override void UpdateView(ToolStripItem view)
		{
			base.UpdateView(view);
			if (view is ToolStripButton b) b.Checked = _down;
			else if (view is ToolStripMenuItem m) m.Checked = _down;
		}
	}

	/// <summary>A check box item.</summary>
	public class BarCheckItem : BarItem
	{
		private bool _checked;

		public bool Checked
		{
			get { return _checked; }
			set
			{
				if (_checked == value) return;
				_checked = value;
				UpdateViews();
				CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null));
			}
		}

		/// <summary>The same as Checked, for data binding.</summary>
		public bool BindableChecked { get { return Checked; } set { Checked = value; } }

		public event ItemClickEventHandler CheckedChanged;

		protected internal override void OnClick(BarItemLink link)
		{
			if (!Enabled) return;
			Checked = !_checked;
			base.OnClick(link);
		}

		protected override void UpdateView(ToolStripItem view)
		{
			base.UpdateView(view);
			if (view is ToolStripButton b) b.Checked = _checked;
			else if (view is ToolStripMenuItem m) m.Checked = _checked;
		}
	}

	/// <summary>A text shown on a bar.</summary>
	public class BarStaticItem : BarItem
	{
		public StringAlignment TextAlignment { get; set; }
		public BarStaticItemSize AutoSize { get; set; } = BarStaticItemSize.Content;
		public int Width { get; set; }

		internal override ToolStripItem CreateView(BarItemLink link, bool inMenu)
		{
			if (inMenu) return base.CreateView(link, true);
			var label = new ToolStripLabel();
			label.Click += (s, e) => OnClick(link);
			// Only AutoSize None with a positive Width fixes the label's width. Spring is drawn
			// like Content here, unlike DevExpress, where a Spring item takes the spare room of
			// its bar.
			if (AutoSize == BarStaticItemSize.None && Width > 0) { label.AutoSize = false; label.Width = Width; }
			label.TextAlign = TextAlignment == StringAlignment.Center ? ContentAlignment.MiddleCenter : TextAlignment == StringAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
			return Register(label, link);
		}

		protected override void UpdateView(ToolStripItem view)
		{
			base.UpdateView(view);
			if (view is ToolStripLabel) view.DisplayStyle = view.Image != null && Caption.Length > 0 ? ToolStripItemDisplayStyle.ImageAndText : view.Image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
		}
	}

	/// <summary>An item that opens a submenu of its links.</summary>
	public class BarSubItem : BarItem
	{
		public BarSubItem()
		{
			ItemLinks = new BarItemLinkCollection();
			LinksPersistInfo = new LinksInfo(ItemLinks);
		}

		public BarItemLinkCollection ItemLinks { get; private set; }
		public LinksInfo LinksPersistInfo { get; private set; }
		public MenuAppearance MenuAppearance { get; } = new MenuAppearance();

		public event EventHandler Popup;

		internal override ToolStripItem CreateView(BarItemLink link, bool inMenu)
		{
			ToolStripDropDownItem v = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
			v.DropDownItems.Add(new ToolStripMenuItem());
			v.DropDownOpening += (s, e) =>
			{
				Popup?.Invoke(this, EventArgs.Empty);
				v.DropDownItems.Clear();
				BarRenderer.Fill(v.DropDownItems, ItemLinks, true);
			};
			return Register(v, link);
		}
	}

	/// <summary>An editor shown on a bar; its value is EditValue.</summary>
	public class BarEditItem : BarItem
	{
		private object _editValue;
		private readonly List<BaseEdit> _editors = new List<BaseEdit>();

		public RepositoryItem Edit { get; set; }
		public int Width { get; set; } = 100;
		/// <summary>Stretches the editor over the room left on its bar.</summary>
		public bool AutoFillWidth { get; set; }

		/// <summary>The editor of this item that has the focus, or null.</summary>
		internal BaseEdit FocusedEditor
		{
			get { foreach (BaseEdit e in _editors) if (e.ContainsFocus) return e; return null; }
		}

		/// <summary>Shows EditValue again in the item's editors.</summary>
		public void Refresh() { foreach (BaseEdit e in _editors) e.EditValue = _editValue; }

		public object EditValue
		{
			get { return _editValue; }
			set
			{
				if (Equals(_editValue, value)) return;
				_editValue = value;
				foreach (BaseEdit e in _editors) e.EditValue = value;
				EditValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public event EventHandler EditValueChanged;

		internal override ToolStripItem CreateView(BarItemLink link, bool inMenu)
		{
			BaseEdit editor = Edit?.CreateEditor();
			if (editor == null) return base.CreateView(link, inMenu);
			editor.EditValue = _editValue;
			editor.Width = Width;
			editor.EditValueChanged += (s, e) => EditValue = editor.EditValue;
			_editors.Add(editor);
			editor.Disposed += (s, e) => _editors.Remove(editor);
			var host = new ToolStripControlHost(editor) { AutoSize = false, Width = Width };
			if (AutoFillWidth) host.OwnerChanged += (s, e) => { if (host.Owner != null) host.Owner.Layout += (o, a) => FillWidth(host); };
			return Register(host, link);
		}

		/// <summary>Gives the editor the width the other items of its bar leave.</summary>
		private static void FillWidth(ToolStripControlHost host)
		{
			ToolStrip strip = host.Owner;
			if (strip == null) return;
			int used = strip.Padding.Horizontal + (strip.GripStyle == ToolStripGripStyle.Visible ? strip.GripRectangle.Width + strip.GripMargin.Horizontal : 0);
			foreach (ToolStripItem i in strip.Items) if (i != host && i.Available) used += i.Width + i.Margin.Horizontal;
			int w = Math.Max(40, strip.DisplayRectangle.Width - used - host.Margin.Horizontal - 2);
			if (host.Width != w) host.Width = w;
		}

		protected override void UpdateView(ToolStripItem view)
		{
			if (!(view is ToolStripControlHost host)) { base.UpdateView(view); return; }
			host.Enabled = Enabled;
			host.Visible = Visibility != BarItemVisibility.Never;
			host.ToolTipText = Hint.Length > 0 ? Hint : Caption;
			host.Alignment = Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
		}
	}

	/// <summary>Items shown side by side as one group.</summary>
	public class BarButtonGroup : BarItem
	{
		public BarButtonGroup()
		{
			ItemLinks = new BarItemLinkCollection();
			LinksPersistInfo = new LinksInfo(ItemLinks);
		}

		public BarItemLinkCollection ItemLinks { get; private set; }
		public LinksInfo LinksPersistInfo { get; private set; }
	}

	/// <summary>A link of an item: where and how it is shown.</summary>
	public class BarItemLink
	{
		internal BarItemLink(BarItem item) { Item = item; Visible = true; }
		public BarItem Item { get; private set; }
		public bool BeginGroup { get; set; }
		public bool Visible { get; set; }
		public BarItemPaintStyle PaintStyle { get; set; }
		public int Width { get; set; }
		internal string UserCaption { get; set; }
		/// <summary>Set by ribbon groups for items shown large.</summary>
		internal bool IsLarge { get; set; }
		internal bool SmallWithoutText { get; set; }
	}

	public class BarItemLinkCollection : Collection<BarItemLink>
	{
		internal event EventHandler Changed;

		public BarItemLink Add(BarItem item) { return Add(item, false); }

		public BarItemLink Add(BarItem item, bool beginGroup)
		{
			var link = new BarItemLink(item) { BeginGroup = beginGroup };
			Add(link);
			return link;
		}

		/// <summary>Adds a link; key tips are not shown here.</summary>
		public BarItemLink Add(BarItem item, bool beginGroup, string keyTip, string dropDownKeyTip, bool userDefinedCaption)
		{
			return Add(item, beginGroup);
		}

		protected override void InsertItem(int index, BarItemLink item) { base.InsertItem(index, item); Changed?.Invoke(this, EventArgs.Empty); }
		protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(this, EventArgs.Empty); }
		protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(this, EventArgs.Empty); }
	}

	/// <summary>A link as designer code describes it.</summary>
	public class LinkPersistInfo
	{
		public LinkPersistInfo(BarItem item) : this(item, false) { }
		public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; Visible = true; }

		/// <summary>
		/// The mostRecentlyUsed and glyph arguments are ignored, so a Glyph flag in userDefines has
		/// no effect. DevExpress gives such a link its own image.
		/// </summary>
		public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, string caption, bool beginGroup, bool mostRecentlyUsed, bool visible, int width, Image glyph, BarItemPaintStyle paintStyle)
			: this(item, beginGroup)
		{
			UserDefines = userDefines;
			Caption = caption;
			Visible = visible;
			Width = width;
			PaintStyle = paintStyle;
		}

		public BarItem Item { get; private set; }
		public bool BeginGroup { get; private set; }
		public bool Visible { get; private set; }
		public BarLinkUserDefines UserDefines { get; private set; }
		public string Caption { get; private set; }
		public int Width { get; private set; }
		public BarItemPaintStyle PaintStyle { get; private set; }

		internal BarItemLink CreateLink()
		{
			var link = new BarItemLink(Item) { BeginGroup = BeginGroup, Visible = Visible };
			if ((UserDefines & BarLinkUserDefines.PaintStyle) != 0) link.PaintStyle = PaintStyle;
			if ((UserDefines & BarLinkUserDefines.Caption) != 0) link.UserCaption = Caption;
			if ((UserDefines & BarLinkUserDefines.Width) != 0) link.Width = Width;
			return link;
		}
	}

	/// <summary>Link descriptions; each one added becomes a link.</summary>
	public class LinksInfo : Collection<LinkPersistInfo>
	{
		private readonly BarItemLinkCollection _links;
		internal LinksInfo(BarItemLinkCollection links) { _links = links; }

		public void AddRange(LinkPersistInfo[] infos) { foreach (var i in infos) Add(i); }

		protected override void InsertItem(int index, LinkPersistInfo item)
		{
			base.InsertItem(index, item);
			_links.Add(item.CreateLink());
		}
	}

	public class BarItems : Collection<BarItem>
	{
		private readonly Action<BarItem> _added;
		internal BarItems(Action<BarItem> added) { _added = added; }

		public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }

		protected override void InsertItem(int index, BarItem item) { base.InsertItem(index, item); _added(item); }
	}

	/// <summary>Turns links into tool strip items.</summary>
	internal static class BarRenderer
	{
		public static void Fill(ToolStripItemCollection target, IEnumerable<BarItemLink> links, bool inMenu)
		{
			foreach (BarItemLink link in links)
			{
				if (link.Item == null) continue;
				if (link.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
				// A button group's links are inlined into the same strip with no group frame,
				// unlike DevExpress, which draws them as one group.
				if (link.Item is BarButtonGroup group) { Fill(target, group.ItemLinks, inMenu); continue; }
				target.Add(link.Item.CreateView(link, inMenu));
			}
		}
	}

	/// <summary>A menu of links, shown as the drop-down of a button or ribbon item.</summary>
	public class PopupMenu : Component, ISupportInitialize
	{
		public PopupMenu() { ItemLinks = new BarItemLinkCollection(); LinksPersistInfo = new LinksInfo(ItemLinks); MenuAppearance = new MenuAppearance(); }
		public PopupMenu(IContainer container) : this() { container?.Add(this); }

		public string Name { get; set; } = string.Empty;
		public RibbonControl Ribbon { get; set; }
		public BarItemLinkCollection ItemLinks { get; private set; }
		public LinksInfo LinksPersistInfo { get; private set; }
		public MenuDrawMode MenuDrawMode { get; set; }
		public MenuAppearance MenuAppearance { get; private set; }

		/// <summary>Raised before the menu opens; cancelling keeps it closed.</summary>
		public event CancelEventHandler BeforePopup;

		internal void FillItems(ToolStripItemCollection target)
		{
			var e = new CancelEventArgs();
			BeforePopup?.Invoke(this, e);
			if (!e.Cancel) BarRenderer.Fill(target, ItemLinks, true);
		}

		public void BeginInit() { }
		public void EndInit() { }
	}

	public class MenuAppearance
	{
		public AppearanceObject SideStrip { get; } = new AppearanceObject();
	}

	/// <summary>A panel that a ribbon item shows as its drop-down.</summary>
	public class PopupControlContainer : Panel, ISupportInitialize
	{
		private BorderStyles _border;

		public PopupControlContainer() { }
		public PopupControlContainer(IContainer container) : this() { container?.Add(this); }

		public new BorderStyles BorderStyle
		{
			get { return _border; }
			set { _border = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
		}

		public RibbonControl Ribbon { get; set; }

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}
}
