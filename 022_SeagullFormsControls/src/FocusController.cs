using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Seagull.Forms.Controls {
    /// <summary>
    /// Controls focus-related behaviors.
    /// </summary>
    public class FocusController {

        #region Members

        private Timer _timer;
        private CheckCondition _checkCondition;
        private int _lastCaretPosition;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new FocusController.
        /// </summary>
        public FocusController(IFocusControl interfaceControl, Control inputControl) {
            {
                // This is a 100 ms WinForms timer that runs on the UI thread, starting on focus
                // and stopping on leave. Its checks run after the editor has handled the key, so
                // the caret and text reflect the key's effect. It also sets the 100 ms floor on
                // the scan pause.
                _timer = new Timer();
                _timer.Interval = 100;
                _timer.Tick += new System.EventHandler(this.Timer_Tick);
            }

            this.AllowHorizontalArrows = true;
            this.AllowVerticalArrows = true;
            this.OverrideVerticalArrows = false;
            this.TextIsAlwaysSelected = false;
            // Attach runs last so that the defaults are in place before any event can reach the
            // handlers.
            this.Attach(interfaceControl, inputControl);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the interface being controlled.
        /// </summary>
        public IFocusControl Interface { get; set; }

        /// <summary>
        /// Gets or sets the input control being controlled by the interface control.
        /// </summary>
        public Control InputControl { get; set; }

        /// <summary>
        /// Gets the interface control as a UI control.
        /// </summary>
        public Control InterfaceControl {
            get { return this.Interface as Control; }
        }

        /// <summary>
        /// Gets or sets whether horizontal arrow keys may change focus.
        /// </summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        public bool AllowHorizontalArrows { get; set; }

        /// <summary>
        /// Gets or sets whether vertical arrow keys may change focus.
        /// </summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        public bool AllowVerticalArrows { get; set; }

        /// <summary>
        /// Gets or sets whether vertical arrow keys override character navigation.
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool OverrideVerticalArrows { get; set; }

        /// <summary>
        /// Gets or sets whether the entire text in the control should be selected while focused.
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool TextIsAlwaysSelected { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Attach the focus controller to the interface control and input control.
        /// </summary>
        /// <param name="interfaceControl">The control interface to use for focus change.</param>
        /// <param name="inputControl">The input control to observe for input-related focus changes.</param>
        public void Attach(IFocusControl interfaceControl, Control inputControl) {
            // Reattaching first removes the handlers from the previous input control, so that
            // control no longer drives this controller.
            if (this.Interface != null) {
                this.Detach();
            }

            this.Interface = interfaceControl;
            this.InputControl = inputControl;

            this.InputControl.GotFocus += new EventHandler(this.Control_Enter);
            this.InputControl.LostFocus += new EventHandler(this.Control_Leave);
            this.InputControl.PreviewKeyDown += new PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
        }

        /// <summary>
        /// Detaches the focus controller from the controls it is currently observing.
        /// </summary>
        public void Detach() {
            if (this.Interface != null) {
                this.InputControl.GotFocus -= new EventHandler(this.Control_Enter);
                this.InputControl.LostFocus -= new EventHandler(this.Control_Leave);
                this.InputControl.PreviewKeyDown -= new PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
                _timer.Stop();

                this.Interface = null;
                this.InputControl = null;
            }
        }

        /// <summary>
        /// Move focus forward, i.e. to the next tab stop, within the form containing the interface control.
        /// </summary>
        /// <param name="positionCaret">If true, the caret will be moved to the beginning of the target control.</param>
        public void MoveFocusForward(bool positionCaret) {
            // The interface control must be a Control placed on a form. Selection does not wrap,
            // so on the last tab stop focus stays where it is.
            Form containingForm = this.InterfaceControl.FindForm();
            bool moved = containingForm.SelectNextControl(this.InterfaceControl, true, true, true, false);
            if (positionCaret          // FocusController set to position caret
                  && (containingForm.ActiveControl is IFocusControl)) {  // The next control supports FocusController
                System.Windows.Forms.SendKeys.Send("{HOME}");
            }
        }

        /// <summary>
        /// Move focus backward, i.e. to the previous tab stop, within the form containing the interface control.
        /// </summary>
        /// <param name="positionCaret">If true, the caret will be moved to the end of the target control.</param>
        public void MoveFocusBackward(bool positionCaret) {
            Form containingForm = this.InterfaceControl.FindForm();
            bool moved = containingForm.SelectNextControl(this.InterfaceControl, false, true, true, false);
            if (positionCaret          // FocusController set to position caret
                    && (containingForm.ActiveControl is IFocusControl)) {  // The next control supports FocusController
                System.Windows.Forms.SendKeys.Send("{END}");
            }
        }

        #endregion

        #region State Properties

        #region Override Members

        /// <summary>
        /// Gets whether horizontal arrow keys may change focus.
        /// </summary>
        public bool ChangeFocusByHorizontalArrowKeys {
            get {
                return this.AllowHorizontalArrows && this.Interface.ChangeFocusByArrowKeys;
            }
        }

        /// <summary>
        /// Gets whether vertical arrow keys may change focus.
        /// </summary>
        public bool ChangeFocusByVerticalArrowKeys {
            get {
                return this.AllowVerticalArrows && this.Interface.ChangeFocusByArrowKeys;
            }
        }

        /// <summary>
        /// Gets whether focus should change when the control text is filled.
        /// </summary>
        public bool ChangeFocusAtMaxLength {
            get { return this.Interface.ChangeFocusAtMaxLength; }
        }

        /// <summary>
        /// Gets whether focus should change after a barcode scan.
        /// </summary>
        public bool ChangeFocusAfterScan {
            get { return this.Interface.ChangeFocusAfterScan; }
        }

        #endregion

        #region Control Members

        /// <summary>
        /// Gets the caret position relative to the beginning of the text box.
        /// </summary>
        public int CaretPosition {
            get {
                DevExpress.XtraEditors.TextEdit inputControlTextEdit = this.InputControl as DevExpress.XtraEditors.TextEdit;
                if (inputControlTextEdit != null) {
                    return inputControlTextEdit.SelectionStart;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gets whether the text is entirely selected in the input control.
        /// </summary>
        public bool IsAllSelected {
            get {
                DevExpress.XtraEditors.TextEdit inputControlTextEdit = this.InputControl as DevExpress.XtraEditors.TextEdit;
                // SelectionLength must be positive, so an empty box never counts as all selected.
                return (inputControlTextEdit != null && inputControlTextEdit.SelectionLength > 0 && inputControlTextEdit.SelectionLength == inputControlTextEdit.Text.Length);
            }
        }

        /// <summary>
        /// Gets whether the text box is empty.
        /// </summary>
        public bool IsEmpty {
            get {
                DevExpress.XtraEditors.TextEdit inputControlTextEdit = this.InputControl as DevExpress.XtraEditors.TextEdit;
                return (inputControlTextEdit != null && inputControlTextEdit.Text.Length == 0);
            }
        }

        /// <summary>
        /// Gets whether the caret (cursor) is at the maximum number of characters.
        /// </summary>
        public bool IsCaretAtMaxLength {
            get {
                DevExpress.XtraEditors.TextEdit inputControlTextEdit = this.InputControl as DevExpress.XtraEditors.TextEdit;
                // MaxLength 0 means no limit and never matches. With MaxLength 5, the fifth
                // character leaves SelectionStart at 5, which matches. Any selection prevents a
                // match.
                return (inputControlTextEdit != null && inputControlTextEdit.Properties.MaxLength > 0 && inputControlTextEdit.SelectionLength == 0 && inputControlTextEdit.SelectionStart == inputControlTextEdit.Properties.MaxLength);
            }
        }

        #endregion

        #endregion

        #region Private Methods

        private enum CheckCondition {
            None,
            LeftArrow,
            RightArrow,
            UpArrow,
            DownArrow,
            MaxLength
        };

        #region Barcode Scan Detection

        List<int> _interCharacterDelay = new List<int>();
        DateTime _lastCharacterTime = DateTime.MinValue;

        #endregion

        /// <summary>
        /// Resets the state of the focus controller.
        /// </summary>
        private void ResetState() {
            _checkCondition = CheckCondition.None;
            _interCharacterDelay.Clear();
            _lastCharacterTime = DateTime.MinValue;
        }

        /// <summary>
        /// Checks the validation settings to see if the entered text meets the minimum length.
        /// </summary>
        private bool IsLengthValid() {
            DevExpress.XtraEditors.TextEdit control = this.InputControl as DevExpress.XtraEditors.TextEdit;
            if (control == null) {
                return true;
            }

            Seagull.Forms.Controls.ValidationSettings validationSettings = null;

            System.Type type = this.InterfaceControl.GetType();
            // The settings are found by reflection, as a public property named ValidationSettings
            // on the wrapper, or otherwise on the input control. If neither has one, or it holds
            // another type, any length is accepted.
            PropertyInfo property = type.GetProperty("ValidationSettings");
            if (property != null) {
                validationSettings = property.GetValue(this.InterfaceControl, null) as Seagull.Forms.Controls.ValidationSettings;
            } else {
                type = this.InputControl.GetType();
                property = type.GetProperty("ValidationSettings");
                if (property != null) {
                    validationSettings = property.GetValue(this.InputControl, null) as Seagull.Forms.Controls.ValidationSettings;
                }
            }

            if (validationSettings != null
                && control.Text.Length < validationSettings.MinLength) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Start monitoring for barcode scans when the control is in focus.
        /// </summary>
        private void Control_Enter(object sender, EventArgs e) {
            this.ResetState();
            _timer.Start();
        }

        /// <summary>
        /// End monitoring for barcode scans when the control is not in focus.
        /// </summary>
        private void Control_Leave(object sender, EventArgs e) {
            _timer.Stop();
            this.ResetState();
        }

        /// <summary>
        /// Determine if a key press will move focus.
        /// </summary>
        private void Control_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {

            //
            // Left/Right may change focus because we guarantee that the Text is not shown as being selected.
            //

            if (ChangeFocusByHorizontalArrowKeys) {
                // Shift+arrow extends a selection and never moves focus. The caret is recorded
                // before the editor handles the key and compared on the next tick.
                if (e.KeyCode == Keys.Left && !e.Shift) {
                    _lastCaretPosition = this.CaretPosition;
                    _checkCondition = CheckCondition.LeftArrow;
                    return;
                } else if (e.KeyCode == Keys.Right && !e.Shift) {
                    _lastCaretPosition = this.CaretPosition;
                    _checkCondition = CheckCondition.RightArrow;
                    return;
                }
            }

            if (this.ChangeFocusByVerticalArrowKeys) {
                if (e.KeyCode == Keys.Up && !e.Shift) {
                    // With OverrideVerticalArrows, focus moves at once, without waiting for a tick
                    // or checking the caret.
                    if (this.OverrideVerticalArrows) {
                        this.MoveFocusBackward(false);
                        return;
                    }

                    _lastCaretPosition = this.CaretPosition;
                    _checkCondition = CheckCondition.UpArrow;
                    return;
                } else if (e.KeyCode == Keys.Down && !e.Shift) {
                    if (this.OverrideVerticalArrows) {
                        this.MoveFocusForward(false);
                        return;
                    }

                    _lastCaretPosition = this.CaretPosition;
                    _checkCondition = CheckCondition.DownArrow;
                    return;
                }
            }

            if (this.ChangeFocusAtMaxLength) {
                // The condition is set only when the caret is not yet at the limit. The key that
                // fills the field therefore triggers the move, while Right or Down pressed at the
                // end does not. Arrow keys that returned above never reach this point.
                if (e.KeyCode != Keys.Right
                   && e.KeyCode != Keys.Down
                   && !this.IsCaretAtMaxLength) {
                    _checkCondition = CheckCondition.MaxLength;
                }
            }

            if (this.ChangeFocusAfterScan) {
                // Backspace and Delete are edits rather than scanner input, so timing restarts
                // with the next key.
                if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete) {
                    _interCharacterDelay.Clear();
                    _lastCharacterTime = DateTime.MinValue;
                } else if (this.IsAllSelected || this.IsEmpty || _lastCharacterTime == DateTime.MinValue) {
                    _interCharacterDelay.Clear();
                    _lastCharacterTime = DateTime.Now;
                } else {
                    DateTime thisTime = DateTime.Now;
                    // Ticks are 100 ns, so dividing by 10000 gives milliseconds; for example,
                    // 250000 ticks is 25 ms.
                    _interCharacterDelay.Add((int)((thisTime.Ticks - _lastCharacterTime.Ticks) / 10000));
                    _lastCharacterTime = thisTime;
                }
            }

        }

        /// <summary>
        /// Changes focus after certain keyboard and caret input.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e) {

            //
            // If changing focus due to certain arrow key presses
            // then focus should only change if the caret position
            // hasn't moved.
            //
            switch (_checkCondition) {
                case CheckCondition.LeftArrow:
                    // An unchanged caret means the editor could not move it, because it already
                    // sat at the text boundary, so the arrow moves focus instead. For an input
                    // control that is not a TextEdit, both positions are 0, so an arrow always
                    // moves focus.
                    if (this._lastCaretPosition == this.CaretPosition) {
                        // Left leaves the caret at the end of the previous control and Right at
                        // the start of the next, so repeated presses keep travelling the same way.
                        this.MoveFocusBackward(true);
                    }
                    break;
                case CheckCondition.RightArrow:
                    if (_lastCaretPosition == this.CaretPosition) {
                        this.MoveFocusForward(true);
                    }
                    break;
                case CheckCondition.UpArrow:
                    if (_lastCaretPosition == this.CaretPosition) {
                        this.MoveFocusBackward(false);
                    }
                    break;
                case CheckCondition.DownArrow:
                    if (_lastCaretPosition == this.CaretPosition) {
                        this.MoveFocusForward(false);
                    }
                    break;
                case CheckCondition.MaxLength:
                    if (this.IsCaretAtMaxLength) {
                        this.MoveFocusForward(false);
                    }
                    break;
                case CheckCondition.None:
                    // Scan detection runs only on a tick with no pending arrow or max-length
                    // check.
                    if (ChangeFocusAfterScan && _interCharacterDelay.Count > 0) {
                        int msSinceLastCharacter = (int)((DateTime.Now.Ticks - _lastCharacterTime.Ticks) / 10000);
                        int averageDelay = 0;
                        foreach (int delay in _interCharacterDelay) {
                            averageDelay += delay;
                        }

                        // This is integer division. Count is above zero here.
                        averageDelay /= _interCharacterDelay.Count;

                        // A scan needs an average key gap under 30 ms and a pause longer than ten
                        // times that average, with a floor of 100 ms. Gaps of 8, 10 and 12 ms
                        // average 10 ms, so focus moves once 100 ms pass without a key. An average
                        // of 25 ms needs 250 ms of silence. Typing at about 150 ms per key never
                        // qualifies.
                        if (averageDelay < 30                    // Average time between scanner characters is well below human capability. We expect 20 ms to be a good distinguising point.
                           && msSinceLastCharacter > Math.Max(100, averageDelay * 10)) { // It's been far enough since the last character

                           // Most likely, the media has scanned
                           // Check the length; if it's valid, change focus!

                            if (this.IsLengthValid()) {
                                this.MoveFocusForward(false);
                                // Returning skips the reset below. When focus does move,
                                // Control_Leave resets the state.
                                return;
                            }
                        }
                    }
                    break;
            }

            // Each key's check gets exactly one tick: afterwards the condition is cleared and the
            // caret baseline is taken again.
            _lastCaretPosition = this.CaretPosition;
            _checkCondition = CheckCondition.None;
        }

        #endregion

        /// <summary>
        /// Enables or disables treating the Enter key as the Tab key for a given control.
        /// </summary>
        /// <remarks>
        /// Once enabled, pressing the Enter key in the control will move to the next control
        /// in the parent form's tab order.
        /// </remarks>
        /// <param name="control">The control to modify.</param>
        /// <param name="enabled">Whether to enable or disable pressing Enter to change focus.</param>
        public static void EnableTreatEnterKeyAsTab(Control control, bool enabled) {
            if (enabled) {
                // Each call with true adds another pair of handlers, and each call with false
                // removes one pair.
                control.PreviewKeyDown += new PreviewKeyDownEventHandler(TreatEnterKeyAsTab_PreviewKeyDown);
                control.KeyDown += new KeyEventHandler(TreatEnterKeyAsTab_KeyDown);
            } else {
                control.PreviewKeyDown -= new PreviewKeyDownEventHandler(TreatEnterKeyAsTab_PreviewKeyDown);
                control.KeyDown -= new KeyEventHandler(TreatEnterKeyAsTab_KeyDown);
            }
        }

        /// <summary>
        /// Intercepts key presses to detect if the Enter key was pressed.
        /// </summary>
        /// <remarks>
        /// When this is the case, the Enter key press is flagged as an input key and is
        /// processed in the KeyDown event.
        /// </remarks>
        /// <param name="sender">The control receiving the key press.</param>
        /// <param name="e">The key event data.</param>
        private static void TreatEnterKeyAsTab_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
            if (e.KeyCode == Keys.Return && e.Modifiers == Keys.None) {
                // Marking Enter as an input key keeps the form from treating it as a dialog key,
                // such as an AcceptButton press, so the key reaches KeyDown.
                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// Moves to the next control in the parent form's tab order on an Enter key press.
        /// </summary>
        /// <param name="sender">The control receiving the key press.</param>
        /// <param name="e">The key event data.</param>
        private static void TreatEnterKeyAsTab_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return && e.Modifiers == Keys.None) {
                Control control = sender as Control;
                if (control != null) {
                    e.Handled = true;
                    // Suppressing the key press keeps the control from receiving the Enter
                    // character.
                    e.SuppressKeyPress = true;
                    // Unlike MoveFocusForward, this wraps, so Enter on the last tab stop goes to
                    // the first. The control must be on a form.
                    control.FindForm().SelectNextControl(control, true, true, true, true);
                }
            }
        }

    }
}
