// Stand-in for DevExpress WinForms: spin editors (numbers and times stepped with buttons, arrow
// keys or the mouse wheel).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	/// <summary>A button editor whose first combo-kind button is drawn as spin buttons.</summary>
	public class BaseSpinEdit : ButtonEdit
	{
		/// <summary>
		/// The stub's spin halves never change on a press. The pressed argument is ignored, so
		/// neither half is ever drawn pushed, while DevExpress shows the pressed half of a spin
		/// button.
		/// </summary>
		public BaseSpinEdit() { }

		public override string EditorTypeName { get { return "BaseSpinEdit"; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemBaseSpinEdit Properties { get { return (RepositoryItemBaseSpinEdit)base.Properties; } }

		/// <summary>The button drawn as spin buttons.</summary>
		internal EditorButton SpinButton
		{
			get
			{
				foreach (EditorButton b in Properties.Buttons)
					if (b.Kind == ButtonPredefines.Combo || b.Kind == ButtonPredefines.SpinUp || b.Kind == ButtonPredefines.SpinDown) return b;
				return null;
			}
		}

		protected override void DrawButton(Graphics g, EditorButton button, Rectangle r, bool pressed)
		{
			if (button != SpinButton) { base.DrawButton(g, button, r, pressed); return; }
			ButtonState state = Enabled && button.Enabled ? ButtonState.Normal : ButtonState.Inactive;
			if (Properties.SpinStyle == SpinStyles.Horizontal)
			{
				int w = r.Width / 2;
				ControlPaint.DrawScrollButton(g, new Rectangle(r.X, r.Y, w, r.Height), ScrollButton.Left, state);
				ControlPaint.DrawScrollButton(g, new Rectangle(r.X + w, r.Y, r.Width - w, r.Height), ScrollButton.Right, state);
			}
			else
			{
				int h = r.Height / 2;
				ControlPaint.DrawScrollButton(g, new Rectangle(r.X, r.Y, r.Width, h), ScrollButton.Up, state);
				ControlPaint.DrawScrollButton(g, new Rectangle(r.X, r.Y + h, r.Width, r.Height - h), ScrollButton.Down, state);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			EditorButton spin = SpinButton;
			// Each left press spins only once. Unlike DevExpress, holding the spin button down
			// does not keep repeating the spin.
			if (e.Button == MouseButtons.Left && spin != null && spin.Enabled && ButtonAt(e.Location) == spin && !Properties.ReadOnly)
			{
				foreach (var t in GetButtonBounds())
				{
					if (t.Item1 != spin) continue;
					Rectangle r = t.Item2;
					bool up = Properties.SpinStyle == SpinStyles.Horizontal ? e.X >= r.X + r.Width / 2 : e.Y < r.Y + r.Height / 2;
					if (CanFocus && !ContainsFocus) Focus();
					OnSpin(new SpinEventArgs(up));
					return;
				}
			}
			base.OnMouseDown(e);
		}

		internal override bool IsMaskBoxInputKey(Keys keyData)
		{
			Keys k = keyData & Keys.KeyCode;
			return k == Keys.Up || k == Keys.Down || base.IsMaskBoxInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled || Properties.ReadOnly || e.Modifiers != Keys.None) return;
			if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
			{
				OnSpin(new SpinEventArgs(e.KeyCode == Keys.Up));
				e.Handled = true;
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (!Properties.ReadOnly && e.Delta != 0 && ContainsFocus) OnSpin(new SpinEventArgs(e.Delta > 0));
		}

		/// <summary>Raises Spin; when no handler handled it the editor steps its own value.</summary>
		protected virtual void OnSpin(SpinEventArgs e)
		{
			Properties.RaiseSpin(this, e);
			if (!e.Handled) DoSpin(e.IsSpinUp);
		}

		/// <summary>Steps the value up or down.</summary>
		protected virtual void DoSpin(bool up) { }
	}

	/// <summary>A numeric spin editor; its value is a decimal.</summary>
	public class SpinEdit : BaseSpinEdit
	{
		public SpinEdit() { EditValue = 0m; }

		public override string EditorTypeName { get { return "SpinEdit"; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemSpinEdit Properties { get { return (RepositoryItemSpinEdit)base.Properties; } }

		public decimal Value
		{
			get
			{
				object v = EditValue;
				if (v == null || v is DBNull) return 0m;
				try { return Convert.ToDecimal(v); } catch (FormatException) { return 0m; } catch (InvalidCastException) { return 0m; }
			}
			set { EditValue = Properties.CheckRange(value); }
		}

		/// <summary>Numbers of other types are kept as decimals; text and null are kept as they are.</summary>
		protected internal override bool SetEditValue(object value, bool byUser)
		{
			if (value != null && !(value is decimal) && !(value is string) && !(value is DBNull) && value is IConvertible)
			{
				try { value = Convert.ToDecimal(value); } catch (InvalidCastException) { } catch (OverflowException) { }
			}
			return base.SetEditValue(value, byUser);
		}

		protected override object ParseEditText(string text)
		{
			if (text.Trim().Length == 0) return AllowsNull ? null : (object)0m;
			decimal d;
			if (TryParseNumber(text, out d)) return Properties.IsFloatValue ? d : decimal.Truncate(d);
			return EditValue;
		}

		protected override void OnEditValueChanged()
		{
			base.OnEditValueChanged();
			Properties.RaiseValueChanged(this, EventArgs.Empty);
		}

		protected override void DoSpin(bool up)
		{
			Value = Value + (up ? Properties.Increment : -Properties.Increment);
		}

		protected override void OnValidating(CancelEventArgs e)
		{
			base.OnValidating(e);
			if (!e.Cancel && EditValue != null && !(EditValue is DBNull)) { decimal v = Value, r = Properties.CheckRange(v); if (r != v) EditValue = r; }
		}
	}

	/// <summary>A time editor; its value is a DateTime whose time part is edited.</summary>
	public class TimeEdit : BaseSpinEdit
	{
		public TimeEdit() { }

		public override string EditorTypeName { get { return "TimeEdit"; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemTimeEdit Properties { get { return (RepositoryItemTimeEdit)base.Properties; } }

		public DateTime Time
		{
			get { return EditValue is DateTime ? (DateTime)EditValue : DateTime.MinValue; }
			set { EditValue = value; }
		}

		/// <summary>Steps the hour or minute under the caret, or the minutes when the caret is elsewhere.</summary>
		protected override void DoSpin(bool up)
		{
			DateTime t = EditValue is DateTime ? (DateTime)EditValue : DateTime.Today;
			int caret = SelectionStart;
			string text = Text;
			string hourPart = text.Split(':')[0];
			// Only hours and minutes are stepped here. A caret in the seconds or any later part
			// still steps the minutes, whereas DevExpress steps whichever part is under the caret.
			EditValue = caret <= hourPart.Length ? t.AddHours(up ? 1 : -1) : t.AddMinutes(up ? 1 : -1);
			SelectionStart = Math.Min(caret, Text.Length);
		}
	}
}
