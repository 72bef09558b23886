using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Seagull.Data.Formatting;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Controls;
using System.Drawing;

namespace Seagull.Forms.Controls
{
    /// <summary>
    /// Text entry control that displays a DevExpress TextEdit or MemoEdit control.
    /// This control allows the user to input text.
    /// Multiple line input is supported. To enable multiple line input, set the
    /// Multiline property to true.
    /// </summary>
    public partial class DataEntryTextBox : UserControl, IDataEntrySingleBinding, IDataEntryListControl, IFocusControl, IAutoSizableDataEntryControl
    {
        #region Constructor

        /// <summary>
        /// Creates a new instance of the DataEntryTextBox class.
        /// </summary>
        public DataEntryTextBox()
        {
            InitializeComponent();
            // Sets CurrentControl, which most properties read through. It stays null until this
            // line, so this must follow InitializeComponent and come before any property access.
            this.Multiline = false;

            this.textEdit1.ErrorIconAlignment = ErrorIconAlignment.MiddleRight;
            this.memoEdit1.ErrorIconAlignment = ErrorIconAlignment.MiddleRight;

            // Forwarding key events of the single line editor so the owner can handle moving to the next control.
            this.textEdit1.PreviewKeyDown += TreatEnterKeyAsTab_PreviewKeyDown;
            this.textEdit1.KeyDown += TreatEnterKeyAsTab_KeyDown;

            // Forwarding key events of the multiple line editor so the owner can handle moving to the next control.
            this.memoEdit1.PreviewKeyDown += this.TreatEnterKeyAsTab_PreviewKeyDown;
            this.memoEdit1.KeyDown += this.TreatEnterKeyAsTab_KeyDown;

        }

        #endregion

        #region Private Properties

        /// <summary>
        /// The visible editor, set only by Multiline. Getters read from it, while most setters
        /// write to both editors so that a later Multiline change keeps their values.
        /// </summary>
        private TextEdit CurrentControl { get; set; }
        #endregion

        #region Events

        public delegate void PreviewKeyDownEvent(object sender, PreviewKeyDownEventArgs e);
        public delegate void KeyDownEvent(object sender, KeyEventArgs e);
        public event PreviewKeyDownEvent OnPreviewKeyDown;
        public event KeyDownEvent OnKeyDown;

        #endregion

        #region Fields

        private bool _multiLine;
        /// <summary>
        /// Set by Ctrl+V in the multi line editor or by BoundValue. Cleared once a non-empty value
        /// has been filtered.
        /// </summary>
        private bool _isPasting;
        /// <summary>
        /// Caret index to restore after filtering. -1 means no move is pending.
        /// </summary>
        private int _newPosition = -1;
        private MaskType _maskType;
        private string _editMask = string.Empty;
        private bool _rightToLeft;
        private char _placeHolder = '_';
        private ValidationSettings _validationSettings;
        #endregion

        #region Public Properties


        /// <summary>
        /// Gets or sets the validation settings of this control.
        /// </summary>
        public ValidationSettings ValidationSettings
        {
            get { return _validationSettings; }
            set
            {
                _validationSettings = value;
                // A null value leaves the editors' current length, casing and mask settings in
                // place.
                if (_validationSettings != null)
                {
                    this.textEdit1.Properties.MaxLength = _validationSettings.MaxLength;
                    this.memoEdit1.Properties.MaxLength = _validationSettings.MaxLength;

                    // Lower case wins when both conversions are set.
                    if (_validationSettings.ConvertToLowerCase)
                    {
                        this.textEdit1.Properties.CharacterCasing = CharacterCasing.Lower;
                        this.memoEdit1.Properties.CharacterCasing = CharacterCasing.Lower;
                    }
                    else if (_validationSettings.ConvertToUpperCase)
                    {
                        this.textEdit1.Properties.CharacterCasing = CharacterCasing.Upper;
                        this.memoEdit1.Properties.CharacterCasing = CharacterCasing.Upper;
                    }
                    else
                    {
                        this.textEdit1.Properties.CharacterCasing = CharacterCasing.Normal;
                        this.memoEdit1.Properties.CharacterCasing = CharacterCasing.Normal;
                    }

                    // Masks are applied to whichever editor is current at this moment, so
                    // Multiline should be set before ValidationSettings.
                    string maskType = _validationSettings.CharacterFilterMaskType;
                    if (!string.IsNullOrEmpty(maskType))
                    {
                        switch (maskType)
                        {
                            case "NumericOnly":
                            case "CurrencyOnly":
                            case "AlphaOnly":
                            case "AlphanumericOnly":
                            case "HexadecimalOnly":
                            case "ISO646Invariant":
                            // The listed names and any unknown name all go to SetSimpleMaskType,
                            // which clears the mask for names it does not know.
                            default:
                                SetSimpleMaskType(maskType);
                                break;
                            case "Custom":
                                SetCustomMaskType(_validationSettings.CharacterFilterCustomCharacters);
                                break;
                            case "InputMask":
                                {
                                    string mask = _validationSettings.CharacterFilterInputMask;
                                    // CharacterFilterPlaceHolder needs at least one character;
                                    // only the first one is used.
                                    char placeHolder = _validationSettings.CharacterFilterPlaceHolder[0];
                                    bool rightToLeft = _validationSettings.CharacterFilterRightToLeft;
                                    bool removeLiteral = _validationSettings.CharacterFilterRemoveLiteral;

                                    SetInputMaskType(mask, placeHolder, rightToLeft, removeLiteral);
                                    break;
                                }
                            case "RegularExpression":
                                SetRegularExpressionMask(_validationSettings.CharacterFilterRegularExpression);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Alignment of this control.
        /// </summary>
        public DataEntryControlAlignment Alignment
        {
            get
            {
                return DataEntryControlUtility.AlignmentFromDX(this.textEdit1.Properties.Appearance.TextOptions.HAlignment, this.RightToLeft);
            }
            set
            {
                DevExpress.Utils.HorzAlignment align = DataEntryControlUtility.AlignmentToDX(value, this.RightToLeft);

                this.textEdit1.Properties.Appearance.TextOptions.HAlignment = align;
                this.memoEdit1.Properties.Appearance.TextOptions.HAlignment = align;
            }
        }

        /// <summary>
        /// Gets or sets whether the input control supports multiple lines of input.
        /// </summary>
        public bool Multiline
        {
            get
            {
                return _multiLine;
            }
            set
            {
                _multiLine = value;

                if (_multiLine)
                {
                    this.CurrentControl = this.memoEdit1;
                    this.ShowMemoEdit();
                }
                else
                {
                    this.CurrentControl = this.textEdit1;
                    this.ShowTextEdit();
                }
            }
        }


        /// <summary>
        /// Gets or sets whether the control is readonly.
        /// </summary>
        public bool ReadOnly
        {
            // Reads the current editor; the setter writes to both.
            get { return this.CurrentControl.Properties.ReadOnly; }
            set
            {
                this.textEdit1.Properties.ReadOnly = value;
                this.memoEdit1.Properties.ReadOnly = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the input control uses the system password character.
        /// This only applies if the input control is single line (Multiline property is false).
        /// </summary>
        public bool UseSystemPasswordChar
        {
            get { return this.textEdit1.Properties.UseSystemPasswordChar; }
            set { this.textEdit1.Properties.UseSystemPasswordChar = value; }
        }

        /// <summary>
        /// Gets or sets whether the user can use the Tab key to focus the input control.
        /// </summary>
        public new bool TabStop
        {
            get { return base.TabStop; }
            set
            {
                base.TabStop = value;
                this.textEdit1.TabStop = value;
                this.memoEdit1.TabStop = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the Enter key moves the user to the next control when
        /// the user is editing the input control.
        /// </summary>
        public bool EnterMoveNextControl
        {
            get { return this.CurrentControl.EnterMoveNextControl; }
            set
            {
                this.textEdit1.EnterMoveNextControl = value;
                this.memoEdit1.EnterMoveNextControl = value;
            }
        }

        /// <summary>
        /// Gets or sets the tool tip for the control.
        /// </summary>
        public string ToolTip
        {
            get { return this.CurrentControl.ToolTip; }
            set
            {
                this.textEdit1.ToolTip = value;
                this.memoEdit1.ToolTip = value;
            }
        }

        /// <summary>
        /// Gets or sets the font for the control.
        /// </summary>
        public override Font Font
        {
            get
            {
                // CurrentControl is null until the constructor sets Multiline, so Font falls back
                // to the single line editor.
                if (this.CurrentControl != null)
                {
                    return this.CurrentControl.Font;
                }

                return this.textEdit1.Font;
            }
            set
            {
                this.textEdit1.Font = value;
                this.memoEdit1.Font = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the input control will resize itself to create 
        /// enough room for the specified number of lines. Set this to 0 to let the 
        /// control automatically set its size based on the container it is located in. 
        /// </summary>
        /// <remarks>Listview will set this to 1</remarks>
        public int NumberOfLines { get; set; }

        /// <summary>
        /// Specifies whether the input control scrolls beyond its visible boundaries.
        /// </summary>
        public ScrollBars ScrollBars
        {
            get
            {
                return this.memoEdit1.Properties.ScrollBars;
            }
            set
            {
                this.memoEdit1.Properties.ScrollBars = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the input control automatically wraps text.
        /// </summary>
        public bool WordWrap
        {
            get
            {
                return this.memoEdit1.Properties.WordWrap;
            }
            set
            {
                this.memoEdit1.Properties.WordWrap = value;
            }
        }

        /// <summary>
        /// Gets or sets the password character to display in the input control when the user types characters.
        /// This only applies if the input control is single line (Multiline property is false).
        /// </summary>
        public char PasswordCharacter
        {
            get { return this.CurrentControl.Properties.PasswordChar; }
            set
            {
                // Only the current editor is changed, so set this after Multiline. It also turns
                // off the system password character.
                this.CurrentControl.Properties.PasswordChar = value;
                this.CurrentControl.Properties.UseSystemPasswordChar = false;
            }
        }


        /// <summary>
        /// Allows you to set the auto complete feature of the text box.  This affects the ability to
        /// associate a list of things to come up as the user is scrolling through entering parameters.
        /// This only applies if the input control is single line (Multiline property is false).
        /// </summary>
        public AutoCompleteMode AutoCompleteMode
        {
            // Autocomplete settings live on the current editor's MaskBox and are not copied when
            // Multiline changes.
            get { return this.CurrentControl.MaskBox.AutoCompleteMode; }
            set { this.CurrentControl.MaskBox.AutoCompleteMode = value; }
        }

        /// <summary>
        /// Allows you to set the source description of the source of the auto complete value.
        /// This only applies if the input control is single line (Multiline property is false).
        /// </summary>
        public AutoCompleteSource AutoCompleteSource
        {
            get { return this.CurrentControl.MaskBox.AutoCompleteSource; }
            set { this.CurrentControl.MaskBox.AutoCompleteSource = value; }
        }

        /// <summary>
        /// The autocomplete custom source set for this textbox.
        /// This only applies if the input control is single line (Multiline property is false).
        /// </summary>
        public AutoCompleteStringCollection AutoCompleteCustomSource
        {
            get { return this.CurrentControl.MaskBox.AutoCompleteCustomSource; }
            set { this.CurrentControl.MaskBox.AutoCompleteCustomSource = value; }
        }


        /// <summary>
        /// Sets the regular expression mask type based on a string passed in
        /// This will also display the correct editmask string with the specified characters in it.
        /// </summary>
        /// <param name="maskType">A string with a predefined name.  The following names are accepted:  NumericOnly, CurrencyOnly, AlphaOnly, AlphanumericOnly, HexadecimalOnly, ISO646Invariant </param>
        public void SetSimpleMaskType(string maskType)
        {
            // Set on the current editor even in multi line mode. For the single line editor it is
            // set again below.
            this.CurrentControl.Properties.Mask.UseMaskAsDisplayFormat = true;

            bool logEntry = true;

            this._maskType = MaskType.RegEx;
            switch (maskType)
            {
                case "NumericOnly":
                    _editMask = ValidationMask.NumericOnly;
                    break;
                case "CurrencyOnly":
                    _editMask = ValidationMask.CurrencyOnly;
                    break;
                case "AlphaOnly":
                    _editMask = ValidationMask.AlphaOnly;
                    break;
                case "AlphanumericOnly":
                    _editMask = ValidationMask.AlphanumericOnly;
                    break;
                case "HexadecimalOnly":
                    _editMask = ValidationMask.HexadecimalOnly;
                    break;
                case "ISO646Invariant":
                    _editMask = ValidationMask.ISO646Invariant;
                    break;
                default:
                    _maskType = MaskType.None;
                    _editMask = string.Empty;
                    logEntry = false;
                    break;
            }

            if (UsingTextEdit)
            {
                this.CurrentControl.Properties.Mask.MaskType = _maskType;
                this.CurrentControl.Properties.Mask.EditMask = StringMask;
                // Display formatting by the mask is turned off only when no known mask name was
                // given.
                this.CurrentControl.Properties.Mask.UseMaskAsDisplayFormat = logEntry;
            }
        }


        /// <summary>
        /// This will set the editmask to only allow the following characters entered.
        /// </summary>
        /// <param name="customCharacters">A string of characters that can be accepted by this mask.  </param>
        public void SetCustomMaskType(string customCharacters)
        {
            this._maskType = MaskType.RegEx;

            // The regular expression mask requires escape chars for certain characters.
            List<String> chars =
                new List<String>() { "\\", "[", "]", "^", "*", "(", ")", "|", "+" };
            // The backslash must be escaped first. Escaping it later would double the backslashes
            // added for the other characters. Example: "a^b" becomes "a\^b", then "[a\^b]".
            foreach (String s in chars)
            {
                // customCharacters must not be null, because Replace is called on it before the
                // empty check.
                customCharacters = customCharacters.Replace(s, "\\" + s);
            }

            // Only wrap the temporary string if they entered in something
            if (!String.IsNullOrEmpty(customCharacters))
            {
                this._editMask = "[" + customCharacters + "]";
            }
            else
            {
                // An empty set accepts any character. With StringMask this becomes ".*".
                this._editMask = ".";
            }

            if (UsingTextEdit)
            {
                this.CurrentControl.Properties.Mask.UseMaskAsDisplayFormat = true;
                this.CurrentControl.Properties.Mask.MaskType = _maskType;
                this.CurrentControl.Properties.Mask.EditMask = StringMask;
            }
        }

        /// <summary>
        ///Sets the mask type to Input Mask controlled by the parameters passed in
        ///</summary>
        ///<param name="mask">
        ///The mask is the editmask we need to apply abiding by devexpress masking rules in dxperienceofficelibrary/html/f4c7d074-9f75-4ed3-9384-b9a61387e27b.htm
        /// </param>
        /// <param name="placeHolder">
        /// A placeholder is what character to put in the display for chacters not entered
        /// </param>
        /// <param name="rightToLeft">
        /// A right to left flag determines the direction of the mask editing operation
        /// </param>
        /// <param name="removeLiterals"></param>
        /// <returns></returns>
        public bool SetInputMaskType(string mask, char placeHolder, bool rightToLeft, bool removeLiterals)
        {
            if (UsingMemoEdit)
            {
                this._maskType = MaskType.RegEx;

                // The multi line editor has no DevExpress mask applied. The mask is converted to a
                // DevExpress mask and then to a regular expression, which the paste filter and
                // Validating use. A mask starting with '>' and containing no '<' sets upper case,
                // and the reverse sets lower case. These flags are read by the paste filter; the
                // editors' CharacterCasing is not changed here.
                this._editMask = MaskHelper.ConvertToDevExpressMask(mask);

                // Also check to see if we are converting this input to an uppercase (or lowercase) field
                if (mask.IndexOf('>') == 0 && mask.IndexOf('<') < 0)
                {
                    // This is a non-case-sensitive input that is upper case.  We want to set the validation settings accordingly.
                    ValidationSettings.ConvertToUpperCase = true;
                }
                if (mask.IndexOf('<') == 0 && mask.IndexOf('>') < 0)
                {
                    // This is a non-case-sensitive input that is lower case.  We want to set the validation settings accordingly.
                    ValidationSettings.ConvertToLowerCase = true;
                }

                this._editMask = MaskHelper.ConvertSimpleMaskToRegEx(_editMask);
            }
            else
            {
                this._maskType = MaskType.Simple;
                this._placeHolder = placeHolder;
                this._rightToLeft = rightToLeft;

                mask = MaskHelper.ConvertToDevExpressMask(mask);

                this._editMask = mask;

                // Literals are saved in the value only for left-to-right masks that keep them.
                this.CurrentControl.Properties.Mask.SaveLiteral = (_rightToLeft || removeLiterals) ? false : true;
                this.CurrentControl.Properties.Mask.UseMaskAsDisplayFormat = true;
                this.CurrentControl.Properties.Mask.PlaceHolder = _placeHolder;
                this.CurrentControl.Properties.Mask.IgnoreMaskBlank = false;
                this.CurrentControl.Properties.Mask.MaskType = _maskType;

                try
                {
                    // An invalid mask throws on assignment. The catch sets a fixed fallback mask
                    // on the single line editor and returns false. The ValidationSettings setter
                    // ignores this result.
                    this.CurrentControl.Properties.Mask.EditMask = _editMask;
                }
                catch (Exception)
                {
                    this.textEdit1.Properties.Mask.EditMask = "c";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This will set a regular expression string as a way to check the data entered in this
        /// control as being valid or not.
        /// </summary>
        /// <remarks>
        /// This method of user input validation is appropriate for validating the text contents of an input control.
        /// Additional input validation via the input control's Validating event may be required in some cases.
        /// </remarks>
        /// <param name="mask"></param>
        /// <returns></returns>
        public bool SetRegularExpressionMask(string mask)
        {
            if (UsingMemoEdit)
            {
                this._maskType = MaskType.RegEx;
                // The pattern is only stored here. The multi line editor applies it while pasting
                // and in memoEdit1_Validating.
                this._editMask = mask;
            }
            else
            {
                this._maskType = MaskType.RegEx;
                this._editMask = mask;

                try
                {
                    textEdit1.Properties.Mask.MaskType = this._maskType;
                    // An invalid pattern throws here. The editor then falls back to ".*", which
                    // accepts any text, and false is returned.
                    textEdit1.Properties.Mask.EditMask = this._editMask;
                }
                catch
                {
                    this.textEdit1.Properties.Mask.EditMask = ".*";
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Event Helpers

        private void ShowTextEdit()
        {
            this.memoEdit1.Visible = false;
            this.textEdit1.Visible = true;
        }

        private void ShowMemoEdit()
        {
            this.memoEdit1.Visible = true;
            this.textEdit1.Visible = false;
        }

        private string StringMask
        {
            get
            {
                if (_maskType == MaskType.Simple)
                {
                    return _editMask;
                }
                // Regex masks hold a single character class, and "*" lets it repeat over the whole
                // text. Example: "[abc]" becomes "[abc]*", which also matches an empty string.
                // Simple masks are used as given.
                return _editMask + "*";
            }
        }

        private bool UsingMemoEdit
        {
            get { return this.CurrentControl == this.memoEdit1; }
        }

        private bool UsingTextEdit
        {
            get { return this.CurrentControl == this.textEdit1; }
        }

        #endregion

        #region IDataEntrySingleBinding Members

        public event EventHandler BoundValueChanged;

        /// <summary>
        /// Gets or sets the Bound Value of this control.
        /// </summary>
        public string BoundValue
        {
            get
            {
                return this.CurrentControl.Text;
            }
            set
            {
                if (UsingMemoEdit)
                {
                    // Routes the assigned value through the filter in memoEdit1_EditValueChanging,
                    // as if it had been pasted.
                    this._isPasting = true;
                }

                if (ValidationSettings != null)
                {
                    ValidationSettings.ValidateAndFix(ref value);
                }

                this.CurrentControl.EditValue = value;
                this.CurrentControl.IsModified = true;
            }
        }
        #endregion

        #region IDataEntryListControl Members

        void IDataEntryListControl.SetItems(IEnumerable<DataEntryListItem> items)
        {
            // We can only use this for auto-complete items.
            if (this.AutoCompleteSource == AutoCompleteSource.CustomSource)
            {
                AutoCompleteStringCollection source = new AutoCompleteStringCollection();
                foreach (DataEntryListItem item in items)
                {
                    // This control uses the display text to display in the auto complete box.
                    // The members of the list are considered the value of the DisplayValue.
                    source.Add(item.DisplayText);
                }

                this.AutoCompleteCustomSource = source;
            }
        }

        #endregion

        #region IFocusControl Members

        public Boolean ChangeFocusByArrowKeys { get; set; }

        public Boolean ChangeFocusAtMaxLength { get; set; }

        /// <summary>
        /// Gets or sets whether the control should change focus after a barcode is sent to the application by 
        /// a barcode scanner.
        /// </summary>
        public Boolean ChangeFocusAfterScan { get; set; }

        /// <summary>
        /// Returns the focus controller for this control.
        /// </summary>
        public FocusController FocusController { get; set; }

        public void AttachFocusController()
        {
            // The controller is bound to the editor that is current at call time. Call this after
            // Multiline is final, since UpdateSize can change Multiline.
            this.FocusController = new FocusController(this, this.CurrentControl);

            // The maskbox inside the textbox can capture the up and down arrow keys,
            // so we force focus to change
            if (!this.Multiline)
            {
                this.FocusController.OverrideVerticalArrows = true;
            }
        }

        #endregion

        #region IAutoSizableDataEntryControl Members

        public void UpdateSize()
        {
            Font font = this.memoEdit1.Font;
            int fontHeight = font.Height + 1;
            // Height kept below the text lines: the font's descent in pixels, rounded up, plus 2.
            // Example: size 9 with descent 434 of em height 2048 gives ceil(1.91) + 2 = 4.
            int fixedHeight = (int)Math.Ceiling(font.Size * font.FontFamily.GetCellDescent(font.Style) / font.FontFamily.GetEmHeight(font.Style)) + 2;

            if (this.NumberOfLines == 0)
            {
                int height = this.Height;
                // The line count is derived from the current height only when none is set, and it
                // is kept for later calls. Example: height 55, fontHeight 14 and fixedHeight 4
                // give (55 - 4) / 14 = 3 lines. A result of 0 is raised to 1.
                this.NumberOfLines = (height - fixedHeight) / fontHeight;
                if (this.NumberOfLines == 0)
                {
                    this.NumberOfLines = 1;
                }
            }

            if (this.NumberOfLines == 1)
            {
                this.Multiline = false;
            }
            else
            {
                this.Multiline = true;

                // Example: 3 lines with fontHeight 14 and fixedHeight 4 give 46 pixels.
                int height = fontHeight * this.NumberOfLines + fixedHeight;

                if (!this.WordWrap)
                {
                    if (this.ScrollBars == ScrollBars.Horizontal || this.ScrollBars == ScrollBars.Both)
                    {
                        // Without word wrap, room for a horizontal scroll bar is added whenever
                        // one may be shown.
                        height += SystemInformation.HorizontalScrollBarHeight;
                    }
                }

                this.memoEdit1.Height = height;
            }

            // In single line mode the control takes the text editor's own height.
            this.Height = this.CurrentControl.Height;

            int minimumWidth = DataEntryControlUtility.GetInputControlMinimumWidth(this, false);
            if (this.Width < minimumWidth)
            {
                this.Width = minimumWidth;
            }
        }

        #endregion

        private bool IsValidText(String text)
        {
            if (this._maskType == MaskType.None)
            {
                return true;
            }

            // Simple masks are enforced by the single line editor itself, so they pass here.
            if (this._maskType == MaskType.Simple)
            {
                return true;
            }

            // Uses _editMask without the trailing "*" that StringMask adds.
            Regex regex = new Regex(_editMask);
            return regex.IsMatch(text);
        }


        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Both editors are kept at the control's size, so the hidden one fits when Multiline
            // switches.
            this.memoEdit1.Size = this.Size;
            this.textEdit1.Size = this.Size;
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);

            this.memoEdit1.BackColor = this.BackColor;
            this.textEdit1.BackColor = this.BackColor;
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);

            this.memoEdit1.ForeColor = this.ForeColor;
            this.textEdit1.ForeColor = this.ForeColor;
        }

        private void memoEdit1_EditValueChanging(object sender, ChangingEventArgs e)
        {
            if (this._maskType == MaskType.None)
            {
                return;
            }

            string text = e.NewValue as string;
            // Empty or null new values pass through unchanged, so clearing the editor is never
            // blocked by the filter. The paste flag stays set in this case.
            if (String.IsNullOrEmpty(text))
            {
                return;
            }

            string outputText = text;
            // Only pasted or assigned text is filtered here. For typed text, outputText equals
            // text and the value is left as it is.
            if (this._isPasting)
            {
                Regex regex = new Regex(this.StringMask);
                StringBuilder sb = new StringBuilder();
                // Keeps only the parts of the text that the filter matches, in their original
                // order. With StringMask "[0-9]*", pasting "a1b22" gives "122".
                foreach (Match match in regex.Matches(outputText))
                {
                    sb.Append(match.Value);
                }

                if (sb.Length > 0)
                {
                    outputText = sb.ToString();
                }
                else
                {
                    // When nothing matches, the previous value is kept instead of the pasted one.
                    outputText = (e.OldValue as string) ?? string.Empty;
                }

                if (ValidationSettings != null)
                {
                    if (ValidationSettings.ConvertToLowerCase)
                    {
                        outputText = outputText.ToLower();
                    }
                    else if (ValidationSettings.ConvertToUpperCase)
                    {
                        outputText = outputText.ToUpper();
                    }
                }

                this._isPasting = false;
            }

            if (text != outputText)
            {
                if (String.IsNullOrEmpty(outputText))
                {
                    e.NewValue = string.Empty;
                    return;
                }

                int currentPosition = this.memoEdit1.SelectionStart;
                e.NewValue = outputText;
                int amountLengthChange = text.Length - outputText.Length;
                // The caret moves back by the number of characters dropped. Example: caret at 5
                // with 2 characters removed gives 3. It is applied in memoEdit1_EditValueChanged,
                // once the new text is in the editor.
                this._newPosition = currentPosition - amountLengthChange;

            }
        }

        private void memoEdit1_EditValueChanged(object sender, EventArgs e)
        {
            // We are moving the cursor back to where it was before the automatic removal of
            // invalid characters.
            if (this._newPosition >= 0)
            {
                this.memoEdit1.SelectionStart = this._newPosition;
                this._newPosition = -1;
            }
        }


        private void memoEdit1_KeyDown(object sender, KeyEventArgs e)
        {
            // Key commands that could be pasting from the clipboard
            this._isPasting = e.Control && e.KeyCode == Keys.V;
        }

        private void memoEdit1_Leave(object sender, EventArgs e)
        {
            if (ValidationSettings != null)
            {
                string text = memoEdit1.EditValue as string;
                // The value is written back only when ValidateAndFix returns true.
                if (ValidationSettings.ValidateAndFix(ref text))
                {
                    memoEdit1.EditValue = text;
                }
            }
        }

        private void TreatEnterKeyAsTab_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (this.OnPreviewKeyDown != null)
            {
                // The sender is the inner editor, not this control.
                this.OnPreviewKeyDown(sender, e);
            }
        }

        private void TreatEnterKeyAsTab_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.OnKeyDown != null)
            {
                this.OnKeyDown(sender, e);
            }
        }

        private void memoEdit1_TextChanged(object sender, EventArgs e)
        {
            if (this.BoundValueChanged != null)
            {
                // The sender is the inner editor, not this control.
                this.BoundValueChanged(sender, e);
            }
        }

        private void textEdit1_TextChanged(object sender, EventArgs e)
        {
            if (this.BoundValueChanged != null)
            {
                this.BoundValueChanged(sender, e);
            }
        }

        private void textEdit1_Leave(object sender, EventArgs e)
        {
            if (ValidationSettings != null)
            {
                string text = textEdit1.EditValue as string;
                if (ValidationSettings.ValidateAndFix(ref text))
                {
                    textEdit1.EditValue = text;
                }
            }
        }

        private void textEdit1_Validating(object sender, CancelEventArgs e)
        {
            // Both editors are wired to Validating; only the visible one reports errors.
            if (!this.textEdit1.Visible)
            {
                return;
            }

            // A cancel set before this handler runs is shown as a format error.
            if (e.Cancel)
            {
                this.CurrentControl.ErrorText = Properties.Resources.IncorrectFormat;
                return;
            }

            if (ValidationSettings != null)
            {
                // ValidateAndReportError returns true on failure. Cancelling then keeps focus in
                // the editor.
                if (ValidationSettings.ValidateAndReportError(Convert.ToString(this.textEdit1.EditValue)))
                {
                    this.CurrentControl.ErrorText = ValidationSettings.ErrorMessage;
                    e.Cancel = true;
                }
            }
        }

        private void memoEdit1_Validating(object sender, CancelEventArgs e)
        {
            if (!this.memoEdit1.Visible)
            {
                return;
            }

            string maskedText = Convert.ToString(this.memoEdit1.EditValue);
            // The multi line editor has no DevExpress mask, so the filter pattern is checked here.
            if (e.Cancel || !IsValidText(maskedText))
            {
                this.CurrentControl.ErrorText = Properties.Resources.IncorrectFormat;
                e.Cancel = true;
                return;
            }
            else if (ValidationSettings != null)
            {
                if (ValidationSettings.ValidateAndReportError(maskedText))
                {
                    this.CurrentControl.ErrorText = ValidationSettings.ErrorMessage;
                    e.Cancel = true;
                    return;
                }
            }

            e.Cancel = false;
        }

    }
}
