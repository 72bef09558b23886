// Stand-in for DevExpress WinForms: labels, buttons, panels, split containers, forms, check and
// track bar editors, the calendar control and the error provider.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public enum SplitFixedPanel { None, Panel1, Panel2 }

	/// <summary>A form with a look-and-feel setting.</summary>
	public class XtraForm : Form
	{
		public XtraForm() { LookAndFeel = new UserLookAndFeel(); }
		public UserLookAndFeel LookAndFeel { get; private set; }
	}

	/// <summary>A text label.</summary>
	public class LabelControl : Label
	{
		public LabelControl()
		{
			AutoSize = true;
			Appearance = new AppearanceObject();
			Appearance.Changed += (s, e) => ApplyAppearance();
			LookAndFeel = new UserLookAndFeel();
		}

		public AppearanceObject Appearance { get; private set; }
		public UserLookAndFeel LookAndFeel { get; private set; }

		private void ApplyAppearance()
		{
			if (Appearance.Options.UseFont) Font = Appearance.GetFont(Font);
			if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
			if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
			if (Appearance.Options.UseTextOptions)
			{
				StringFormat sf = Appearance.TextOptions.ToStringFormat();
				int h = (int)sf.Alignment, v = (int)sf.LineAlignment;
				TextAlign = (ContentAlignment)(1 << (h + 4 * v));
			}
		}
	}

	/// <summary>A push button.</summary>
	public class SimpleButton : Button
	{
		public SimpleButton()
		{
			LookAndFeel = new UserLookAndFeel();
			Appearance = new AppearanceObject();
			UseVisualStyleBackColor = true;
		}

		public UserLookAndFeel LookAndFeel { get; private set; }
		public AppearanceObject Appearance { get; private set; }

		/// <summary>The size that fits the text and image.</summary>
		public virtual Size CalcBestSize()
		{
			Size text = TextRenderer.MeasureText(Text ?? string.Empty, Font);
			int w = text.Width + 16, h = text.Height + 10;
			if (Image != null) { w += Image.Width + 4; h = Math.Max(h, Image.Height + 8); }
			return new Size(w, h);
		}
	}

	/// <summary>A panel with a border.</summary>
	public class PanelControl : Panel, ISupportInitialize
	{
		private BorderStyles _border = BorderStyles.Default;

		public PanelControl()
		{
			LookAndFeel = new UserLookAndFeel();
			Appearance = new AppearanceObject();
			Appearance.Changed += (s, e) => { if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor; };
			ResizeRedraw = true;
		}

		public UserLookAndFeel LookAndFeel { get; private set; }
		public AppearanceObject Appearance { get; private set; }

		public new BorderStyles BorderStyle
		{
			get { return _border; }
			// Every style except NoBorder becomes the single WinForms FixedSingle border, so
			// Simple, Flat, HotFlat, UltraFlat and Style3D all look the same here, unlike
			// DevExpress, which draws each of them differently.
			set { _border = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}

	/// <summary>One side of a split container.</summary>
	public class SplitGroupPanel : PanelControl
	{
		private readonly Action<int> _setMinSize;
		private int _minSize;

		internal SplitGroupPanel(Action<int> setMinSize) { _setMinSize = setMinSize; BorderStyle = BorderStyles.NoBorder; Dock = DockStyle.Fill; }

		/// <summary>The smallest size the splitter leaves this panel.</summary>
		public int MinSize { get { return _minSize; } set { _minSize = value; _setMinSize(value); } }
	}

	/// <summary>Two panels with a movable splitter; built on the WinForms split container.</summary>
	public class SplitContainerControl : SplitContainer, ISupportInitialize
	{
		private SplitFixedPanel _fixed = SplitFixedPanel.Panel1;
		private int _position = -1;

		public SplitContainerControl()
		{
			Panel1 = new SplitGroupPanel(v => Panel1MinSize = v);
			Panel2 = new SplitGroupPanel(v => Panel2MinSize = v);
			base.Panel1.Controls.Add(Panel1);
			base.Panel2.Controls.Add(Panel2);
			Horizontal = true;
			LookAndFeel = new UserLookAndFeel();
		}

		public UserLookAndFeel LookAndFeel { get; private set; }
		/// <summary>
		/// These hide the WinForms Panel1 and Panel2, so code that holds the control as a
		/// SplitContainer gets the host panels and not these; a DevExpress SplitContainerControl is
		/// not a SplitContainer at all.
		/// </summary>
		public new SplitGroupPanel Panel1 { get; private set; }
		public new SplitGroupPanel Panel2 { get; private set; }

		/// <summary>True places the panels side by side, false one above the other.</summary>
		public bool Horizontal
		{
			get { return Orientation == Orientation.Vertical; }
			set { Orientation = value ? Orientation.Vertical : Orientation.Horizontal; ApplyPosition(); }
		}

		public new SplitFixedPanel FixedPanel
		{
			get { return _fixed; }
			set
			{
				_fixed = value;
				base.FixedPanel = value == SplitFixedPanel.Panel1 ? System.Windows.Forms.FixedPanel.Panel1 : value == SplitFixedPanel.Panel2 ? System.Windows.Forms.FixedPanel.Panel2 : System.Windows.Forms.FixedPanel.None;
				ApplyPosition();
			}
		}

		/// <summary>The size of the fixed panel (Panel1 unless Panel2 is fixed).</summary>
		public int SplitterPosition
		{
			get
			{
				int total = Horizontal ? Width : Height;
				return _fixed == SplitFixedPanel.Panel2 ? total - SplitterDistance - SplitterWidth : SplitterDistance;
			}
			set { _position = value; ApplyPosition(); }
		}

		private void ApplyPosition()
		{
			if (_position < 0) return;
			int total = Horizontal ? Width : Height;
			int d = _fixed == SplitFixedPanel.Panel2 ? total - _position - SplitterWidth : _position;
			if (d > Panel1MinSize && d < total - Panel2MinSize - SplitterWidth) SplitterDistance = d;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (!Created) ApplyPosition();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			ApplyPosition();
			_position = -1;
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { ApplyPosition(); }
	}

	/// <summary>A check box editor; its value is ValueChecked or ValueUnchecked.</summary>
	public class CheckEdit : BaseEdit
	{
		private readonly CheckBox _box;
		private bool _syncing;

		public CheckEdit()
		{
			SetStyle(ControlStyles.UserPaint, false);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			_box = new CheckBox { Dock = DockStyle.Fill, AutoCheck = true, BackColor = Color.Transparent };
			_box.CheckedChanged += Box_CheckedChanged;
			Controls.Add(_box);
			BackColor = Color.Transparent;
			EditValue = Properties.ValueUnchecked;
			OnPropertiesChanged();
		}

		public override string EditorTypeName { get { return "CheckEdit"; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemCheckEdit Properties { get { return (RepositoryItemCheckEdit)base.Properties; } }

		/// <summary>
		/// Only two states exist here, checked and unchecked; this stub has no CheckState or grayed
		/// state, which DevExpress offers through AllowGrayed.
		/// </summary>
		public bool Checked { get { return Equals(EditValue, Properties.ValueChecked); } set { EditValue = value ? Properties.ValueChecked : Properties.ValueUnchecked; } }

		private void Box_CheckedChanged(object sender, EventArgs e)
		{
			if (_syncing) return;
			SetEditValue(_box.Checked ? Properties.ValueChecked : Properties.ValueUnchecked, true);
		}

		protected override void OnEditValueChanged()
		{
			_syncing = true;
			try { _box.Checked = Checked; }
			finally { _syncing = false; }
			base.OnEditValueChanged();
			Properties.RaiseCheckStateChanged(this, EventArgs.Empty);
		}

		protected override void OnPropertiesChanged()
		{
			base.OnPropertiesChanged();
			if (_box == null) return;
			_box.Text = Properties.Caption;
			_box.Enabled = !Properties.ReadOnly;
		}

		protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); _box.Focus(); }
	}

	/// <summary>A track bar editor; its value is an int.</summary>
	public class TrackBarControl : BaseEdit
	{
		private readonly TrackBar _bar;

		public TrackBarControl()
		{
			SetStyle(ControlStyles.UserPaint, false);
			_bar = new TrackBar { Dock = DockStyle.Fill, TickStyle = TickStyle.None, AutoSize = false };
			_bar.ValueChanged += (s, e) => SetEditValue(_bar.Value, true);
			Controls.Add(_bar);
			OnPropertiesChanged();
		}

		public override string EditorTypeName { get { return "TrackBarControl"; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemTrackBar Properties { get { return (RepositoryItemTrackBar)base.Properties; } }

		protected override void OnEditValueChanged()
		{
			int v;
			if (EditValue != null && int.TryParse(Convert.ToString(EditValue), out v)) _bar.Value = Math.Max(_bar.Minimum, Math.Min(_bar.Maximum, v));
			base.OnEditValueChanged();
		}

		protected override void OnPropertiesChanged()
		{
			base.OnPropertiesChanged();
			if (_bar == null) return;
			_bar.Minimum = Properties.Minimum;
			_bar.Maximum = Math.Max(Properties.Minimum, Properties.Maximum);
		}
	}

	/// <summary>Settings of a calendar control; a change is applied at once.</summary>
	public class CalendarControlProperties
	{
		private readonly Action _changed;
		private bool _showToday = true, _showClear = true, _showWeekNumbers, _highlightHolidays = true;
		private DateTime _min, _max;

		internal CalendarControlProperties(Action changed) { _changed = changed; }

		public bool ShowToday { get { return _showToday; } set { _showToday = value; _changed(); } }
		public bool ShowClear { get { return _showClear; } set { _showClear = value; _changed(); } }
		public bool ShowWeekNumbers { get { return _showWeekNumbers; } set { _showWeekNumbers = value; _changed(); } }
		public bool HighlightHolidays { get { return _highlightHolidays; } set { _highlightHolidays = value; _changed(); } }
		public WeekNumberRule WeekNumberRule { get; set; }
		/// <summary>Earliest date; DateTime.MinValue means no limit.</summary>
		public DateTime MinValue { get { return _min; } set { _min = value; _changed(); } }
		/// <summary>Latest date; DateTime.MinValue means no limit.</summary>
		public DateTime MaxValue { get { return _max; } set { _max = value; _changed(); } }
	}

	/// <summary>A month calendar; its size follows the calendar's.</summary>
	public class VistaCalendarControl : Control
	{
		private readonly System.Windows.Forms.MonthCalendar _calendar;
		private bool _syncing;

		public VistaCalendarControl()
		{
			_calendar = new System.Windows.Forms.MonthCalendar { MaxSelectionCount = 1, Location = Point.Empty };
			_calendar.DateChanged += (s, e) =>
			{
				if (_syncing) return;
				EditDateModified?.Invoke(this, EventArgs.Empty);
			};
			_calendar.MouseHover += (s, e) => OnMouseHover(e);
			Controls.Add(_calendar);
			Properties = new CalendarControlProperties(Apply);
			Apply();
		}

		public CalendarControlProperties Properties { get; private set; }

		public DateTime DateTime
		{
			get { return _calendar.SelectionStart; }
			set
			{
				_syncing = true;
				try { if (value >= _calendar.MinDate && value <= _calendar.MaxDate) _calendar.SetDate(value); }
				finally { _syncing = false; }
			}
		}

		/// <summary>Raised when the user picks a date.</summary>
		public event EventHandler EditDateModified;

		/// <summary>
		/// Apply never uses ShowClear, HighlightHolidays or WeekNumberRule, so those settings do
		/// nothing here; the WinForms MonthCalendar has no clear button or holiday marks, unlike
		/// the DevExpress calendar.
		/// </summary>
		private void Apply()
		{
			_calendar.ShowToday = Properties.ShowToday;
			_calendar.ShowWeekNumbers = Properties.ShowWeekNumbers;
			_calendar.MinDate = Properties.MinValue == DateTime.MinValue ? DateTimePicker.MinimumDateTime : Properties.MinValue;
			_calendar.MaxDate = Properties.MaxValue == DateTime.MinValue ? DateTimePicker.MaximumDateTime : Properties.MaxValue;
			FitSize();
		}

		private void FitSize()
		{
			Size s = _calendar.Size;
			if (s.Width > 0) Size = s;
		}

		protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); _calendar.Font = Font; FitSize(); }
		protected override void OnBackColorChanged(EventArgs e) { base.OnBackColorChanged(e); _calendar.BackColor = BackColor; }
		protected override void OnForeColorChanged(EventArgs e) { base.OnForeColorChanged(e); _calendar.ForeColor = ForeColor; }
		protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); _calendar.Focus(); }
	}
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
	/// <summary>Shows error icons beside the controls of a container.</summary>
	public class DXErrorProvider : Component, ISupportInitialize
	{
		private readonly ErrorProvider _provider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };

		public DXErrorProvider() { }
		public DXErrorProvider(IContainer container) : this() { container?.Add(this); }

		public ContainerControl ContainerControl { get { return _provider.ContainerControl; } set { _provider.ContainerControl = value; } }

		/// <summary>
		/// Only text errors are shown here; DevExpress also has an overload that takes an ErrorType
		/// to choose the icon.
		/// </summary>
		public void SetError(Control control, string errorText) { _provider.SetError(control, errorText ?? string.Empty); }
		public void SetIconAlignment(Control control, ErrorIconAlignment alignment) { _provider.SetIconAlignment(control, alignment); }

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }

		protected override void Dispose(bool disposing)
		{
			if (disposing) _provider.Dispose();
			base.Dispose(disposing);
		}
	}
}
