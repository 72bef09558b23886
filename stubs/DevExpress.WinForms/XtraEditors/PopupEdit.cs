// Stand-in for DevExpress WinForms: editors with a drop-down window (combo box, font, date and
// calculator editors). The drop-down is a borderless owned form shown under the editor.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Popup
{
	/// <summary>The drop-down window of a popup editor. It closes when it loses activation, on Escape (cancel) and on Enter (accept).</summary>
	public class PopupBaseForm : Form
	{
		public PopupBaseForm(PopupBaseEdit ownerEdit)
		{
			OwnerEdit = ownerEdit;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			KeyPreview = true;
			Padding = new Padding(1);
			BackColor = SystemColors.ControlDark;
			MinimumSize = new Size(40, 20);
		}

		public PopupBaseEdit OwnerEdit { get; private set; }

		/// <summary>Called before the window is shown, to show the editor's current value.</summary>
		public virtual void ShowPopupForm() { }

		/// <summary>The value the window proposes when it is closed with acceptance.</summary>
		public virtual object ResultValue { get { return OwnerEdit.EditValue; } }

		/// <summary>The size wanted when the editor sets none.</summary>
		protected internal virtual Size CalcFormSize() { return new Size(Math.Max(OwnerEdit.Width, 150), 150); }

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			if (Visible) OwnerEdit.ClosePopup(PopupCloseMode.Immediate);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled) return;
			if (e.KeyCode == Keys.Escape) { OwnerEdit.ClosePopup(PopupCloseMode.Cancel); e.Handled = true; }
			else if (e.KeyCode == Keys.Enter) { OwnerEdit.ClosePopup(PopupCloseMode.Normal); e.Handled = true; }
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Escape) { OwnerEdit.ClosePopup(PopupCloseMode.Cancel); return true; }
			return base.ProcessDialogKey(keyData);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// The window is kept for the next drop-down; closing it only hides it.
			if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; OwnerEdit.ClosePopup(PopupCloseMode.Cancel); }
			base.OnFormClosing(e);
		}
	}

	/// <summary>The drop-down list of a combo box editor.</summary>
	public class PopupListBoxForm : PopupBaseForm
	{
		private readonly ListBox _list;

		public PopupListBoxForm(ComboBoxEdit ownerEdit) : base(ownerEdit)
		{
			_list = new ListBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None, IntegralHeight = false, DrawMode = DrawMode.OwnerDrawFixed };
			_list.DrawItem += List_DrawItem;
			_list.MouseClick += (s, e) => { int i = _list.IndexFromPoint(e.Location); if (i >= 0) { _list.SelectedIndex = i; OwnerEdit.ClosePopup(PopupCloseMode.Normal); } };
			Controls.Add(_list);
		}

		private ComboBoxEdit Combo { get { return (ComboBoxEdit)OwnerEdit; } }

		public override void ShowPopupForm()
		{
			RepositoryItemComboBox p = Combo.Properties;
			_list.Font = p.AppearanceDropDown.Options.UseFont ? p.AppearanceDropDown.Font : Combo.Font;
			_list.ForeColor = p.AppearanceDropDown.Options.UseForeColor ? p.AppearanceDropDown.ForeColor : Combo.ForeColor;
			_list.BackColor = p.AppearanceDropDown.Options.UseBackColor ? p.AppearanceDropDown.BackColor : SystemColors.Window;
			_list.ItemHeight = _list.Font.Height + 2;
			_list.BeginUpdate();
			_list.Items.Clear();
			foreach (object o in Combo.GetSortedItems()) _list.Items.Add(o);
			_list.EndUpdate();
			_list.SelectedIndex = _list.Items.IndexOf(Combo.SelectedItem);
		}

		public override object ResultValue { get { return _list.SelectedIndex >= 0 ? _list.SelectedItem : OwnerEdit.EditValue; } }

		protected internal override Size CalcFormSize()
		{
			int rows = Math.Max(1, Math.Min(Combo.Properties.DropDownRows, Math.Max(1, Combo.Properties.Items.Count)));
			Font f = Combo.Properties.AppearanceDropDown.Options.UseFont ? Combo.Properties.AppearanceDropDown.Font : Combo.Font;
			return new Size(OwnerEdit.Width, rows * (f.Height + 2) + 2);
		}

		private void List_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index < 0) return;
			HorizontalAlignment a = Combo.Properties.AppearanceDropDown.TextOptions.ToHorizontal(HorizontalAlignment.Left);
			TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine |
				(a == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter : a == HorizontalAlignment.Right ? TextFormatFlags.Right : TextFormatFlags.Left);
			TextRenderer.DrawText(e.Graphics, Combo.Properties.GetDisplayText(_list.Items[e.Index]), e.Font, e.Bounds, e.ForeColor, flags);
			e.DrawFocusRectangle();
		}
	}
}

namespace DevExpress.XtraEditors
{
	/// <summary>An editor that shows a drop-down window from its combo button.</summary>
	public class PopupBaseEdit : ButtonEdit, IPopupControl
	{
		private PopupBaseForm _popupForm;
		private bool _closing;

		public PopupBaseEdit() { }

		public override string EditorTypeName { get { return "PopupBaseEdit"; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemPopupBase Properties { get { return (RepositoryItemPopupBase)base.Properties; } }

		public bool IsPopupOpen { get { return _popupForm != null && _popupForm.Visible; } }

		Control IPopupControl.PopupWindow { get { return _popupForm; } }

		public event EventHandler Popup;
		public event CancelEventHandler QueryPopUp;
		public event ClosedEventHandler Closed;

		/// <summary>Creates the drop-down window; it is created once and reused.</summary>
		protected virtual PopupBaseForm CreatePopupForm() { return null; }

		/// <summary>Called after the drop-down window is shown.</summary>
		protected virtual void OnPopupShown() { }

		public virtual void ShowPopup()
		{
			if (IsPopupOpen || Properties.ReadOnly || !Enabled) return;
			var q = new CancelEventArgs();
			QueryPopUp?.Invoke(this, q);
			if (q.Cancel) return;
			if (_popupForm == null) _popupForm = CreatePopupForm();
			if (_popupForm == null) return;
			_popupForm.ShowPopupForm();
			Size size = Properties.PopupFormSize.IsEmpty ? _popupForm.CalcFormSize() : Properties.PopupFormSize;
			Point below = PointToScreen(new Point(0, Height));
			Rectangle screen = Screen.FromControl(this).WorkingArea;
			if (below.Y + size.Height > screen.Bottom) below.Y = PointToScreen(Point.Empty).Y - size.Height;
			if (below.X + size.Width > screen.Right) below.X = Math.Max(screen.Left, screen.Right - size.Width);
			_popupForm.Bounds = new Rectangle(below, size);
			_popupForm.Show(FindForm());
			OnPopupShown();
			Popup?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Hides the drop-down; Normal and ButtonClick take its value.</summary>
		public virtual void ClosePopup(PopupCloseMode mode)
		{
			if (!IsPopupOpen || _closing) return;
			_closing = true;
			try
			{
				object value = _popupForm.ResultValue;
				_popupForm.Hide();
				if (mode == PopupCloseMode.Normal || mode == PopupCloseMode.ButtonClick) AcceptPopupValue(value);
				if (CanFocus) Focus();
				var e = new ClosedEventArgs();
				Closed?.Invoke(this, e);
			}
			finally { _closing = false; }
		}

		/// <summary>Takes the value chosen in the drop-down.</summary>
		protected virtual void AcceptPopupValue(object value) { SetEditValue(value, true); }

		protected override void OnButtonPressed(EditorButton button)
		{
			base.OnButtonPressed(button);
			if (button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.Down)
			{
				if (IsPopupOpen) ClosePopup(PopupCloseMode.Cancel); else ShowPopup();
			}
		}

		internal override void OnTextAreaClick() { if (IsPopupOpen) ClosePopup(PopupCloseMode.Cancel); else ShowPopup(); }

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if ((e.KeyCode == Keys.Down && e.Alt) || e.KeyCode == Keys.F4)
			{
				ShowPopup();
				e.Handled = true;
				return;
			}
			base.OnKeyDown(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			if (IsPopupOpen && !_popupForm.ContainsFocus) ClosePopup(PopupCloseMode.Immediate);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _popupForm != null) _popupForm.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>A combo box editor: free text or one of its items.</summary>
	public class ComboBoxEdit : PopupBaseEdit
	{
		public ComboBoxEdit() { }

		public override string EditorTypeName { get { return "ComboBoxEdit"; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }

		public int SelectedIndex
		{
			get { return Properties.Items.IndexOf(EditValue); }
			set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null; }
		}

		public object SelectedItem
		{
			get { int i = SelectedIndex; return i >= 0 ? Properties.Items[i] : null; }
			set { EditValue = value; }
		}

		public event EventHandler SelectedValueChanged;

		/// <summary>The items in drop-down order.</summary>
		internal System.Collections.Generic.List<object> GetSortedItems()
		{
			var list = new System.Collections.Generic.List<object>(Properties.Items);
			if (Properties.Sorted) list.Sort((a, b) => string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCulture));
			return list;
		}

		protected override PopupBaseForm CreatePopupForm() { return new PopupListBoxForm(this); }

		protected override string FormatEditValue(object value)
		{
			return value == null || value is DBNull ? string.Empty : Properties.GetDisplayText(value);
		}

		protected override object ParseEditText(string text)
		{
			foreach (object item in Properties.Items) if (Properties.GetDisplayText(item) == text) return item;
			return text;
		}

		protected override void OnEditValueChanged()
		{
			base.OnEditValueChanged();
			SelectedValueChanged?.Invoke(this, EventArgs.Empty);
		}

		internal override bool IsMaskBoxInputKey(Keys keyData)
		{
			Keys k = keyData & Keys.KeyCode;
			return k == Keys.Up || k == Keys.Down || base.IsMaskBoxInputKey(keyData);
		}

		/// <summary>Up and Down step through the items while the drop-down is closed.</summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled || Properties.ReadOnly || e.Alt || IsPopupOpen) return;
			var items = GetSortedItems();
			if (items.Count == 0 || (e.KeyCode != Keys.Up && e.KeyCode != Keys.Down)) return;
			int i = items.IndexOf(SelectedItem);
			i = e.KeyCode == Keys.Up ? Math.Max(0, i - 1) : Math.Min(items.Count - 1, i + 1);
			SetEditValue(items[i], true);
			SelectAll();
			e.Handled = true;
		}

		/// <summary>With AutoComplete the typed text is completed with the first item starting with it; a
		/// combo that cannot be typed into selects the next item starting with the typed character.</summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (e.Handled || char.IsControl(e.KeyChar) || Properties.ReadOnly) return;
			var items = GetSortedItems();
			if (IsTextReadOnly)
			{
				int start = items.IndexOf(SelectedItem);
				for (int n = 1; n <= items.Count; n++)
				{
					object item = items[(start + n + items.Count) % items.Count];
					if (Properties.GetDisplayText(item).StartsWith(e.KeyChar.ToString(), StringComparison.CurrentCultureIgnoreCase)) { SetEditValue(item, true); break; }
				}
				e.Handled = true;
				return;
			}
			if (!Properties.AutoComplete || SelectionStart + SelectionLength != Text.Length) return;
			string prefix = Text.Substring(0, SelectionStart) + e.KeyChar;
			foreach (object item in items)
			{
				string text = Properties.GetDisplayText(item);
				if (!text.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase)) continue;
				SetEditValue(item, true);
				Select(prefix.Length, Text.Length - prefix.Length);
				e.Handled = true;
				return;
			}
		}
	}

	/// <summary>A combo box editor listing the installed font names.</summary>
	public class FontEdit : ComboBoxEdit
	{
		public FontEdit()
		{
			if (Properties.Items.Count == 0)
			{
				Properties.Items.BeginUpdate();
				foreach (FontFamily f in FontFamily.Families) Properties.Items.Add(f.Name);
				Properties.Items.EndUpdate();
			}
		}

		public override string EditorTypeName { get { return "FontEdit"; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemFontEdit Properties { get { return (RepositoryItemFontEdit)base.Properties; } }
	}

	/// <summary>A date editor with a drop-down calendar.</summary>
	public class DateEdit : PopupBaseEdit
	{
		public DateEdit() { }

		public override string EditorTypeName { get { return "DateEdit"; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemDateEdit Properties { get { return (RepositoryItemDateEdit)base.Properties; } }

		/// <summary>The date; NullDate when the editor is empty.</summary>
		public DateTime DateTime
		{
			get { return EditValue is DateTime ? (DateTime)EditValue : Properties.NullDate; }
			set { EditValue = value; }
		}

		public event EventHandler DateTimeChanged;

		protected override string FormatEditValue(object value)
		{
			if (value is DateTime && (DateTime)value == Properties.NullDate) return string.Empty;
			return base.FormatEditValue(value);
		}

		protected override void OnEditValueChanged()
		{
			base.OnEditValueChanged();
			DateTimeChanged?.Invoke(this, EventArgs.Empty);
		}

		protected override PopupBaseForm CreatePopupForm() { return new DateEditPopupForm(this); }

		/// <summary>The drop-down calendar, with Today and Clear buttons.</summary>
		private sealed class DateEditPopupForm : PopupBaseForm
		{
			private readonly MonthCalendar _calendar;
			private readonly FlowLayoutPanel _buttons;
			private readonly Button _today, _clear;
			private object _result;

			public DateEditPopupForm(DateEdit owner) : base(owner)
			{
				_calendar = new MonthCalendar { MaxSelectionCount = 1, Dock = DockStyle.Top };
				_calendar.DateSelected += (s, e) => { _result = e.Start.Date + TimeOfDay; OwnerEdit.ClosePopup(PopupCloseMode.Normal); };
				_today = new Button { Text = "Today", AutoSize = true };
				_today.Click += (s, e) => { _result = DateTime.Today + TimeOfDay; OwnerEdit.ClosePopup(PopupCloseMode.Normal); };
				_clear = new Button { Text = "Clear", AutoSize = true };
				_clear.Click += (s, e) => { _result = Edit.AllowsNull ? null : (object)Edit.Properties.NullDate; OwnerEdit.ClosePopup(PopupCloseMode.Normal); };
				_buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, BackColor = SystemColors.Control };
				_buttons.Controls.Add(_today);
				_buttons.Controls.Add(_clear);
				Controls.Add(_buttons);
				Controls.Add(_calendar);
			}

			private DateEdit Edit { get { return (DateEdit)OwnerEdit; } }

			private TimeSpan TimeOfDay { get { return Edit.EditValue is DateTime ? ((DateTime)Edit.EditValue).TimeOfDay : TimeSpan.Zero; } }

			public override object ResultValue { get { return _result; } }

			public override void ShowPopupForm()
			{
				RepositoryItemDateEdit p = Edit.Properties;
				_calendar.MinDate = p.MinValue == DateTime.MinValue ? DateTimePicker.MinimumDateTime : p.MinValue;
				_calendar.MaxDate = p.MaxValue == DateTime.MinValue ? DateTimePicker.MaximumDateTime : p.MaxValue;
				_calendar.ShowToday = p.ShowToday;
				_calendar.ShowWeekNumbers = p.ShowWeekNumbers;
				_today.Visible = p.ShowToday;
				_clear.Visible = p.ShowClear;
				DateTime d = Edit.EditValue is DateTime ? (DateTime)Edit.EditValue : DateTime.Today;
				if (d >= _calendar.MinDate && d <= _calendar.MaxDate) _calendar.SetDate(d);
				_result = Edit.EditValue;
			}

			protected internal override Size CalcFormSize()
			{
				Size s = _calendar.SingleMonthSize;
				return new Size(s.Width + 2, s.Height + _today.PreferredSize.Height + 12);
			}
		}
	}

	/// <summary>A numeric editor with a drop-down calculator.</summary>
	public class CalcEdit : PopupBaseEdit
	{
		public CalcEdit() { EditValue = 0m; }

		public override string EditorTypeName { get { return "CalcEdit"; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemCalcEdit Properties { get { return (RepositoryItemCalcEdit)base.Properties; } }

		public decimal Value
		{
			get { try { return EditValue == null || EditValue is DBNull ? 0m : Convert.ToDecimal(EditValue); } catch (FormatException) { return 0m; } }
			set { EditValue = value; }
		}

		public event SpinEventHandler Spin;

		internal override bool IsMaskBoxInputKey(Keys keyData)
		{
			Keys k = keyData & Keys.KeyCode;
			return k == Keys.Up || k == Keys.Down || base.IsMaskBoxInputKey(keyData);
		}

		/// <summary>Up, Down and the mouse wheel raise Spin; unless handled they step the value by one.</summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled || e.Modifiers != Keys.None || (e.KeyCode != Keys.Up && e.KeyCode != Keys.Down) || Properties.ReadOnly) return;
			DoSpin(e.KeyCode == Keys.Up);
			e.Handled = true;
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (e.Delta != 0 && ContainsFocus && !Properties.ReadOnly) DoSpin(e.Delta > 0);
		}

		private void DoSpin(bool up)
		{
			var e = new SpinEventArgs(up);
			Spin?.Invoke(this, e);
			if (!e.Handled) Value = Value + (up ? 1 : -1);
		}

		protected override PopupBaseForm CreatePopupForm() { return new CalculatorForm(this); }

		/// <summary>A four-function calculator.</summary>
		private sealed class CalculatorForm : PopupBaseForm
		{
			private readonly TextBox _display;
			private decimal _acc;
			private char _op;
			private bool _fresh = true;

			public CalculatorForm(CalcEdit owner) : base(owner)
			{
				var grid = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 4, RowCount = 5, BackColor = SystemColors.Control };
				for (int i = 0; i < 4; i++) grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
				for (int i = 0; i < 5; i++) grid.RowStyles.Add(new RowStyle(SizeType.Percent, 20));
				// The keys cover only digits, the decimal point, the four operations, equals and
				// clear, while the DevExpress calculator also has memory, square root, percent,
				// reciprocal and backspace keys.
				string keys = "789/456*123-0.=+C";
				foreach (char k in keys)
				{
					var b = new Button { Text = k.ToString(), Dock = DockStyle.Fill, Margin = new Padding(1) };
					char key = k;
					b.Click += (s, e) => Press(key);
					grid.Controls.Add(b);
				}
				_display = new TextBox { Dock = DockStyle.Top, ReadOnly = true, TextAlign = HorizontalAlignment.Right };
				Controls.Add(grid);
				Controls.Add(_display);
			}

			public override object ResultValue { get { decimal d; return decimal.TryParse(_display.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out d) ? d : OwnerEdit.EditValue; } }

			public override void ShowPopupForm()
			{
				_display.Text = Convert.ToString(((CalcEdit)OwnerEdit).Value, CultureInfo.CurrentCulture);
				_acc = 0; _op = '\0'; _fresh = true;
			}

			protected internal override Size CalcFormSize() { return new Size(Math.Max(OwnerEdit.Width, 160), 180); }

			protected override void OnKeyPress(KeyPressEventArgs e)
			{
				base.OnKeyPress(e);
				if ("0123456789./*-+=".IndexOf(e.KeyChar) >= 0) { Press(e.KeyChar); e.Handled = true; }
			}

			private void Press(char k)
			{
				string sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
				decimal cur;
				decimal.TryParse(_display.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out cur);
				if (char.IsDigit(k) || k == '.')
				{
					string add = k == '.' ? sep : k.ToString();
					if (_fresh) { _display.Text = k == '.' ? "0" + sep : add; _fresh = false; }
					else if (k != '.' || !_display.Text.Contains(sep)) _display.Text += add;
					return;
				}
				if (k == 'C') { _display.Text = "0"; _acc = 0; _op = '\0'; _fresh = true; return; }
				if (_op != '\0' && !_fresh)
				{
					try
					{
						switch (_op)
						{
							case '+': cur = _acc + cur; break;
							case '-': cur = _acc - cur; break;
							case '*': cur = _acc * cur; break;
							case '/': cur = cur == 0 ? 0 : _acc / cur; break;
						}
					}
					catch (OverflowException) { cur = 0; }
					_display.Text = cur.ToString(CultureInfo.CurrentCulture);
				}
				_acc = cur;
				_op = k == '=' ? '\0' : k;
				_fresh = true;
			}
		}
	}
}
