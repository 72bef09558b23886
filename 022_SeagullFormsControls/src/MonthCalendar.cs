/*
 * Wraps a DevExpress VistaCalendarControl in a UserControl and exposes its date, limits and
 * display options as this control's own properties. The inner calendar is added at the origin, and
 * this control takes its Size whenever a change can resize it. Offset shifts only the min and max
 * limits, not DateTime. An edit notifies the window in HWndToNotify first and then raises
 * BoundValueChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Seagull.Data.Formatting;

namespace Seagull.Forms.Controls
{
	public class MonthCalendar : System.Windows.Forms.UserControl, IDataEntrySingleBinding
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.VistaCalendarControl _control;
		private string _toolTipText = string.Empty;
		private DataEntryToolTipController _toolTip = new DataEntryToolTipController();
		private DateTimeDelta _offset = new DateTimeDelta();
		private IntPtr _HWndToNotify = IntPtr.Zero;
		public MonthCalendar()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			
			_control = new DevExpress.XtraEditors.VistaCalendarControl();
			this._control.Location = new Point(0, 0);
			this.Controls.Add(_control);
			// The Clear and Today buttons start hidden, and ShowToday can turn Today back on.
			this._control.Properties.ShowClear = false;
			this._control.Properties.ShowToday = false;
			this._control.MouseHover += new System.EventHandler(this.MouseHoverEvent);
			this._control.EditDateModified += new System.EventHandler(this._control_EditDateModified);
			// Copied last so this control matches the calendar's default size. The display setters
			// below copy it again.
			this.Size = this._control.Size;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "MonthCalendar";
			this.ResumeLayout(false);
		}
		#endregion

		public string ToolTip { get { return _toolTipText; } set { _toolTipText = value; } }

		public DateTime DateTime
		{
			get 
			{ 
				return _control.DateTime;
			}
			set
			{
				DateTime newValue = value;
				// DateTime.MinValue in MinValue or MaxValue means no limit, so that check is
				// skipped. Otherwise the value is clamped: with MaxValue at 18:00, a value of
				// 19:00 is stored as 18:00. The stored limits are used, without Offset.
				if (this._control.Properties.MinValue != DateTime.MinValue &&
					newValue < this._control.Properties.MinValue)
				{
					newValue = this._control.Properties.MinValue;
				}
				if (this._control.Properties.MaxValue != DateTime.MinValue &&
					newValue > this._control.Properties.MaxValue)
				{
					newValue = this._control.Properties.MaxValue;
				}
				_control.DateTime = newValue;
			}
		}
		public DateTimeDelta Offset
		{
			get
			{
				return _offset;
			}
			set
			{
				_offset = value;
			}
		}
		public bool ShowWeekNumbers
		{
			get
			{
				return _control.Properties.ShowWeekNumbers;
			}
			set
			{
				_control.Properties.ShowWeekNumbers = value;
				this.Size = this._control.Size;
			}
		}
		public bool ShowToday 
		{
			get
			{
				return _control.Properties.ShowToday;
			}
			set
			{
				_control.Properties.ShowToday = value;
				this.Size = this._control.Size;
			}
		}
		public WeekNumberRule WeekNumberRule 
		{
			get
			{
				return _control.Properties.WeekNumberRule;
			}
			set
			{
				_control.Properties.WeekNumberRule = value;
			}
		}
		public bool HighlightHolidays
		{
			get
			{
				return _control.Properties.HighlightHolidays;
			}
			set
			{
				_control.Properties.HighlightHolidays = value;
			}
		}
		public DateTime MinDate
		{
			get
			{
				// Limits are stored without the offset and shown with it. With a one-hour Offset,
				// setting MinDate to 10:00 stores 09:00, and reading it gives 10:00 again. No limit
				// (DateTime.MinValue) is shown as it is.
				return _control.Properties.MinValue == DateTime.MinValue ? DateTime.MinValue : _control.Properties.MinValue + Offset;
			}
			set
			{
				DateTime newValue = value == DateTime.MinValue ? DateTime.MinValue : value - Offset;
				// The current date is raised to the new limit before the limit is stored, so the
				// calendar does not keep a date below it.
				if (newValue != DateTime.MinValue && _control.DateTime < newValue)
				{
					_control.DateTime = newValue;
				}
				_control.Properties.MinValue = newValue;
			}
		}
		public DateTime MaxDate
		{
			get
			{
				return _control.Properties.MaxValue == DateTime.MinValue ? DateTime.MinValue : _control.Properties.MaxValue + Offset;
			}
			set
			{
				DateTime newValue = value == DateTime.MinValue ? DateTime.MinValue : value - Offset;
				if (newValue != DateTime.MinValue && _control.DateTime > newValue)
				{
					_control.DateTime = newValue;
				}
				_control.Properties.MaxValue = newValue;
			}
		}
		/// <summary>
		/// Declared with new, so only a call made through a MonthCalendar reference also sets the
		/// inner calendar. A call through a Control reference sets base.TabStop alone.
		/// </summary>
		public new bool TabStop
		{
			get
			{
				return base.TabStop;
			}
			set
			{
				base.TabStop = value;
				_control.TabStop = value;
			}
		}
		/// <summary>
		/// Handle passed to DataEntryControlUtility.OnControlValueChanged on each edit. It is
		/// IntPtr.Zero until set.
		/// </summary>
		public IntPtr HWndToNotify
		{
			get
			{
				return _HWndToNotify;
			}
			set
			{
				_HWndToNotify = value;
			}
		}

		/// <summary>
		/// Colors and font are copied to the inner calendar, which covers the control. A font
		/// change can resize the calendar, so Size is copied again.
		/// </summary>
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged (e);
			_control.BackColor = this.BackColor;
		}
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged (e);
			_control.ForeColor = this.ForeColor;
		}
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged (e);
			_control.Font = this.Font;
			this.Size = this._control.Size;
		}

		#region IDataEntryBinding Members
		public event EventHandler BoundValueChanged;
		public string BoundValue
		{
			get
			{
				// The "u" format writes the value as it is, with no conversion to UTC, and the
				// setter's first parse reads it back.
				return this.DateTime.ToString("u");
			}
			set
			{
				DateTime dt;
				if (!DateTime.TryParseExact(value, "u", null,
					System.Globalization.DateTimeStyles.None, out dt))
				{
					// Fallbacks: a general parse adjusted to UTC, then the current time for null
					// or unreadable text. The result goes through the DateTime setter, so it is
					// clamped.
					if (!DateTime.TryParse(value, null,
						System.Globalization.DateTimeStyles.AdjustToUniversal, out dt))
					{
						dt = DateTime.Now;
					}
				}
				this.DateTime = dt;
			}
		}
		#endregion

		private void MouseHoverEvent(object sender, EventArgs e)
		{
			// No tip is set while ToolTip is empty. The tip is attached to the inner calendar,
			// which raises the hover.
			if (_toolTipText != string.Empty)
			{
				_toolTip.SetToolTip((Control)sender, _toolTipText);
			}
		}

		private void _control_EditDateModified(object sender, EventArgs e)
		{
			// The window is notified before subscribers run. The sender passed on is the inner
			// calendar.
			DataEntryControlUtility.OnControlValueChanged(_HWndToNotify);
			if (BoundValueChanged != null)
			{
				BoundValueChanged(sender, e);
			}
		}
	}
}
