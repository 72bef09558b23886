// Stand-in for DevExpress WinForms: editor buttons, editor enums and editor event arguments.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
	public enum ImageLocation { Default, MiddleCenter, MiddleLeft, MiddleRight, TopCenter, BottomCenter }
}

namespace DevExpress.XtraEditors.Controls
{
	public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Combo, Plus, Minus, Delete, OK, Clear, Search, SpinUp, SpinDown, SpinLeft, SpinRight }

	public enum SpinStyles { Vertical, Horizontal }

	public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

	public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

	public enum EditValueChangedFiringMode { Default, Buffered }

	public enum WeekNumberRule { Default, FirstDay, FirstFullWeek, FirstFourDayWeek }

	public enum PopupCloseMode { Normal, Cancel, Immediate, CloseUpKey, ButtonClick }

	/// <summary>A button drawn inside a button editor.</summary>
	public class EditorButton
	{
		private bool _visible = true, _enabled = true, _isLeft;
		private string _caption = string.Empty;
		private ButtonPredefines _kind;
		private int _width = -1;

		public EditorButton() : this(ButtonPredefines.Combo) { }
		public EditorButton(ButtonPredefines kind) { _kind = kind; }

		public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
			ImageLocation imageLocation, Image image, KeyShortcut shortcut, SerializableAppearanceObject appearance,
			string toolTip, object tag, object superTip, bool enableImageTransparency)
		{
			// The image location, appearance, super tip and image transparency arguments are
			// dropped here, while DevExpress applies them to the button.
			_kind = kind; _caption = caption ?? string.Empty; _width = width; _enabled = enabled; _visible = visible;
			_isLeft = isLeft; Image = image; Shortcut = shortcut; ToolTip = toolTip; Tag = tag;
		}

		internal event EventHandler Changed;

		public ButtonPredefines Kind { get { return _kind; } set { _kind = value; OnChanged(); } }
		public string Caption { get { return _caption; } set { _caption = value ?? string.Empty; OnChanged(); } }
		public bool Visible { get { return _visible; } set { _visible = value; OnChanged(); } }
		public bool Enabled { get { return _enabled; } set { _enabled = value; OnChanged(); } }
		public bool IsLeft { get { return _isLeft; } set { _isLeft = value; OnChanged(); } }
		public int Width { get { return _width; } set { _width = value; OnChanged(); } }
		public Image Image { get; set; }
		public KeyShortcut Shortcut { get; set; }
		public string ToolTip { get; set; }
		public object Tag { get; set; }

		private void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
	}

	public class EditorButtonCollection : Collection<EditorButton>
	{
		internal event EventHandler CollectionChanged;

		public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }

		protected override void InsertItem(int index, EditorButton item)
		{
			base.InsertItem(index, item);
			item.Changed += OnButtonChanged;
			OnButtonChanged(this, EventArgs.Empty);
		}

		protected override void RemoveItem(int index)
		{
			this[index].Changed -= OnButtonChanged;
			base.RemoveItem(index);
			OnButtonChanged(this, EventArgs.Empty);
		}

		protected override void ClearItems()
		{
			foreach (var b in this) b.Changed -= OnButtonChanged;
			base.ClearItems();
			OnButtonChanged(this, EventArgs.Empty);
		}

		private void OnButtonChanged(object sender, EventArgs e) { CollectionChanged?.Invoke(this, EventArgs.Empty); }
	}

	/// <summary>The items of a combo box editor.</summary>
	public class ComboBoxItemCollection : Collection<object>
	{
		private int _updateCount;
		internal event EventHandler CollectionChanged;

		public void AddRange(ICollection items) { BeginUpdate(); try { foreach (object o in items) Add(o); } finally { EndUpdate(); } }
		public void AddRange(object[] items) { AddRange((ICollection)items); }
		public void BeginUpdate() { _updateCount++; }
		public void EndUpdate() { if (--_updateCount == 0) OnChanged(); }

		protected override void InsertItem(int index, object item) { base.InsertItem(index, item); OnChanged(); }
		protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
		protected override void SetItem(int index, object item) { base.SetItem(index, item); OnChanged(); }
		protected override void ClearItems() { base.ClearItems(); OnChanged(); }

		private void OnChanged() { if (_updateCount == 0) CollectionChanged?.Invoke(this, EventArgs.Empty); }
	}

	public class ChangingEventArgs : CancelEventArgs
	{
		public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
		public object OldValue { get; private set; }
		public object NewValue { get; set; }
	}

	public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

	public class ButtonPressedEventArgs : EventArgs
	{
		public ButtonPressedEventArgs(EditorButton button) { Button = button; }
		public EditorButton Button { get; private set; }
	}

	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

	public class SpinEventArgs : EventArgs
	{
		public SpinEventArgs(bool isSpinUp) { IsSpinUp = isSpinUp; }
		public bool IsSpinUp { get; private set; }
		public bool Handled { get; set; }
	}

	public delegate void SpinEventHandler(object sender, SpinEventArgs e);

	public class ClosedEventArgs : EventArgs { }

	public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);
}
