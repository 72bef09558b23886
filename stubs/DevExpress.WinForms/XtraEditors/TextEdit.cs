// Stand-in for DevExpress WinForms: the text editor (a WinForms text box inside a border, with
// input masks), the memo editor and the button editor.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
	/// <summary>The text box inside a text editor. Its keyboard and mouse events are passed to the editor first.</summary>
	public class TextBoxMaskBox : TextBox
	{
		private readonly TextEdit _owner;

		internal TextBoxMaskBox(TextEdit owner)
		{
			_owner = owner;
			BorderStyle = System.Windows.Forms.BorderStyle.None;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			_owner.OnMaskBoxKeyDown(e);
			if (!e.Handled) base.OnKeyDown(e);
		}

		protected override void OnKeyUp(KeyEventArgs e) { _owner.OnMaskBoxKeyUp(e); base.OnKeyUp(e); }

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			_owner.OnMaskBoxKeyPress(e);
			if (!e.Handled) base.OnKeyPress(e);
		}

		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e) { _owner.OnMaskBoxPreviewKeyDown(e); base.OnPreviewKeyDown(e); }

		protected override bool ProcessDialogKey(Keys keyData)
		{
			return _owner.ProcessEnterMove(keyData) || base.ProcessDialogKey(keyData);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			return _owner.IsMaskBoxInputKey(keyData) || base.IsInputKey(keyData);
		}

		protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); _owner.OnMaskBoxMouse(e, 0); }
		protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); _owner.OnMaskBoxMouse(e, 1); }
		protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); _owner.OnMaskBoxMouse(e, 2); }
		protected override void OnDoubleClick(EventArgs e) { base.OnDoubleClick(e); _owner.OnMaskBoxDoubleClick(e); }
	}

	/// <summary>A single line text editor with input masks.</summary>
	public class TextEdit : BaseEdit
	{
		private readonly TextBoxMaskBox _maskBox;
		private bool _updatingText, _fromTyping, _passingFocus;
		private object _typedValue;
		private MaskedTextProvider _provider;

		public TextEdit()
		{
			_maskBox = new TextBoxMaskBox(this);
			_maskBox.TextChanged += MaskBox_TextChanged;
			_maskBox.GotFocus += (s, e) => RaiseGotFocus(e);
			_maskBox.LostFocus += (s, e) => RaiseLostFocus(e);
			Controls.Add(_maskBox);
			OnPropertiesChanged();
			UpdateText();
		}

		public override string EditorTypeName { get { return "TextEdit"; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)base.Properties; } }

		public TextBoxMaskBox MaskBox { get { return _maskBox; } }

		/// <summary>The displayed text. Setting it sets EditValue from the text.</summary>
		public override string Text
		{
			get { return _maskBox == null ? string.Empty : _maskBox.Text; }
			set
			{
				if (_maskBox == null) return;
				SetEditValue(ParseEditText(value ?? string.Empty), false);
				UpdateText();
			}
		}

		public int SelectionStart { get { return _maskBox.SelectionStart; } set { _maskBox.SelectionStart = value; } }
		public int SelectionLength { get { return _maskBox.SelectionLength; } set { _maskBox.SelectionLength = value; } }

		public void SelectAll() { _maskBox.SelectAll(); }
		public void Select(int start, int length) { _maskBox.Select(start, length); }

		/// <summary>Whether the text box takes several lines.</summary>
		protected virtual bool IsMultiline { get { return false; } }

		/// <summary>The area of the inner text box.</summary>
		protected virtual Rectangle GetTextBounds()
		{
			Rectangle r = ClientRectangle;
			int b = BorderWidth + 1;
			r.Inflate(-b, -b);
			return r;
		}

		#region Value and text

		/// <summary>The text shown for a value.</summary>
		protected virtual string FormatEditValue(object value)
		{
			MaskProperties mask = Properties.Mask;
			if (_provider != null)
			{
				_provider.Clear();
				if (value != null && !(value is DBNull)) _provider.Set(Convert.ToString(value));
				return _provider.ToDisplayString();
			}
			if (value == null || value is DBNull) return string.Empty;
			if (mask.EditMask.Length > 0 && value is IFormattable f
				&& (mask.MaskType == MaskType.Numeric || mask.MaskType == MaskType.DateTime || mask.MaskType == MaskType.DateTimeAdvancingCaret))
			{
				try { return mask.Format(f); }
				catch (FormatException) { }
				catch (OverflowException) { }
			}
			if (Properties.EditFormat.FormatType != Utils.FormatType.None) return Properties.EditFormat.GetDisplayText(value);
			return Convert.ToString(value, mask.CultureOrCurrent);
		}

		/// <summary>The value for a text. Text that does not parse under a numeric or date mask keeps the current value.</summary>
		protected virtual object ParseEditText(string text)
		{
			MaskProperties mask = Properties.Mask;
			if (_provider != null)
			{
				_provider.Set(text);
				return _provider.ToString(false, mask.SaveLiteral);
			}
			switch (mask.MaskType)
			{
				case MaskType.Numeric:
					if (text.Trim().Length == 0) return AllowsNull ? null : (object)0m;
					decimal d;
					if (TryParseNumber(text, out d)) return d;
					return EditValue;
				case MaskType.DateTime:
				case MaskType.DateTimeAdvancingCaret:
					if (text.Trim().Length == 0) return AllowsNull ? null : EditValue;
					DateTime t;
					if (TryParseDate(text, out t)) return t;
					return EditValue;
			}
			return text;
		}

		internal bool AllowsNull { get { return Properties.AllowNullInput != Utils.DefaultBoolean.False; } }

		internal bool TryParseNumber(string text, out decimal value)
		{
			CultureInfo c = Properties.Mask.CultureOrCurrent;
			string t = text.Replace(c.NumberFormat.PercentSymbol, string.Empty).Trim();
			return decimal.TryParse(t, NumberStyles.Any, c, out value);
		}

		internal bool TryParseDate(string text, out DateTime value)
		{
			CultureInfo c = Properties.Mask.CultureOrCurrent;
			string m = Properties.Mask.EditMask;
			return (m.Length > 0 && DateTime.TryParseExact(text, m, c, DateTimeStyles.AllowWhiteSpaces, out value))
				|| DateTime.TryParse(text, c, DateTimeStyles.AllowWhiteSpaces, out value);
		}

		/// <summary>Shows the text of the current value.</summary>
		protected void UpdateText()
		{
			if (_maskBox == null) return;
			string text = FormatEditValue(EditValue);
			if (_maskBox.Text == text) return;
			_updatingText = true;
			try { _maskBox.Text = text; }
			finally { _updatingText = false; }
			OnTextChanged(EventArgs.Empty);
		}

		protected override void OnEditValueChanged()
		{
			// While typing, the text already shows the value unless a handler replaced it.
			if (!_fromTyping || !Equals(EditValue, _typedValue)) UpdateText();
			base.OnEditValueChanged();
		}

		protected override void OnEditValueRejected() { UpdateText(); }

		private void MaskBox_TextChanged(object sender, EventArgs e)
		{
			if (_updatingText) return;
			_typedValue = ParseEditText(_maskBox.Text);
			_fromTyping = true;
			try { SetEditValue(_typedValue, true); }
			finally { _fromTyping = false; }
			OnTextChanged(EventArgs.Empty);
		}

		#endregion

		#region Masks

		/// <summary>Rejects typed characters that the mask does not allow.</summary>
		private void FilterKeyPress(KeyPressEventArgs e)
		{
			MaskProperties mask = Properties.Mask;
			if (_maskBox.ReadOnly || char.IsControl(e.KeyChar)) return;
			if (_provider != null)
			{
				e.Handled = true;
				int start = _maskBox.SelectionStart;
				if (_maskBox.SelectionLength > 0) _provider.RemoveAt(start, start + _maskBox.SelectionLength - 1);
				int pos = _provider.FindEditPositionFrom(start, true);
				int testPos;
				MaskedTextResultHint hint;
				if (pos >= 0 && _provider.Replace(e.KeyChar, pos, out testPos, out hint))
				{
					_maskBox.Text = _provider.ToDisplayString();
					int next = _provider.FindEditPositionFrom(testPos + 1, true);
					_maskBox.SelectionStart = next < 0 ? _maskBox.Text.Length : next;
				}
				return;
			}
			string candidate = _maskBox.Text.Substring(0, _maskBox.SelectionStart) + e.KeyChar
				+ _maskBox.Text.Substring(_maskBox.SelectionStart + _maskBox.SelectionLength);
			switch (mask.MaskType)
			{
				case MaskType.Numeric:
					NumberFormatInfo nf = mask.CultureOrCurrent.NumberFormat;
					if (!char.IsDigit(e.KeyChar) && nf.NumberDecimalSeparator.IndexOf(e.KeyChar) < 0 && nf.NumberGroupSeparator.IndexOf(e.KeyChar) < 0
						&& nf.NegativeSign.IndexOf(e.KeyChar) < 0 && nf.CurrencySymbol.IndexOf(e.KeyChar) < 0 && nf.PercentSymbol.IndexOf(e.KeyChar) < 0)
						e.Handled = true;
					break;
				case MaskType.RegEx:
				case MaskType.Regular:
					// A pattern repeated with '*' accepts every prefix of a match, so each keystroke is
					// checked; other patterns are checked when the editor is validated.
					if (mask.IsRegEx && mask.EditMask.EndsWith("*") && !IsFullMatch(candidate)) e.Handled = true;
					break;
			}
		}

		private bool IsFullMatch(string text)
		{
			try { return Regex.IsMatch(text, "^(?:" + Properties.Mask.EditMask + ")$"); }
			catch (ArgumentException) { return true; }
		}

		/// <summary>Whether the text satisfies the mask.</summary>
		internal bool IsMaskSatisfied()
		{
			MaskProperties mask = Properties.Mask;
			string text = _maskBox.Text;
			if (_provider != null) return _provider.MaskCompleted || (mask.IgnoreMaskBlank && _provider.AssignedEditPositionCount == 0);
			if (mask.IsRegEx) return (text.Length == 0 && mask.IgnoreMaskBlank) || IsFullMatch(text);
			if (text.Trim().Length == 0) return true;
			if (mask.MaskType == MaskType.Numeric) { decimal d; return TryParseNumber(text, out d); }
			if (mask.MaskType == MaskType.DateTime || mask.MaskType == MaskType.DateTimeAdvancingCaret) { DateTime t; return TryParseDate(text, out t); }
			return true;
		}

		private void ProcessMaskDelete(KeyEventArgs e)
		{
			if (_provider == null || _maskBox.ReadOnly || (e.KeyCode != Keys.Back && e.KeyCode != Keys.Delete)) return;
			int start = _maskBox.SelectionStart, len = _maskBox.SelectionLength;
			if (len > 0) _provider.RemoveAt(start, start + len - 1);
			else if (e.KeyCode == Keys.Back && start > 0) { start = Math.Max(0, _provider.FindEditPositionFrom(start - 1, false)); _provider.RemoveAt(start); }
			else if (e.KeyCode == Keys.Delete && start < _provider.Length) _provider.RemoveAt(start);
			_maskBox.Text = _provider.ToDisplayString();
			_maskBox.SelectionStart = start;
			e.Handled = e.SuppressKeyPress = true;
		}

		/// <summary>A mask that is not met cancels validation before the Validating handlers run; a valid text is committed.</summary>
		protected override void OnValidating(CancelEventArgs e)
		{
			if (!IsMaskSatisfied()) e.Cancel = true;
			else if (!_updatingText) { object v = ParseEditText(_maskBox.Text); SetEditValue(v, false); }
			base.OnValidating(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			if (IsMaskSatisfied()) UpdateText();
		}

		#endregion

		#region Events from the inner text box

		internal void OnMaskBoxKeyDown(KeyEventArgs e)
		{
			OnKeyDown(e);
			Properties.RaiseKeyDown(this, e);
			if (!e.Handled) ProcessMaskDelete(e);
		}

		internal void OnMaskBoxKeyUp(KeyEventArgs e) { OnKeyUp(e); }

		internal void OnMaskBoxKeyPress(KeyPressEventArgs e)
		{
			OnKeyPress(e);
			Properties.RaiseKeyPress(this, e);
			if (!e.Handled) FilterKeyPress(e);
		}

		internal void OnMaskBoxPreviewKeyDown(PreviewKeyDownEventArgs e) { OnPreviewKeyDown(e); }

		internal virtual bool IsMaskBoxInputKey(Keys keyData) { return false; }

		internal void OnMaskBoxMouse(MouseEventArgs e, int kind)
		{
			var args = new MouseEventArgs(e.Button, e.Clicks, e.X + _maskBox.Left, e.Y + _maskBox.Top, e.Delta);
			if (kind == 0) { OnMouseDown(args); OnClick(EventArgs.Empty); }
			else if (kind == 1) OnMouseUp(args);
			else OnMouseWheel(args);
		}

		internal void OnMaskBoxDoubleClick(EventArgs e) { OnDoubleClick(e); }

		#endregion

		protected override void OnPropertiesChanged()
		{
			base.OnPropertiesChanged();
			if (_maskBox == null) return;
			RepositoryItemTextEdit p = Properties;
			// A MaxLength of zero gives the text box's own 32767-character limit in this stub. In
			// DevExpress, zero means the length is not limited.
			_maskBox.MaxLength = p.MaxLength > 0 ? p.MaxLength : 32767;
			_maskBox.CharacterCasing = p.CharacterCasing;
			_maskBox.UseSystemPasswordChar = p.UseSystemPasswordChar;
			_maskBox.PasswordChar = p.UseSystemPasswordChar ? '\0' : p.PasswordChar;
			_maskBox.ReadOnly = p.ReadOnly || IsTextReadOnly;
			_maskBox.TextAlign = p.Appearance.TextOptions.ToHorizontal(RightToLeft == RightToLeft.Yes ? HorizontalAlignment.Right : HorizontalAlignment.Left);
			_maskBox.Font = Font;
			_maskBox.ForeColor = ForeColor;
			_maskBox.BackColor = p.ReadOnly && p.AppearanceReadOnly.Options.UseBackColor ? p.AppearanceReadOnly.BackColor : BackColor;
			UpdateProvider();
			if (p.AutoHeight && !IsMultiline) Height = CalcAutoHeight();
			PerformLayout();
			UpdateText();
		}

		/// <summary>Whether the user cannot type into the text box.</summary>
		protected virtual bool IsTextReadOnly { get { return false; } }

		private void UpdateProvider()
		{
			MaskProperties m = Properties.Mask;
			if (m.MaskType == MaskType.Simple && m.EditMask.Length > 0)
			{
				if (_provider == null || _provider.Mask != m.EditMask || _provider.PromptChar != m.PlaceHolder || !Equals(_provider.Culture, m.CultureOrCurrent))
				{
					_provider = new MaskedTextProvider(m.EditMask, m.CultureOrCurrent);
					if (m.PlaceHolder != '\0' && m.PlaceHolder != ' ' && MaskedTextProvider.IsValidInputChar(m.PlaceHolder)) _provider.PromptChar = m.PlaceHolder;
				}
			}
			else _provider = null;
		}

		internal int CalcAutoHeight()
		{
			return (_maskBox != null ? _maskBox.PreferredHeight : Font.Height + 4) + 2 * (BorderWidth + 1);
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			if (_maskBox != null && Properties.AutoHeight && !IsMultiline && Dock != DockStyle.Fill && Dock != DockStyle.Left && Dock != DockStyle.Right) height = CalcAutoHeight();
			base.SetBoundsCore(x, y, width, height, specified);
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			if (_maskBox == null) return;
			Rectangle r = GetTextBounds();
			if (!IsMultiline)
			{
				int h = _maskBox.PreferredHeight;
				r = new Rectangle(r.X, r.Y + Math.Max(0, (r.Height - h) / 2), r.Width, Math.Min(h, r.Height));
			}
			_maskBox.Bounds = r;
		}

		/// <summary>Focus given to the editor goes on to its text box; GotFocus and LostFocus report the text box's focus.</summary>
		protected override void OnGotFocus(EventArgs e)
		{
			if (!_maskBox.CanFocus) { base.OnGotFocus(e); return; }
			_passingFocus = true;
			try { _maskBox.Focus(); }
			finally { _passingFocus = false; }
		}

		protected override void OnLostFocus(EventArgs e)
		{
			if (!_passingFocus) base.OnLostFocus(e);
		}

		private void RaiseGotFocus(EventArgs e) { base.OnGotFocus(e); }
		private void RaiseLostFocus(EventArgs e) { base.OnLostFocus(e); }

		protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); if (_maskBox != null) { _maskBox.Font = Font; OnPropertiesChanged(); } }
		protected override void OnForeColorChanged(EventArgs e) { base.OnForeColorChanged(e); if (_maskBox != null) _maskBox.ForeColor = ForeColor; }
		protected override void OnBackColorChanged(EventArgs e) { base.OnBackColorChanged(e); if (_maskBox != null) _maskBox.BackColor = BackColor; }
		protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); Invalidate(); }
		protected override void OnRightToLeftChanged(EventArgs e) { base.OnRightToLeftChanged(e); OnPropertiesChanged(); }

		protected override void OnPaint(PaintEventArgs e)
		{
			using (var b = new SolidBrush(Enabled ? BackColor : SystemColors.Control)) e.Graphics.FillRectangle(b, ClientRectangle);
			base.OnPaint(e);
		}
	}

	/// <summary>A multi-line text editor.</summary>
	public class MemoEdit : TextEdit
	{
		public MemoEdit()
		{
			MaskBox.Multiline = true;
			MaskBox.AcceptsReturn = true;
			OnPropertiesChanged();
		}

		public override string EditorTypeName { get { return "MemoEdit"; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemMemoEdit Properties { get { return (RepositoryItemMemoEdit)base.Properties; } }

		protected override bool IsMultiline { get { return true; } }

		internal override bool IsMaskBoxInputKey(Keys keyData)
		{
			Keys k = keyData & Keys.KeyCode;
			return k == Keys.Up || k == Keys.Down || (k == Keys.Enter && Properties.AcceptsReturn && !EnterMoveNextControl);
		}

		protected override void OnPropertiesChanged()
		{
			base.OnPropertiesChanged();
			if (MaskBox == null || !MaskBox.Multiline) return;
			MaskBox.ScrollBars = Properties.ScrollBars;
			MaskBox.WordWrap = Properties.WordWrap;
		}

		public override object GetViewInfo() { return new MemoEditViewInfo(this); }
	}

	/// <summary>A text editor with buttons.</summary>
	public class ButtonEdit : TextEdit
	{
		private EditorButton _pressed;

		public ButtonEdit() { }

		public override string EditorTypeName { get { return "ButtonEdit"; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }

		protected override bool IsTextReadOnly { get { return Properties.TextEditStyle != TextEditStyles.Standard; } }

		/// <summary>The width of a button.</summary>
		protected virtual int GetButtonWidth(EditorButton button)
		{
			if (button.Width > 0) return button.Width;
			if (button.Kind == ButtonPredefines.Glyph && button.Caption.Length > 0)
				return TextRenderer.MeasureText(button.Caption, Font).Width + 8;
			return SystemInformation.VerticalScrollBarWidth;
		}

		/// <summary>The bounds of every visible button, left buttons first.</summary>
		internal System.Collections.Generic.List<Tuple<EditorButton, Rectangle>> GetButtonBounds()
		{
			var list = new System.Collections.Generic.List<Tuple<EditorButton, Rectangle>>();
			int b = BorderWidth, h = ClientSize.Height - 2 * b;
			int left = b, right = ClientSize.Width - b;
			bool rtl = RightToLeft == RightToLeft.Yes;
			foreach (EditorButton btn in Properties.Buttons)
			{
				if (!btn.Visible) continue;
				int w = GetButtonWidth(btn);
				if (btn.IsLeft != rtl) { list.Add(Tuple.Create(btn, new Rectangle(left, b, w, h))); left += w; }
				else { right -= w; list.Add(Tuple.Create(btn, new Rectangle(right, b, w, h))); }
			}
			return list;
		}

		protected override Rectangle GetTextBounds()
		{
			Rectangle r = base.GetTextBounds();
			foreach (var t in GetButtonBounds())
			{
				if (t.Item2.X < ClientSize.Width / 2) { int cut = t.Item2.Right - r.X; r.X += cut; r.Width -= cut; }
				else r.Width = Math.Min(r.Width, t.Item2.X - r.X);
			}
			if (r.Width < 0) r.Width = 0;
			return r;
		}

		protected override void OnPropertiesChanged()
		{
			base.OnPropertiesChanged();
			Invalidate();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			Properties.EnsureDefaultButton();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			foreach (var t in GetButtonBounds()) DrawButton(e.Graphics, t.Item1, t.Item2, t.Item1 == _pressed);
		}

		/// <summary>Draws a button by its kind.</summary>
		protected virtual void DrawButton(Graphics g, EditorButton button, Rectangle r, bool pressed)
		{
			ButtonState state = !Enabled || !button.Enabled ? ButtonState.Inactive : pressed ? ButtonState.Pushed : ButtonState.Normal;
			switch (button.Kind)
			{
				case ButtonPredefines.Combo:
				case ButtonPredefines.Down:
					ControlPaint.DrawComboButton(g, r, state);
					return;
				case ButtonPredefines.Up: ControlPaint.DrawScrollButton(g, r, ScrollButton.Up, state); return;
				case ButtonPredefines.Left: ControlPaint.DrawScrollButton(g, r, ScrollButton.Left, state); return;
				case ButtonPredefines.Right: ControlPaint.DrawScrollButton(g, r, ScrollButton.Right, state); return;
			}
			ControlPaint.DrawButton(g, r, state);
			string text = button.Caption;
			switch (button.Kind)
			{
				case ButtonPredefines.Ellipsis: text = "..."; break;
				case ButtonPredefines.Plus: text = "+"; break;
				case ButtonPredefines.Minus: text = "-"; break;
				case ButtonPredefines.Close:
				case ButtonPredefines.Delete:
				case ButtonPredefines.Clear: text = "\u00d7"; break;
				case ButtonPredefines.OK: text = "\u2713"; break;
				case ButtonPredefines.Search: text = "\u2315"; break;
			}
			if (button.Image != null)
				g.DrawImage(button.Image, r.X + (r.Width - button.Image.Width) / 2, r.Y + (r.Height - button.Image.Height) / 2);
			else
				TextRenderer.DrawText(g, text, Font, r, Enabled && button.Enabled ? SystemColors.ControlText : SystemColors.GrayText,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
		}

		internal EditorButton ButtonAt(Point p)
		{
			foreach (var t in GetButtonBounds()) if (t.Item2.Contains(p)) return t.Item1;
			return null;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left) return;
			EditorButton btn = ButtonAt(e.Location);
			if (btn != null && btn.Enabled && !Properties.ReadOnly)
			{
				_pressed = btn;
				Invalidate();
				if (CanFocus && !ContainsFocus) Focus();
				OnButtonPressed(btn);
			}
			else if (btn == null && IsTextReadOnly && !Properties.ReadOnly) OnTextAreaClick();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			EditorButton btn = _pressed;
			_pressed = null;
			Invalidate();
			if (btn != null && ButtonAt(e.Location) == btn) OnButtonClick(btn);
		}

		/// <summary>A click on text that cannot be typed into.</summary>
		internal virtual void OnTextAreaClick() { }

		protected virtual void OnButtonPressed(EditorButton button)
		{
			var e = new ButtonPressedEventArgs(button);
			Properties.RaiseButtonPressed(this, e);
		}

		protected virtual void OnButtonClick(EditorButton button)
		{
			var e = new ButtonPressedEventArgs(button);
			Properties.RaiseButtonClick(this, e);
		}

		/// <summary>Clicks the button whose shortcut is pressed.</summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled) return;
			foreach (EditorButton b in Properties.Buttons)
				if (b.Visible && b.Enabled && b.Shortcut != null && b.Shortcut.IsExist && b.Shortcut.Key == e.KeyData)
				{
					OnButtonPressed(b);
					OnButtonClick(b);
					e.Handled = true;
					return;
				}
		}
	}
}

namespace DevExpress.XtraEditors.ViewInfo
{
	/// <summary>Layout of a memo editor, for measuring the height its text needs.</summary>
	public class MemoEditViewInfo
	{
		private readonly MemoEdit _edit;

		internal MemoEditViewInfo(MemoEdit edit)
		{
			_edit = edit;
			BorderPainter = new BorderPainter(edit.BorderWidth + 1);
		}

		public Rectangle ClientRect { get { return _edit.ClientRectangle; } }
		public Rectangle MaskBoxRect { get { return _edit.MaskBox.Bounds; } }
		public BorderPainter BorderPainter { get; private set; }

		/// <summary>The height of the text when wrapped at the given width.</summary>
		public int CalcHeight(GraphicsCache cache, int width)
		{
			Size s = TextRenderer.MeasureText(cache.Graphics, _edit.Text.Length == 0 ? " " : _edit.Text, _edit.Font,
				new Size(Math.Max(1, width), int.MaxValue), TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);
			return s.Height;
		}
	}

	/// <summary>
	/// These view-info classes are empty in this stub, unlike DevExpress, where they hold the
	/// editor's computed layout and painting state.
	/// </summary>
	public class BaseEditViewInfo { }
	public class TextEditViewInfo : BaseEditViewInfo { }
	public class ButtonEditViewInfo : TextEditViewInfo { }
	public class BaseSpinEditViewInfo : ButtonEditViewInfo { }
}
