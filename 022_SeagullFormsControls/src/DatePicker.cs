/*
 * Wraps a DevExpress DateEdit in a user control that acts as a single-value data entry field; most
 * properties forward straight to the editor. The DateTime setter clamps into the editor's limits,
 * and MinDate and MaxDate are stored shifted by Offset. BoundValue turns the date into text in the
 * "u" pattern and parses text back through a chain of formats. Change notices reach the
 * HWndToNotify window and BoundValueChanged subscribers in three ways: on editor changes, on focus
 * loss, and one second after the last keystroke through a one-shot timer. The timer's callback
 * marshals back to the UI thread. While the calendar popup is open, the thread culture is swapped
 * for the control's Culture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using DevExpress.XtraEditors.Controls;
using Seagull.Data.Formatting;
using DevExpress.XtraEditors.Repository;
using Seagull.Framework.Utility;
using System.Threading;

namespace Seagull.Forms.Controls
{
	/// <summary>
	/// Represents a control that allows the user to select a date and time using the mouse or the keyboard.
	/// </summary>
	public class DatePicker : System.Windows.Forms.UserControl, IDataEntrySingleBinding, IFocusControl, IAutoSizableDataEntryControl {
		#region Private Members

		/// <summary>
		/// Idle time after the last key before the timer reports a change; used as the timer's due
		/// time with period -1, so it fires once.
		/// </summary>
		private const int EditingTimeoutMs = 1000;

    private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.DateEdit dateEdit;
		/// <summary>
		/// Equal to DateTime.MinValue. It is given to the editor as NullDate in the constructor,
		/// and ClearDate writes it back.
		/// </summary>
		private DateTime _nullDate = new DateTime(1, 1, 1);

		/// <summary>
		/// Disposed and set to null on focus loss and in Dispose, so the next keystroke creates a
		/// new one.
		/// </summary>
		private System.Threading.Timer _editingEndTimer;		// instantiated on first key-press

		/// <summary>
		/// Holds the thread culture from QueryPopUp until Closed restores it.
		/// </summary>
		private System.Globalization.CultureInfo _savedOldThreadCulture; 

		public DatePicker() {
			CultureSupport.UpdateCurrentUICulture();
			this.InitializeComponent();

			//! appearance
			this.dateEdit.Properties.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.False;
			this.dateEdit.Properties.VistaEditTime = DevExpress.Utils.DefaultBoolean.False;

			//! events
			this.dateEdit.DateTimeChanged += new System.EventHandler(this.dateEdit_DateTimeChanged);
			this.dateEdit.LostFocus += new System.EventHandler(this.dateEdit_LostFocus);
			this.dateEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(dateEdit_KeyDown);
			this.dateEdit.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.dateEdit_QueryPopUp);
			this.dateEdit.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.dateEdit_Closed);

			//! behavior
			this.dateEdit.EnterMoveNextControl = true;
			
			this.dateEdit.Properties.NullDate = this._nullDate;
		}

		#endregion

		#region Protected Members

		protected override void Dispose(bool disposing) {
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}
			// The keystroke timer is released together with the designer components.
			if (disposing && this._editingEndTimer != null) {
				this._editingEndTimer.Dispose();
				this._editingEndTimer = null;
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
      this.dateEdit = new DevExpress.XtraEditors.DateEdit();
      ((System.ComponentModel.ISupportInitialize)(this.dateEdit.Properties.CalendarTimeProperties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dateEdit.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // dateEdit
      // 
      this.dateEdit.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dateEdit.EditValue = null;
      this.dateEdit.ImeMode = System.Windows.Forms.ImeMode.Off;
      this.dateEdit.Location = new System.Drawing.Point(0, 0);
      this.dateEdit.Name = "dateEdit";
      this.dateEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
      this.dateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.dateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.dateEdit.Size = new System.Drawing.Size(247, 20);
      this.dateEdit.TabIndex = 0;
      // 
      // DatePicker
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.dateEdit);
      this.Name = "DatePicker";
      this.Size = new System.Drawing.Size(247, 20);
      ((System.ComponentModel.ISupportInitialize)(this.dateEdit.Properties.CalendarTimeProperties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dateEdit.Properties)).EndInit();
      this.ResumeLayout(false);

		}
		#endregion

		#endregion

		#region Public Properties

		#region Value

		/// <summary>
		/// The setter clamps against the editor's stored limits, which are MinDate and MaxDate
		/// minus Offset, and DateTime.MinValue there means no limit on that side. For example, a
		/// value one day before a set minimum is stored as the minimum itself.
		/// </summary>
		public DateTime DateTime {
			get { return this.dateEdit.DateTime; }
			set {
				DateTime val = value;

				if (this.dateEdit.Properties.MinValue != DateTime.MinValue && val < this.dateEdit.Properties.MinValue) {
					val = this.dateEdit.Properties.MinValue;
				}
				if (this.dateEdit.Properties.MaxValue != DateTime.MinValue && val > this.dateEdit.Properties.MaxValue) { 
					val = this.dateEdit.Properties.MaxValue;
				}

				this.dateEdit.DateTime = val;
			}
		}

		/// <summary>
		/// Only MinDate and MaxDate apply it in this class; the edited value and BoundValue are not
		/// shifted.
		/// </summary>
		private DateTimeDelta _offset = new DateTimeDelta();
		public DateTimeDelta Offset {
			get { return this._offset; }
			set { this._offset = value; }
		}

		#endregion

		/// <summary>
		/// Writes NullDate directly, bypassing the clamping in the DateTime setter.
		/// </summary>
		public void ClearDate() {
			this.dateEdit.DateTime = _nullDate;
		}


		public bool AllowNullInput
		{
			// Only an explicit True reads as true; Default reads as false.
			get { return this.dateEdit.Properties.AllowNullInput == DevExpress.Utils.DefaultBoolean.True; }
			set { this.dateEdit.Properties.AllowNullInput = value ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False; }
		}
		/// <summary>
		/// Inverted mapping: true means VistaEditTime is False. Since the constructor sets False,
		/// ShowClock starts as true.
		/// </summary>
		public bool ShowClock {
			get { return this.dateEdit.Properties.VistaEditTime == DevExpress.Utils.DefaultBoolean.False; }
			set { this.dateEdit.Properties.VistaEditTime = value ? DevExpress.Utils.DefaultBoolean.False : DevExpress.Utils.DefaultBoolean.True; }
		}
		public bool ShowWeekNumbers {
			get { return this.dateEdit.Properties.ShowWeekNumbers; }
			set { this.dateEdit.Properties.ShowWeekNumbers = value; }
		}
		public bool ShowToday {
			get { return this.dateEdit.Properties.ShowToday; }
			set { this.dateEdit.Properties.ShowToday = value; }
		}
		public bool ShowClear {
			get { return this.dateEdit.Properties.ShowClear; }
			set { this.dateEdit.Properties.ShowClear = value; }
		}
		public DevExpress.XtraEditors.Controls.WeekNumberRule WeekNumberRule {
			get { return this.dateEdit.Properties.WeekNumberRule; }
			set { this.dateEdit.Properties.WeekNumberRule = value; }
		}
		public bool HighlightHolidays {
			get { return this.dateEdit.Properties.HighlightHolidays; }
			set { this.dateEdit.Properties.HighlightHolidays = value; }
		}

		public override System.Drawing.Color BackColor {
			get { return this.dateEdit.BackColor; }
			set { this.dateEdit.BackColor = value; }
		}

		public override System.Drawing.Color ForeColor {
			get { return this.dateEdit.ForeColor; }
			set { this.dateEdit.ForeColor = value; }
		}

		public DateTime MinDate {
			// The editor stores the limit with Offset subtracted, and the getter adds it back.
			// Changing Offset later shifts the value reported here. DateTime.MinValue (no limit) is
			// kept as it is.
			get { return this.dateEdit.Properties.MinValue == DateTime.MinValue ? DateTime.MinValue : this.dateEdit.Properties.MinValue + this.Offset; }
			set { this.dateEdit.Properties.MinValue = value == DateTime.MinValue ? DateTime.MinValue : value - this.Offset; }
		}

		/// <summary>
		/// Same Offset handling as MinDate, with DateTime.MinValue meaning no maximum.
		/// </summary>
		public DateTime MaxDate {
			get { return this.dateEdit.Properties.MaxValue == DateTime.MinValue ? DateTime.MinValue : this.dateEdit.Properties.MaxValue + this.Offset; }
			set { this.dateEdit.Properties.MaxValue = value == DateTime.MinValue ? DateTime.MinValue : value - this.Offset; }
		}

		public override System.Drawing.Font Font {
			get { return this.dateEdit.Font; }
			set { this.dateEdit.Font = value; }
		}

		public override string Text {
			// Long date string of the editor's DateTime in the thread's current culture, even when
			// the editor text is empty.
			get { return this.dateEdit.DateTime.ToLongDateString(); }
		}

		public new bool TabStop {
			get { return base.TabStop; }
			set { 
				base.TabStop = value;
				this.dateEdit.TabStop = value;
			}
		}

		public CultureInfo Culture {
			// Falls back to the thread's CurrentCulture while the mask has no culture of its own.
			get {
				if (dateEdit.Properties.Mask.Culture != null) {
					return dateEdit.Properties.Mask.Culture;
				}
				else {
					return CultureInfo.CurrentCulture;
				}
			}
			set {
				// The value must not be null. Korean, Taiwan and Thai Buddhist calendars are
				// accepted as they are alongside the Gregorian one.
				bool cultureCalendarIsGregorian =
					value.DateTimeFormat.Calendar is GregorianCalendar ||
					value.DateTimeFormat.Calendar is KoreanCalendar ||
					value.DateTimeFormat.Calendar is TaiwanCalendar ||
					value.DateTimeFormat.Calendar is ThaiBuddhistCalendar;

				if (!cultureCalendarIsGregorian) {
					// Any other calendar is replaced: a fresh culture with the same LCID gets a
					// GregorianCalendar, keeping that culture's other settings.
					value = new CultureInfo(value.LCID);
					value.DateTimeFormat.Calendar = new GregorianCalendar();
				}

				dateEdit.Properties.Mask.UseMaskAsDisplayFormat = true;

				CultureInfo oldCulture = dateEdit.Properties.Mask.Culture;
				// The mask culture is replaced only when LCID or calendar type differ, so
				// assigning an equivalent culture leaves the mask untouched.
				if (oldCulture == null || oldCulture.LCID != value.LCID || oldCulture.DateTimeFormat.Calendar.GetType() != value.DateTimeFormat.Calendar.GetType()) {
					dateEdit.Properties.Mask.Culture = value;
				}
			}
		}

		public string Format {
			get { return this.dateEdit.Properties.EditMask; }
			set {
				this.dateEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
				string oldFormat = this.dateEdit.Properties.EditMask;
				// If the editor rejects the new mask, the previous one is restored, so an invalid
				// format leaves the old format in effect.
				try {
					this.dateEdit.Properties.EditMask = value;
				} catch {
					this.dateEdit.Properties.EditMask = oldFormat;
				}
			}
		}

		public override RightToLeft RightToLeft {
			get { return base.RightToLeft; }
			set {
				base.RightToLeft = value;
				// Buttons[0] is the combo button added in InitializeComponent. Any exception from
				// moving it is swallowed, and the base RightToLeft still applies.
				try {
					this.dateEdit.Properties.Buttons[0].IsLeft = value == RightToLeft.Yes;
				}
				catch (Exception ignored)
				{

				}
			}
		}

		/// <summary>
		/// Both directions pass the current RightToLeft to the conversion, so the mapping depends
		/// on it at the time of each call.
		/// </summary>
		public DataEntryControlAlignment Alignment {
			get {
				return DataEntryControlUtility.AlignmentFromDX(this.dateEdit.Properties.Appearance.TextOptions.HAlignment, this.RightToLeft);
			}
			set {
				DevExpress.Utils.HorzAlignment dxAlign = DataEntryControlUtility.AlignmentToDX(value, this.RightToLeft);
				this.dateEdit.Properties.Appearance.TextOptions.HAlignment = dxAlign;
			}
		}

		public bool EnterMoveNextControl {
			get { return this.dateEdit.EnterMoveNextControl; }
			set { this.dateEdit.EnterMoveNextControl = value; }
		}

		public string ToolTip {
			get { return this.dateEdit.ToolTip; }
			set { this.dateEdit.ToolTip = value; }
		}

		public bool ContainsFocus {
			get { return this.dateEdit.ContainsFocus; }
		}

		/// <summary>
		/// Window handle given to DataEntryControlUtility on each change notice; IntPtr.Zero by
		/// default.
		/// </summary>
		private IntPtr _HWndToNotify = IntPtr.Zero;
		public IntPtr HWndToNotify {
			get { return this._HWndToNotify; }
			set { this._HWndToNotify = value; }
		}

		#endregion

		public static bool IsExtendedDateFormat(string format)
		{
			return ContainsFormatSpecifiers(format, "juUvVwWY@");
		}

		/// <summary>
		/// Scans left to right and returns true at the first character found in specifiers. Text
		/// between single quotes is skipped, and so is the character after a backslash. An unclosed
		/// quote skips the rest of the string. With specifiers "W", "dd'W'" and "dd\W" give false
		/// while "ddW" gives true. Null or empty input gives false.
		/// </summary>
		public static bool ContainsFormatSpecifiers(string format, string specifiers) {
			if (String.IsNullOrEmpty(format))
				return false;

			int length = format.Length;
			bool quoted = false;
			bool esc = false;
			for (int idx = 0; idx < length; idx++) {
				char ch = format[idx];
				if (esc) {
					esc = false;
					continue;
				}
				if (quoted) {
					if (ch == '\'') {
						quoted = false;
					}
					continue;
				}
				if (ch == '\'') {
					quoted = true;
					continue;
				}
				if (ch == '\\') {
					esc = true;
					continue;
				}
				if (specifiers.IndexOf(ch) >= 0) {
					return true;
				}
			}
			return false;
		}


		#region IDataEntrySimpleBinding Members

		private EventHandler _datetimechanged;
		/// <summary>
		/// Add and remove retry with Interlocked.CompareExchange until the delegate field was not
		/// changed between read and write. This keeps concurrent subscriptions from losing handlers
		/// without a lock.
		/// </summary>
		public event EventHandler BoundValueChanged {
			add {
				EventHandler oldValue, newValue;
				do {
					oldValue = this._datetimechanged;
					newValue = (EventHandler)Delegate.Combine(oldValue, value);
				} while (Interlocked.CompareExchange<EventHandler>(ref this._datetimechanged, newValue, oldValue) != oldValue);
			}
			remove {
				EventHandler oldValue, newValue;
				do {
					oldValue = this._datetimechanged;
					newValue = (EventHandler)Delegate.Remove(oldValue, value);
				} while (Interlocked.CompareExchange<EventHandler>(ref this._datetimechanged, newValue, oldValue) != oldValue);
			}
		}

		public string BoundValue {
			get {
				// Empty editor text reads as "". Otherwise the "u" pattern gives "yyyy-MM-dd
				// HH:mm:ssZ" from the value as it is, without converting it to UTC.
				if (string.IsNullOrEmpty(this.dateEdit.Text))
					return "";
				return this.DateTime.ToString("u");
			}
			set {
				// Empty or null clears the editor. "Now" in any letter case sets the current local
				// time.
				if (string.IsNullOrEmpty(value)) {
					this.dateEdit.EditValue = null;
					return;
				}

				if (string.Compare(value, "Now", true) == 0) {
					this.DateTime = DateTime.Now;
					return;
				}

				// try first with format "u" 
				DateTime dateTime;
				bool ok;
				// The "u" attempt passes no style. The EditMask and general attempts below pass
				// AdjustToUniversal, and all parse with the current culture as provider.
				ok = DateTime.TryParseExact(value, "u", null, DateTimeStyles.None, out dateTime);
				if (ok == false) {
					// then try EditMask
					ok = DateTime.TryParseExact(value, this.dateEdit.Properties.EditMask, null, DateTimeStyles.AdjustToUniversal, out dateTime);
				}
				if (ok == false) {
					// identity
					ok = DateTime.TryParse(value, null, DateTimeStyles.AdjustToUniversal, out dateTime);
				}

				// Unparsable text falls back to the current time instead of failing. Every parsed
				// or fallback value goes through the clamping DateTime setter.
				if (ok == false ) {
					dateTime = DateTime.Now;
				}
				this.DateTime = dateTime;
			}
		}

		public bool ChangeFocusByArrowKeys { get; set; }

		public bool ChangeFocusAtMaxLength { get; set; }

		public bool ChangeFocusAfterScan { get; set; }

		public Seagull.Forms.Controls.FocusController FocusController { get; set; }

		/// <summary>
		/// Replaces any existing controller. Vertical arrows are turned off and the text stays
		/// selected.
		/// </summary>
		public void AttachFocusController() {
			this.FocusController = new FocusController(this, this.dateEdit);
			this.FocusController.AllowVerticalArrows = false;
			this.FocusController.TextIsAlwaysSelected = true;
		}

		#region IAutoSizableDataEntryControl Members

		/// <summary>
		/// Height follows the editor. Width only grows to the utility's minimum and is never
		/// shrunk.
		/// </summary>
		public void UpdateSize() {
			this.Height = this.dateEdit.Height;
			int minWidth = DataEntryControlUtility.GetInputControlMinimumWidth(this, true);
			if (this.Width < minWidth)
				this.Width = minWidth;
		}

		#endregion


		#region Editor Value Changed Event

		/// <summary>
		/// Also called from the focus-loss handler. It notifies the HWndToNotify window first, then
		/// BoundValueChanged subscribers with the editor as sender.
		/// </summary>
		private void dateEdit_DateTimeChanged(object sender, EventArgs e) {
			DataEntryControlUtility.OnControlValueChanged(this._HWndToNotify);

			if (this._datetimechanged != null) {
				this._datetimechanged(sender, e);
			}
		}
		/// <summary>
		/// Cancels any pending keystroke timer and reports at once, so leaving the field does not
		/// wait for the timeout. The notice is raised on every focus loss, changed or not.
		/// </summary>
		private void dateEdit_LostFocus(object sender, EventArgs e) {
			if (this._editingEndTimer != null) {
				this._editingEndTimer.Dispose();
				this._editingEndTimer = null;
			}

			this.dateEdit_DateTimeChanged(sender, e);
		}
		private void dateEdit_KeyDown(object sender, KeyEventArgs e) {
			// much like the TextBox, the DateEdit control has no "typing has ended" event,
			// we start a timer now and let the timer expire then raise our own value-changed notification,
			// unless we get another key-press before the timer expires
			if (this._editingEndTimer == null) {
				this._editingEndTimer = new System.Threading.Timer(_ => OnEditingEndTimer(null), null, DatePicker.EditingTimeoutMs, -1);
			}
			else {
				// Each key restarts the one-shot countdown. Keys at 0 ms and 600 ms make it fire
				// at about 1600 ms.
				this._editingEndTimer.Change(DatePicker.EditingTimeoutMs, -1);
			}
		}
		/// <summary>
		/// Runs on a thread-pool thread, so it uses the Post variant of the notice and marshals the
		/// event to the UI thread with BeginInvoke. Unlike the editor change path, this one passes
		/// the control itself as sender.
		/// </summary>
		public void OnEditingEndTimer(object state) {
			DataEntryControlUtility.PostControlValueChanged(this._HWndToNotify);

			if (this._datetimechanged != null) {
				try {
					this.BeginInvoke(this._datetimechanged, this, new EventArgs());
				}
				catch (InvalidOperationException) {
					// no window handle (not yet created or already destroyed); nothing to notify
				}
			}
		}

		/// <summary>
		/// The popup runs under the control's Culture; the thread culture is saved here and put
		/// back in Closed.
		/// </summary>
		private void dateEdit_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e) {
      this._savedOldThreadCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
      System.Threading.Thread.CurrentThread.CurrentCulture = this.Culture;
		}

		private void dateEdit_Closed(object sender, ClosedEventArgs e) {
			System.Threading.Thread.CurrentThread.CurrentCulture = this._savedOldThreadCulture;
		}

		#endregion

		#endregion
	}
}
