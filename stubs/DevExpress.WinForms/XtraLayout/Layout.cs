// Stand-in for DevExpress WinForms: the layout control, which places its controls through layout
// items in groups (stacked vertically, or side by side in a horizontal group).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
	public struct Padding
	{
		public Padding(int all) : this(all, all, all, all) { }
		public Padding(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
		public int Left { get; set; }
		public int Right { get; set; }
		public int Top { get; set; }
		public int Bottom { get; set; }
	}

	public enum LayoutType { Vertical, Horizontal }
}

namespace DevExpress.XtraLayout
{
	public abstract class BaseLayoutItem
	{
		public string Name { get; set; } = string.Empty;
		/// <summary>
		/// TextVisible is stored, but this stub never draws or sizes a label for it, while a
		/// DevExpress layout item shows its text beside the control by default.
		/// </summary>
		public bool TextVisible { get; set; } = true;
		public Utils.Padding Padding { get; set; } = new Utils.Padding(2);
		public LayoutControlGroup Parent { get; internal set; }
		public LayoutControl Owner { get; internal set; }

		/// <summary>Whether the item takes the room left over in its group.</summary>
		internal abstract bool Fills { get; }
		internal abstract Size PreferredSize { get; }
		internal abstract void Arrange(Rectangle bounds);
	}

	/// <summary>An item that places one control.</summary>
	public class LayoutControlItem : BaseLayoutItem
	{
		public LayoutControlItem() { }

		/// <summary>Creates an item for a control and adds the control to the layout control.</summary>
		public LayoutControlItem(LayoutControl layoutControl, Control control)
		{
			Owner = layoutControl;
			Control = control;
			if (control != null && control.Parent != layoutControl) layoutControl.Controls.Add(control);
		}

		public Control Control { get; set; }
		public ContentAlignment ControlAlignment { get; set; } = ContentAlignment.TopLeft;

		internal override bool Fills { get { return Control is GridControl || Control is MemoEdit || (Control != null && Control.Dock == DockStyle.Fill); } }

		internal override Size PreferredSize
		{
			get
			{
				if (Control == null) return Size.Empty;
				return new Size(Control.Width + Padding.Left + Padding.Right, Control.Height + Padding.Top + Padding.Bottom);
			}
		}

		internal override void Arrange(Rectangle bounds)
		{
			if (Control == null) return;
			var r = new Rectangle(bounds.X + Padding.Left, bounds.Y + Padding.Top,
				Math.Max(0, bounds.Width - Padding.Left - Padding.Right), Math.Max(0, bounds.Height - Padding.Top - Padding.Bottom));
			if (!Fills && Control.Height < r.Height)
			{
				int y = ControlAlignment == ContentAlignment.MiddleCenter || ControlAlignment == ContentAlignment.MiddleLeft || ControlAlignment == ContentAlignment.MiddleRight
					? r.Y + (r.Height - Control.Height) / 2 : r.Y;
				r = new Rectangle(r.X, y, r.Width, Control.Height);
			}
			Control.Bounds = r;
		}
	}

	/// <summary>A group of items, stacked vertically or placed side by side.</summary>
	public class LayoutControlGroup : BaseLayoutItem
	{
		private readonly List<BaseLayoutItem> _items = new List<BaseLayoutItem>();

		public LayoutControlGroup() { Padding = new Utils.Padding(0); }

		public LayoutType LayoutType { get; set; }

		public BaseLayoutItem Add(BaseLayoutItem item)
		{
			item.Parent?._items.Remove(item);
			item.Parent = this;
			if (item.Owner == null) item.Owner = Owner;
			_items.Add(item);
			Owner?.PerformLayout();
			return item;
		}

		public LayoutControlGroup AddGroup()
		{
			var g = new LayoutControlGroup { Owner = Owner, TextVisible = false };
			Add(g);
			return g;
		}

		/// <summary>Removes every item; the controls they placed stay where they are.</summary>
		public void Clear()
		{
			foreach (var i in _items) i.Parent = null;
			_items.Clear();
			Owner?.PerformLayout();
		}

		internal IEnumerable<LayoutControlItem> AllItems()
		{
			foreach (var i in _items)
			{
				if (i is LayoutControlItem ci) yield return ci;
				else if (i is LayoutControlGroup g) foreach (var n in g.AllItems()) yield return n;
			}
		}

		internal override bool Fills { get { foreach (var i in _items) if (i.Fills) return true; return false; } }

		internal override Size PreferredSize
		{
			get
			{
				int w = 0, h = 0;
				foreach (var i in _items)
				{
					Size s = i.PreferredSize;
					if (LayoutType == LayoutType.Horizontal) { w += s.Width; h = Math.Max(h, s.Height); }
					else { h += s.Height; w = Math.Max(w, s.Width); }
				}
				return new Size(w, h);
			}
		}

		internal override void Arrange(Rectangle bounds)
		{
			bool horizontal = LayoutType == LayoutType.Horizontal;
			int fixedSize = 0, fillCount = 0;
			foreach (var i in _items)
			{
				if (i.Fills || (horizontal && !(i is LayoutControlItem li && li.Control is SimpleButton))) fillCount++;
				else fixedSize += horizontal ? i.PreferredSize.Width : i.PreferredSize.Height;
			}
			int total = horizontal ? bounds.Width : bounds.Height;
			int fillSize = fillCount == 0 ? 0 : Math.Max(0, (total - fixedSize) / fillCount);
			int pos = horizontal ? bounds.X : bounds.Y;
			foreach (var i in _items)
			{
				bool fill = i.Fills || (horizontal && !(i is LayoutControlItem li && li.Control is SimpleButton));
				int size = fill ? fillSize : horizontal ? i.PreferredSize.Width : i.PreferredSize.Height;
				i.Arrange(horizontal ? new Rectangle(pos, bounds.Y, size, bounds.Height) : new Rectangle(bounds.X, pos, bounds.Width, size));
				pos += size;
			}
		}
	}

	/// <summary>A control that lays out its controls through the items of its Root group.</summary>
	public class LayoutControl : ContainerControl
	{
		public LayoutControl()
		{
			Root = new LayoutControlGroup { Owner = this, Name = "Root", TextVisible = false };
		}

		public LayoutControlGroup Root { get; private set; }

		/// <summary>The item that places a control, or null.</summary>
		public LayoutControlItem GetItemByControl(Control control)
		{
			foreach (var i in Root.AllItems()) if (i.Control == control) return i;
			return null;
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			Root.Arrange(ClientRectangle);
		}
	}
}
