// Stand-in for DevExpress WinForms: appearance, formatting, shortcuts, tool tips and image lists.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DevExpress.Utils
{
	public enum DefaultBoolean { True, False, Default }

	public enum HorzAlignment { Default, Near, Center, Far }

	public enum VertAlignment { Default, Top, Center, Bottom }

	public enum WordWrap { Default, Wrap, NoWrap }

	public enum FormatType { None, Numeric, DateTime, Custom }

	public enum ToolTipType { Default, SuperTip }

	/// <summary>How a value is turned into display text.</summary>
	public class FormatInfo
	{
		public FormatType FormatType { get; set; }
		public string FormatString { get; set; } = string.Empty;
		public IFormatProvider Format { get; set; }

		public string GetDisplayText(object value)
		{
			if (value == null || value is DBNull) return string.Empty;
			if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString) && value is IFormattable f)
				return f.ToString(FormatString, Format ?? CultureInfo.CurrentCulture);
			return Convert.ToString(value, Format ?? CultureInfo.CurrentCulture);
		}
	}

	public class TextOptions
	{
		private HorzAlignment _h;
		private VertAlignment _v;
		private WordWrap _wrap;
		internal event EventHandler Changed;

		public HorzAlignment HAlignment { get { return _h; } set { _h = value; Changed?.Invoke(this, EventArgs.Empty); } }
		public VertAlignment VAlignment { get { return _v; } set { _v = value; Changed?.Invoke(this, EventArgs.Empty); } }
		public WordWrap WordWrap { get { return _wrap; } set { _wrap = value; Changed?.Invoke(this, EventArgs.Empty); } }

		/// <summary>The horizontal alignment as a WinForms alignment; Default is near.</summary>
		internal HorizontalAlignment ToHorizontal(HorizontalAlignment dflt)
		{
			switch (_h)
			{
				case HorzAlignment.Near: return HorizontalAlignment.Left;
				case HorzAlignment.Center: return HorizontalAlignment.Center;
				case HorzAlignment.Far: return HorizontalAlignment.Right;
				default: return dflt;
			}
		}

		internal StringFormat ToStringFormat()
		{
			var sf = new StringFormat();
			sf.Alignment = _h == HorzAlignment.Center ? StringAlignment.Center : _h == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
			sf.LineAlignment = _v == VertAlignment.Top ? StringAlignment.Near : _v == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center;
			if (_wrap != WordWrap.Wrap) sf.FormatFlags |= StringFormatFlags.NoWrap;
			sf.Trimming = StringTrimming.EllipsisCharacter;
			return sf;
		}
	}

	public class AppearanceOptions
	{
		public bool UseFont { get; set; }
		public bool UseForeColor { get; set; }
		public bool UseBackColor { get; set; }
		public bool UseBorderColor { get; set; }
		public bool UseTextOptions { get; set; }
		public bool HighPriority { get; set; }
	}

	/// <summary>Colours, font and text options of one visual element. Raises Changed on every change.</summary>
	public class AppearanceObject
	{
		private Font _font;
		private Color _fore, _back, _back2, _border;
		private int _fontSizeDelta;

		public AppearanceObject()
		{
			TextOptions = new TextOptions();
			TextOptions.Changed += (s, e) => { Options.UseTextOptions = true; OnChanged(); };
			Options = new AppearanceOptions();
		}

		public event EventHandler Changed;

		public TextOptions TextOptions { get; private set; }
		public AppearanceOptions Options { get; private set; }

		/// <summary>The font set here, or the default control font.</summary>
		public Font Font
		{
			get { return _font ?? Control.DefaultFont; }
			set { _font = value; Options.UseFont = value != null; OnChanged(); }
		}
		public Color ForeColor { get { return _fore; } set { _fore = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); } }
		public Color BackColor { get { return _back; } set { _back = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); } }
		public Color BackColor2 { get { return _back2; } set { _back2 = value; OnChanged(); } }
		public Color BorderColor { get { return _border; } set { _border = value; Options.UseBorderColor = !value.IsEmpty; OnChanged(); } }
		public int FontSizeDelta { get { return _fontSizeDelta; } set { _fontSizeDelta = value; OnChanged(); } }

		internal bool HasFont { get { return _font != null || _fontSizeDelta != 0; } }

		/// <summary>The font with FontSizeDelta applied.</summary>
		internal Font GetFont(Font fallback)
		{
			Font f = _font ?? fallback ?? Control.DefaultFont;
			return _fontSizeDelta == 0 ? f : new Font(f.FontFamily, Math.Max(1, f.Size + _fontSizeDelta), f.Style);
		}

		protected virtual void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
	}

	public class SerializableAppearanceObject : AppearanceObject { }

	/// <summary>A keyboard shortcut.</summary>
	public class KeyShortcut
	{
		public static readonly KeyShortcut Empty = new KeyShortcut(Keys.None);
		public KeyShortcut(Keys key) { Key = key; }
		public Keys Key { get; private set; }
		public bool IsExist { get { return Key != Keys.None; } }
		public override string ToString() { return IsExist ? new KeysConverter().ConvertToString(Key) : string.Empty; }
	}

	/// <summary>Shows tool tips for controls, through a WinForms tool tip.</summary>
	public class ToolTipController : Component
	{
		private readonly ToolTip _tip = new ToolTip();

		public ToolTipController() { }
		public ToolTipController(IContainer container) : this() { container?.Add(this); }

		public int AutoPopDelay { get { return _tip.AutoPopDelay; } set { _tip.AutoPopDelay = value; } }
		public int InitialDelay { get { return _tip.InitialDelay; } set { _tip.InitialDelay = value; } }
		public int ReshowDelay { get { return _tip.ReshowDelay; } set { _tip.ReshowDelay = value; } }
		public ToolTipType ToolTipType { get; set; }

		public void SetToolTip(Control control, string toolTip) { _tip.SetToolTip(control, toolTip); }

		protected override void Dispose(bool disposing)
		{
			if (disposing) _tip.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>The serialized image strip of an ImageCollection; here it carries the images themselves.
	/// A resource can give it as a count of blank 16x16 placeholder images ("35").</summary>
	[Serializable]
	[TypeConverter(typeof(ImageCollectionStreamerConverter))]
	public class ImageCollectionStreamer
	{
		public ImageCollectionStreamer(Image[] images) { Images = images ?? new Image[0]; }
		public Image[] Images { get; private set; }
	}

	/// <summary>Reads an image strip given as a count of blank placeholder images.</summary>
	public class ImageCollectionStreamerConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) { return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType); }

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (!(value is string s)) return base.ConvertFrom(context, culture, value);
			var images = new Image[int.Parse(s.Trim(), CultureInfo.InvariantCulture)];
			for (int i = 0; i < images.Length; i++) images[i] = new Bitmap(16, 16);
			return new ImageCollectionStreamer(images);
		}
	}

	/// <summary>A list of images for bar items, kept in a WinForms image list.</summary>
	public class ImageCollection : Component, ISupportInitialize
	{
		private readonly ImageList _list = new ImageList { ColorDepth = ColorDepth.Depth32Bit };

		public ImageCollection() { }
		public ImageCollection(IContainer container) : this() { container?.Add(this); }

		public ImageList.ImageCollection Images { get { return _list.Images; } }
		public Size ImageSize { get { return _list.ImageSize; } set { _list.ImageSize = value; } }

		public ImageCollectionStreamer ImageStream
		{
			get { var a = new Image[_list.Images.Count]; for (int i = 0; i < a.Length; i++) a[i] = _list.Images[i]; return new ImageCollectionStreamer(a); }
			set { _list.Images.Clear(); if (value != null) foreach (var img in value.Images) _list.Images.Add(img); }
		}

		internal Image GetImage(int index) { return index >= 0 && index < _list.Images.Count ? _list.Images[index] : null; }

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }

		protected override void Dispose(bool disposing)
		{
			if (disposing) _list.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>Mouse arguments whose Handled flag stops the control's own processing.</summary>
	public class DXMouseEventArgs : MouseEventArgs
	{
		public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta) { }
		public bool Handled { get; set; }
	}
}

namespace DevExpress.Utils.Menu
{
	/// <summary>An item of a DevExpress context menu.</summary>
	public class DXMenuItem
	{
		public DXMenuItem() : this(string.Empty) { }
		public DXMenuItem(string caption) { Caption = caption; Enabled = true; Visible = true; }
		public DXMenuItem(string caption, EventHandler click) : this(caption) { if (click != null) Click += click; }

		public string Caption { get; set; }
		public bool Enabled { get; set; }
		public bool Visible { get; set; }
		public bool BeginGroup { get; set; }
		public object Tag { get; set; }
		public Image Image { get; set; }

		public event EventHandler Click;

		public void GenerateClickEvent() { Click?.Invoke(this, EventArgs.Empty); }
	}

	public class DXMenuItemCollection : System.Collections.ObjectModel.Collection<DXMenuItem> { }

	/// <summary>A context menu shown as a WinForms context menu strip.</summary>
	public class DXPopupMenu : DXMenuItem
	{
		public DXPopupMenu() { Items = new DXMenuItemCollection(); }
		public DXMenuItemCollection Items { get; private set; }

		/// <summary>Builds and shows the menu at a point of a control.</summary>
		protected internal void ShowMenu(Control control, Point location)
		{
			if (control == null) return;
			var strip = new ContextMenuStrip();
			foreach (DXMenuItem item in Items)
			{
				if (!item.Visible) continue;
				if (item.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
				var mi = new ToolStripMenuItem(item.Caption, item.Image) { Enabled = item.Enabled };
				DXMenuItem captured = item;
				mi.Click += (s, e) => captured.GenerateClickEvent();
				strip.Items.Add(mi);
			}
			strip.Closed += (s, e) => control.BeginInvoke((Action)strip.Dispose);
			strip.Show(control, location);
		}
	}
}

namespace DevExpress.Utils.Win
{
	/// <summary>An editor that shows a popup window.</summary>
	public interface IPopupControl
	{
		System.Windows.Forms.Control PopupWindow { get; }
	}
}

namespace DevExpress.Utils.Drawing
{
	/// <summary>A graphics surface with cached pens and brushes; here it wraps the Graphics.</summary>
	public class GraphicsCache : IDisposable
	{
		public GraphicsCache(Graphics graphics) { Graphics = graphics; }
		public Graphics Graphics { get; private set; }
		public void Dispose() { }
	}

	/// <summary>The bounds of an element being drawn or measured.</summary>
	public class ObjectInfoArgs
	{
		public Rectangle Bounds { get; set; }
	}

	/// <summary>Draws an editor border and converts between client and outer bounds.</summary>
	public class BorderPainter
	{
		internal BorderPainter(int width) { Width = width; }
		internal int Width { get; private set; }

		public Rectangle CalcBoundsByClientRectangle(ObjectInfoArgs e)
		{
			Rectangle r = e.Bounds;
			r.Inflate(Width, Width);
			return r;
		}
	}
}

namespace DevExpress.Utils.Design
{
	public enum DXTreeSelectionMode { SingleSelect, MultiSelectChildren, MultiSelectChildrenSameBranch }

	/// <summary>A tree view; only single selection is offered.</summary>
	public class DXTreeView : System.Windows.Forms.TreeView
	{
		public DXTreeSelectionMode SelectionMode { get; set; }

		/// <summary>The indent of the expand buttons; the WinForms tree view places them itself.</summary>
		public int DefaultExpandCollapseButtonOffset { get; set; }

		/// <summary>Selects a node and scrolls it into view.</summary>
		public void SelectNode(System.Windows.Forms.TreeNode node)
		{
			SelectedNode = node;
			node?.EnsureVisible();
		}
	}
}
