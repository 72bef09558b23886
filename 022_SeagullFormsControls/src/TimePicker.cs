using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Design;
using Seagull.Data.Formatting;
using System.Globalization;

using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors;

namespace Seagull.Forms.Controls {
    /// <summary>
    /// Represents a time (but not a date) input control that inherits from the UserControl class.
    /// </summary>
    public class TimePicker : System.Windows.Forms.UserControl, IDataEntrySingleBinding, IFocusControl, IAutoSizableDataEntryControl {

        #region Events

        /// <summary>
        /// This event is raised when the edited time value is changed.
        /// </summary>
        /// <remarks>
        /// This event will be raised even if the program changes the value.
        /// </remarks>
        public event EventHandler BoundValueChanged;

        #endregion

        #region Members

        private DateTimeDelta _offset = new DateTimeDelta();
        private IntPtr _HWndToNotify = IntPtr.Zero;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the TimePicker class and sets the formatting and other common properties.
        /// </summary>
        public TimePicker() {
            // InitializeComponent creates timeEdit, so it must run before any member touches it.
            this.InitializeComponent();

            //set properties that generally don't need to get set programatticaly or affect application logic.
            this.timeEdit.Time = System.DateTime.Today;
            this.timeEdit.EnterMoveNextControl = true;
        }

        #endregion

        #region Public Properties

        #region Formatting

        /// <summary>
        /// Gets or sets the Time associated with this control.
        /// </summary>
        [Browsable(false)]
        public DateTime Time {
            get { return this.timeEdit.Time; }
            set { this.timeEdit.Time = value; }
        }

        /// <summary>
        /// Gets or sets the offset to be used when inputting or displaying data.
        /// </summary>
        [Browsable(false)]
        public DateTimeDelta Offset {
            get { return _offset; }
            set { _offset = value; }
        }

        /// <summary>
        /// Gets or sets the culture to be used with format control characters such as "AM/PM."
        /// </summary>
        [DefaultValue(typeof(CultureInfo), "CultureInfo.CurrentCulture")]
        [Category("Appearance")]
        public System.Globalization.CultureInfo Culture {
            get {
                // A null mask culture means the editor uses the current culture, so that culture
                // is reported.
                return (this.timeEdit.Properties.Mask.Culture == null ? CultureInfo.CurrentCulture : this.timeEdit.Properties.Mask.Culture);
            }
            set {
                // As with Format, the display text follows the mask, so it uses this culture too.
                this.timeEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
                this.timeEdit.Properties.Mask.Culture = value;
            }
        }

        /// <summary>
        /// Gets or sets the .NET DateTime format string in effect.
        /// </summary>
        /// <remarks>
        /// This property settes the Format on both editing and inputting.
        /// </remarks>
        [DefaultValue("t")]
        [Category("Appearance")]
        public string Format {
            get { return this.timeEdit.Properties.EditMask; }
            set {
                // The display follows the edit mask, so a new Format also governs the shown text
                // and replaces the "t" display format set in InitializeComponent.
                this.timeEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
                string lastFormat = this.timeEdit.Properties.EditMask;
                // The editor throws on a mask it rejects. The previous mask is then put back, so
                // an invalid format leaves the old one in effect and no exception reaches the
                // caller.
                try {
                    this.timeEdit.Properties.EditMask = value;
                } catch {
                    this.timeEdit.Properties.EditMask = lastFormat;
                }
            }
        }

        /// <summary>
        /// Gets or sets right-to-left direction.
        /// </summary>
        [DefaultValue(RightToLeft.No)]
        [Category("Appearance")]
        public override RightToLeft RightToLeft {
            get {
                return base.RightToLeft;
            }
            set {

                base.RightToLeft = value;

                //try to set the button position
                try {
                    // Buttons[0] is the single drop-down button added in InitializeComponent, and
                    // right-to-left puts it on the left edge. A failure here is ignored, and the
                    // direction change above still applies.
                    this.timeEdit.Properties.Buttons[0].IsLeft = (value == RightToLeft.Yes ? true : false);
                } catch (Exception) {
                }
            }
        }

        /// <summary>
        /// Gets or sets the horizontal text alignment.
        /// </summary>
        [DefaultValue(typeof(TextAlignment), "Right")]
        [Category("Appearance")]
        public DataEntryControlAlignment Alignment {
            // The stored DevExpress alignment is translated using the RightToLeft value current at
            // each call, in both the getter and the setter.
            get { return DataEntryControlUtility.AlignmentFromDX(this.timeEdit.Properties.Appearance.TextOptions.HAlignment, RightToLeft); }
            set {
                DevExpress.Utils.HorzAlignment align = DataEntryControlUtility.AlignmentToDX(value, RightToLeft);
                this.timeEdit.Properties.Appearance.TextOptions.HAlignment = align;
            }
        }

        /// <summary>
        /// Gets or sets whether this control can accept a null input.
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool AllowNullInput {
            // DefaultBoolean has three states and only True reads as true, so Default reports
            // false.
            get { return this.timeEdit.Properties.AllowNullInput == DevExpress.Utils.DefaultBoolean.True; }
            set { this.timeEdit.Properties.AllowNullInput = (value ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False); }
        }

        #endregion

        #region Overriden Properties

        #region Color

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        [DefaultValue(typeof(System.Drawing.Color), "System.Windows.Forms.Control")]
        [Category("Appearance")]
        public override System.Drawing.Color BackColor {
            get { return this.timeEdit.BackColor; }
            set { this.timeEdit.BackColor = value; }
        }

        /// <summary>
        /// Gets or sets the foreground color.
        /// </summary>
        [DefaultValue(typeof(System.Drawing.Color), "System.Windows.Forms.Control")]
        [Category("Appearance")]
        public override System.Drawing.Color ForeColor {
            get { return this.timeEdit.ForeColor; }
            set { this.timeEdit.ForeColor = value; }
        }

        #endregion

        #region Font

        /// <summary>
        /// Gets or sets the font of the text displayed.
        /// </summary>
        [DefaultValue(typeof(System.Drawing.Font), "System.Drawing.Font")]
        [Category("Appearance")]
        public override System.Drawing.Font Font {
            get { return this.timeEdit.Font; }
            set { this.timeEdit.Font = value; }
        }

        /// <summary>
        /// Gets the text date on the control.
        /// </summary>
        public override string Text {
            // Text is read-only here. It formats Time with the current culture's default pattern,
            // which includes the date part.
            get { return this.timeEdit.Time.ToString(); }
        }

        #endregion

        #region Misc

        /// <summary>
        /// Gets or sets a value indicating whether the user can tab to this control.
        /// </summary>
        [DefaultValue(true)]
        public new bool TabStop {
            get {
                return base.TabStop;
            }
            set {
                base.TabStop = value;
                // The inner editor follows TabStop so that tabbing does not land in it when the
                // wrapper is excluded.
                this.timeEdit.TabStop = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether pressing ENTER moves the focus to the next control in the TabIndex order.
        /// </summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        public bool EnterMoveNextControl {
            get { return this.timeEdit.EnterMoveNextControl; }
            set { this.timeEdit.EnterMoveNextControl = value; }
        }

        /// <summary>
        /// Gets or sets the tooltip string.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("The text displayed when the mouse pauses over the control")]
        public string ToolTip {
            get { return this.timeEdit.ToolTip; }
            set { this.timeEdit.ToolTip = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the control has focus.
        /// </summary>
        [Browsable(false)]
        [Category("Focus")]
        [Description("This event occurs when input focus moves out of the form.")]
        public bool ContainsFocus {
            get { return this.timeEdit.ContainsFocus; }
        }


        #endregion

        #endregion

        #endregion

        #region IDataEntrySingleBinding Members

        /// <summary>
        /// Gets or sets the handle for a window (form) to be notified with a form message when the BoundValue is changed.
        /// </summary>
        /// <example>
        /// control.HWndToNotify = this.Handle;
        /// </example>
        public IntPtr HWndToNotify {
            get { return _HWndToNotify; }
            set { _HWndToNotify = value; }
        }

        /// <summary>
        /// Gets or sets a string representation of the data managed or displayed by the control.
        /// </summary>
        public string BoundValue {
            get {
                // Empty editor text is reported as "" rather than as a formatted time.
                if (string.IsNullOrEmpty(this.timeEdit.Text)) {
                    return "";
                }
                // "u" writes the yyyy-MM-dd HH:mm:ssZ form but does not convert to UTC, so a local
                // time is written unchanged with a trailing Z. The date part of Time is included.
                return this.Time.ToString("u");
            }
            set {
                // Null or empty clears the editor, and BoundValue then reads as an empty string.
                if (string.IsNullOrEmpty(value)) {
                    this.timeEdit.EditValue = null;
                    return;
                }

                // The keyword "Now" is matched ignoring case.
                if (string.Compare(value, "Now", true) == 0) {
                    this.Time = System.DateTime.Now;
                    return;
                }

                DateTime boundTime;
                // Parsing tries three patterns in order: the "u" form the getter produces, then
                // the current EditMask, then a general parse. A null provider means the current
                // culture.
                if (!(System.DateTime.TryParseExact(value, "u", null, System.Globalization.DateTimeStyles.None, out boundTime)
                   || System.DateTime.TryParseExact(value, this.timeEdit.Properties.EditMask, null, System.Globalization.DateTimeStyles.AdjustToUniversal, out boundTime)
                   || System.DateTime.TryParse(value, null, System.Globalization.DateTimeStyles.AdjustToUniversal, out boundTime))) {
                    // Text that no pattern accepts sets the current time; it neither throws nor
                    // clears the value.
                    boundTime = System.DateTime.Now;
                }

                this.Time = boundTime;
            }
        }


        #endregion

        #region IFocusControl Members

        /// <summary>
        /// Gets or sets whether arrow keys change focus.
        /// </summary>
        /// <remarks>
        /// Only the arrow keys orthogonal to any editing-related movements will change focus,
        /// provided that the cursor is at a text movement boundary.
        /// </remarks>
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool ChangeFocusByArrowKeys { get; set; }

        /// <summary>
        /// Gets or sets whether entering the maximum number of characters changes focus.
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("When true, entering the maximum number of allowed characters will automatically change focus.")]
        public bool ChangeFocusAtMaxLength { get; set; }

        /// <summary>
        /// Gets or sets whether barcode scanning changes focus.
        /// </summary>
        /// <remarks>
        /// A barcode scan will change focus if the interval between
        /// the last several characters is much shorter than
        /// the previous characters' intervals.
        /// </remarks>
        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("When true, scanning a barcode into the control will automatically change focus when the scan is complete.")]
        public bool ChangeFocusAfterScan { get; set; }

        /// <summary>
        /// Gets or sets the object that controls focus-related behaviors.
        /// </summary>
        public FocusController FocusController { get; set; }

        /// <summary>
        /// Attach a focus controller with default configuration to this control.
        /// </summary>
        public void AttachFocusController() {
            this.FocusController = new FocusController(this, this.timeEdit);
            // Up and Down are left to the time editor, so only Left and Right can move focus out
            // of this control.
            this.FocusController.AllowVerticalArrows = false;
            this.FocusController.TextIsAlwaysSelected = true;
        }

        #endregion

        #region IAutoSizableDataEntryControl Members

        /// <summary>
        /// Updates the control's Size property based on Format and data.
        /// </summary>
        public void UpdateSize() {
            // Height always tracks the inner editor. Width is only raised to the minimum, never
            // reduced.
            this.Height = this.timeEdit.Height;
            int minimumWidth = DataEntryControlUtility.GetInputControlMinimumWidth(this, true);
            if (this.Width < minimumWidth) {
                this.Width = minimumWidth;
            }
        }

        #endregion

        /// <summary>
        /// Clears the time of any input.
        /// </summary>
        public void ClearTime() {
            // This leaves the editor text empty, so BoundValue then reads as "".
            this.timeEdit.EditValue = "";
        }

        #region Protected Methods

        #region Events

        private void timeEdit_EditValueChanged(object sender, EventArgs e) {
            // The window is notified before the event is raised. Handlers receive the inner
            // TimeEdit as sender, not this TimePicker. The event also fires for changes made
            // through Time, BoundValue or ClearTime.
            DataEntryControlUtility.OnControlValueChanged(_HWndToNotify);
            if (this.BoundValueChanged != null)
                BoundValueChanged(sender, e);
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.TimeEdit timeEdit;

        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.timeEdit = new DevExpress.XtraEditors.TimeEdit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // timeEdit
            // 
            this.timeEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.timeEdit.EditValue = new System.DateTime(2012, 12, 7, 0, 0, 0, 0);
            this.timeEdit.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.timeEdit.Location = new System.Drawing.Point(0, 0);
            this.timeEdit.Name = "timeEdit";
            this.timeEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.timeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.timeEdit.Properties.DisplayFormat.FormatString = "t";
            this.timeEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.timeEdit.Properties.EditFormat.FormatString = "t";
            this.timeEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.timeEdit.Properties.Mask.EditMask = "t";
            this.timeEdit.Size = new System.Drawing.Size(100, 20);
            this.timeEdit.TabIndex = 0;
            this.timeEdit.EditValueChanged += new System.EventHandler(this.timeEdit_EditValueChanged);
            // 
            // TimePicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.timeEdit);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "TimePicker";
            this.Size = new System.Drawing.Size(100, 20);
            ((System.ComponentModel.ISupportInitialize)(this.timeEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
