/*
 * Wraps two interchangeable combo editors in one user control and shows only one at a time: a
 * WinForms ComboBox for list-only selection and a DevExpress ComboBoxEdit for typed entry. The
 * DropDownStyle setter picks the active child through _activeControl. Masks, BoundValue, SetItems
 * and AttachFocusController all check IsComboBoxEdit, so the style must be chosen before
 * validation settings, items or the focus controller are applied, because those calls act only on
 * the child active at that moment. Font, colours, direction, tab and Enter settings are copied to
 * both children. BoundValue and BoundValueChanged expose the selection as a string; in edit mode,
 * display text and value are translated through the stored item list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

using Seagull.Data.Formatting;
using Seagull.Forms.Controls.Properties;

namespace Seagull.Forms.Controls
{
    public class DataEntryComboBox : UserControl, IDataEntrySingleBinding, IDataEntryListControl, IFocusControl, IAutoSizableDataEntryControl
    {
        public DataEntryComboBox()
        {
            InitializeComponent();

            // The WinForms combo is active until DropDownStyle is set to DropDown, and every
            // member that branches on IsComboBoxEdit depends on this starting value.
            _activeControl = comboBox;

            // Items are bound by these member names, so list entries must expose DisplayText and
            // Value properties, and BoundValue reads the Value member back through SelectedValue.
            comboBox.DisplayMember = "DisplayText";
            comboBox.ValueMember = "Value";

            // Alignment is read from the DevExpress editor's appearance, so at this point it
            // reflects that editor's default. Owner drawing is needed only for a non-Auto
            // alignment.
            comboBox.DrawMode = Alignment == DataEntryControlAlignment.Auto ? DrawMode.Normal : DrawMode.OwnerDrawFixed;
            // WinForms raises DrawItem only in an owner-draw mode, so this handler stays idle
            // while DrawMode is Normal.
            comboBox.DrawItem += ComboBox_DrawItem;

            // Hidden at first so only the WinForms combo shows; DropDownStyle later swaps which
            // child is visible.
            comboBoxEdit.Visible = false;
            comboBoxEdit.ErrorIconAlignment = ErrorIconAlignment.MiddleRight;
        }

        /// <summary>
        /// Both children get the full control size whether visible or not, so switching style needs
        /// no resize.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            comboBox.Size = Size;
            comboBoxEdit.Size = Size;
        }

        #region Validation Support

        private ValidationSettings _validationSettings;

        /// <summary>
        /// Sets validation settings that limit text being entered in the control based upon
        /// the mask type and some other validation settings.
        /// </summary>
        public ValidationSettings ValidationSettings
        {
            get { return _validationSettings; }
            set
            {
                _validationSettings = value;
                if (_validationSettings != null)
                {
                    // Max length reaches both children, but the mask calls below return early
                    // unless the DevExpress editor is active, so DropDownStyle should be set
                    // before these settings.
                    comboBox.MaxLength = _validationSettings.MaxLength;
                    comboBoxEdit.Properties.MaxLength = _validationSettings.MaxLength;

                    string type = _validationSettings.CharacterFilterMaskType;
                    if (!string.IsNullOrEmpty(type))
                    {
                        switch (type)
                        {
                            // Custom builds a regex character class from the listed characters,
                            // InputMask uses a positional mask, and any other non-empty name is
                            // handled by SetSimpleMaskType.
                            case "Custom":
                                SetCustomMaskType(_validationSettings.CharacterFilterCustomCharacters);
                                break;

                            case "InputMask":
                                string mask = _validationSettings.CharacterFilterInputMask;
                                // Only the first character of the placeholder setting is used.
                                char placeHolder = _validationSettings.CharacterFilterPlaceHolder[0];
                                bool rightToLeft = _validationSettings.CharacterFilterRightToLeft;
                                bool removeLiterals = _validationSettings.CharacterFilterRemoveLiteral;
                                SetInputMaskType(mask, placeHolder, rightToLeft, removeLiterals);
                                break;

                            default:
                                SetSimpleMaskType(type);
                                break;
                        }
                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value specifying the style of the combo box.
        /// </summary>
        public ComboBoxStyle DropDownStyle
        {
            get
            {
                // While the DevExpress editor is active, the style is reported as DropDown
                // whatever the hidden WinForms combo's own style is.
                if (_activeControl is ComboBox)
                {
                    return (_activeControl as ComboBox).DropDownStyle;
                }

                return ComboBoxStyle.DropDown;
            }
            set
            {
                // DropDown means free typing, which this control serves with the DevExpress
                // editor; Simple and DropDownList stay on the WinForms combo with that style.
                if (value == ComboBoxStyle.DropDown)
                {
                    _activeControl = comboBoxEdit;
                    comboBox.Visible = false;
                    comboBoxEdit.Visible = true;
                }
                else
                {
                    comboBox.DropDownStyle = value;
                    _activeControl = comboBox;
                    comboBox.Visible = true;
                    comboBoxEdit.Visible = false;
                }

                // The control shrinks to the active child's height, replacing the designer height
                // that holds both rows.
                tableLayoutPanel1.Height = _activeControl.Height;
                Height = _activeControl.Height;
            }
        }

        public DataEntryControlAlignment Alignment
        {
            get
            {
                // There is no backing field; the value is converted back from the DevExpress
                // editor's horizontal text alignment, taking RightToLeft into account.
                return DataEntryControlUtility.AlignmentFromDX(comboBoxEdit.Properties.Appearance.TextOptions.HAlignment, RightToLeft);
            }
            set
            { 
                comboBoxEdit.Properties.Appearance.TextOptions.HAlignment = DataEntryControlUtility.AlignmentToDX(value, RightToLeft);
                HorzAlignment dropDownHorzAlignment = HorzAlignment.Default;
                switch (value)
                {
                    // Auto follows reading direction: right-to-left gives Far, otherwise Near. A
                    // value not listed leaves Default.
                    case DataEntryControlAlignment.Auto:
                        dropDownHorzAlignment = RightToLeft == RightToLeft.Yes ? HorzAlignment.Far : HorzAlignment.Near;
                        break;
                    case DataEntryControlAlignment.Left:
                        dropDownHorzAlignment = HorzAlignment.Near;
                        break;
                    case DataEntryControlAlignment.Right:
                        dropDownHorzAlignment = HorzAlignment.Far;
                        break;
                    case DataEntryControlAlignment.Center:
                        dropDownHorzAlignment = HorzAlignment.Center;
                        break;
                }
                comboBoxEdit.Properties.AppearanceDropDown.TextOptions.HAlignment = dropDownHorzAlignment;
                // The WinForms combo draws its own items only when a fixed alignment is needed;
                // Auto uses standard drawing.
                comboBox.DrawMode = value == DataEntryControlAlignment.Auto ? DrawMode.Normal : DrawMode.OwnerDrawFixed;
            }
        }

        public new RightToLeft RightToLeft
        {
            get
            {
                // Read from the active child; the setter keeps both children equal.
                return _activeControl.RightToLeft;
            }
            set
            {
                comboBox.RightToLeft = value;
                comboBoxEdit.RightToLeft = value;

                // Button 0 is the combo button added in InitializeComponent, and it moves to the
                // left edge in right-to-left mode. Any exception here is swallowed, so the
                // direction already set on both children still applies.
                try
                {
                    comboBoxEdit.Properties.Buttons[0].IsLeft = value == RightToLeft.Yes;
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Hides the base property so the setting also reaches both inner controls.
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
                comboBox.TabStop = value;
                comboBoxEdit.TabStop = value;
            }
        }

        /// <summary>
        /// The true default is only stored here; the children receive a value only when the setter
        /// runs.
        /// </summary>
        private bool _enterMoveNextControl = true;
        public bool EnterMoveNextControl
        {
            get { return _enterMoveNextControl; }
            set
            {
                _enterMoveNextControl = value;
                // The WinForms combo gets Enter-as-Tab through FocusController, and the DevExpress
                // editor gets it through its own property.
                Seagull.Forms.Controls.FocusController.EnableTreatEnterKeyAsTab(comboBox, value);
                comboBoxEdit.EnterMoveNextControl = value;
            }
        }

        #endregion

        #region Setup

        /// <summary>
        /// Sets the drop-down row count on both children so the setting holds whichever child is
        /// active.
        /// </summary>
        public void SetNumberOfVisibleLines(int numberOfLines)
        {
            comboBox.IntegralHeight = false;
            comboBox.MaxDropDownItems = numberOfLines;
            comboBoxEdit.Properties.DropDownRows = numberOfLines;
        }

        /// <summary>
        /// The WinForms combo needs the shared controller while the DevExpress editor holds its tip
        /// itself, so controller must not be null.
        /// </summary>
        public void SetToolTip(string toolTip, DataEntryToolTipController controller)
        {
            controller.SetToolTip(comboBox, toolTip);
            comboBoxEdit.ToolTip = toolTip;
        }

        /// <summary>
        /// Maps a named character filter to a one-character regex class. StringMask then appends
        /// '*', so NumericOnly, for example, becomes '[0-9]*', meaning any run of digits including
        /// none. Does nothing unless the DevExpress editor is active.
        /// </summary>
        public void SetSimpleMaskType(string maskType)
        {
            if (!IsComboBoxEdit) return;

            comboBoxEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            bool isValid = true;

            _maskType = MaskType.RegEx;

            switch (maskType)
            {
                case "NumericOnly":
                    _editMask = "[0-9]";
                    break;

                case "CurrencyOnly":
                    _editMask = @"[$0-9,\.¢]";
                    break;

                case "AlphaOnly":
                    _editMask = "[a-zA-Z]";
                    break;

                case "AlphanumericOnly":
                    _editMask = "[0-9a-zA-Z]";
                    break;

                case "HexadecimalOnly":
                    _editMask = "[0-9a-fA-F]";
                    break;

                case "ISO646Invariant":
                    _editMask = "[%&'()*+,\\-./0-9:;<=>?!\"A-Z_a-z]";
                    break;

                // An unknown name clears masking: the type becomes None, the mask is empty, and
                // the mask is not used as display format.
                default:
                    _maskType = MaskType.None;
                    _editMask = string.Empty;
                    isValid = false;
                    break;
            }

            comboBoxEdit.Properties.Mask.MaskType = _maskType;
            comboBoxEdit.Properties.Mask.EditMask = StringMask;
            comboBoxEdit.Properties.Mask.UseMaskAsDisplayFormat = isValid;
        }

        /// <summary>
        /// Escapes square brackets so they stay literal inside the class. For example, 'A]B'
        /// becomes '[A\]B]', and then '[A\]B]*' through StringMask. Null or empty input gives '.',
        /// so the editor receives '.*', which accepts any characters.
        /// </summary>
        public void SetCustomMaskType(string customCharacters)
        {
            if (!IsComboBoxEdit) return;

            _maskType = MaskType.RegEx;
            string groupCharacters = customCharacters ?? string.Empty;
            groupCharacters = groupCharacters.Replace("[", @"\[");
            groupCharacters = groupCharacters.Replace("]", @"\]");
            if (!String.IsNullOrEmpty(groupCharacters))
            {
                _editMask = "[" + groupCharacters + "]";
            }
            else
            {
                _editMask = ".";
            }

            comboBoxEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            comboBoxEdit.Properties.Mask.MaskType = _maskType;
            comboBoxEdit.Properties.Mask.EditMask = StringMask;
        }

        /// <summary>
        /// Applies a positional Simple mask, which StringMask would leave without a '*' suffix;
        /// here _editMask is assigned directly. The editor saves literal characters into the value
        /// only when right-to-left is off.
        /// </summary>
        public void SetInputMaskType(string mask, char placeHolder, bool rightToLeft, bool removeLiterals)
        {
            if (!IsComboBoxEdit) return;

            _maskType = MaskType.Simple;
            _placeHolder = placeHolder;
            _rightToLeft = rightToLeft;

            string convertedMask = mask;

            // Conversion runs before literal removal, so RemoveLiteralCharacters works on
            // DevExpress mask syntax.
            convertedMask = MaskHelper.ConvertToDevExpressMask(convertedMask);
            if (removeLiterals)
            {
                convertedMask = MaskHelper.RemoveLiteralCharacters(convertedMask);
            }

            _editMask = convertedMask;

            comboBoxEdit.Properties.Mask.SaveLiteral = !_rightToLeft;
            comboBoxEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            comboBoxEdit.Properties.Mask.MaskType = _maskType;
            comboBoxEdit.Properties.Mask.EditMask = _editMask;
            comboBoxEdit.Properties.Mask.PlaceHolder = _placeHolder;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised with the inner control as sender when either child's selected value changes.
        /// </summary>
        public event EventHandler BoundValueChanged;

        private void comboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            if (BoundValueChanged != null)
            {
                BoundValueChanged(sender, e);
            }
        }

        private void comboBoxEdit_SelectedValueChanged(object sender, EventArgs e)
        {
            if (BoundValueChanged != null)
            {
                BoundValueChanged(sender, e);
            }
        }
        /// <summary>
        /// Owner-draws the WinForms combo's items so they follow Alignment; it runs only while
        /// Alignment is not Auto.
        /// </summary>
        private void ComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();

            // A negative index means there is no item to draw, so only the background and focus
            // rectangle are painted.
            if (e.Index >= 0)
            {
                StringFormat textOptions = new StringFormat();
                textOptions.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;

                // With DirectionRightToLeft set, Near is the right edge and Far the left. So Left
                // maps to Far and Right maps to Near; for example, Right in a right-to-left
                // control draws at Near, which is the right edge.
                if (RightToLeft == RightToLeft.Yes)
                {
                    switch (Alignment)
                    {
                        case DataEntryControlAlignment.Auto:
                            textOptions.Alignment = StringAlignment.Near;
                            break;

                        case DataEntryControlAlignment.Left:
                            textOptions.Alignment = StringAlignment.Far;
                            break;

                        case DataEntryControlAlignment.Center:
                            textOptions.Alignment = StringAlignment.Center;
                            break;

                        case DataEntryControlAlignment.Right:
                            textOptions.Alignment = StringAlignment.Near;
                            break;
                    }

                    textOptions.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                }
                else
                {
                    switch (Alignment)
                    {
                        case DataEntryControlAlignment.Auto:
                        case DataEntryControlAlignment.Left:
                            textOptions.Alignment = StringAlignment.Near;
                            break;

                        case DataEntryControlAlignment.Center:
                            textOptions.Alignment = StringAlignment.Center;
                            break;

                        case DataEntryControlAlignment.Right:
                            textOptions.Alignment = StringAlignment.Far;
                            break;
                    }
                }

                // The text comes from the item's ToString and is drawn in this control's font, not
                // through DisplayMember.
                string displayText = comboBox.Items[e.Index].ToString();
                e.Graphics.DrawString(displayText, this.Font, new SolidBrush(e.ForeColor), e.Bounds, textOptions);
            }

            e.DrawFocusRectangle();
        }

        #endregion

        #region Chaining Focus Events

        /// <summary>
        /// On leaving the editor, ValidateAndFix may rewrite the text, and the result is written
        /// back only when it returns true. A non-string EditValue is passed in as null.
        /// </summary>
        private void comboBoxEdit_Leave(object sender, EventArgs e)
        {
            if (ValidationSettings != null)
            {
                string editVal = comboBoxEdit.EditValue as string;
                if (ValidationSettings.ValidateAndFix(ref editVal))
                {
                    comboBoxEdit.EditValue = editVal;
                }
            }
        }

        private void comboBoxEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Skipped while the WinForms combo is active, since only the DevExpress editor carries
            // masks and error text.
            if (!comboBoxEdit.Visible)
            {
                return;
            }

            // check for regular expression validation failure
            if (e.Cancel)
            {
                // indicate the error
                comboBoxEdit.ErrorText = Resources.IncorrectFormat;
                return;
            }

            // check for validation settings failure
            if (ValidationSettings != null && ValidationSettings.ValidateAndReportError(Convert.ToString(comboBoxEdit.EditValue)))
            {
                // indicate the error
                comboBoxEdit.ErrorText = ValidationSettings.ErrorMessage;
                // Cancelling Validating keeps focus in the editor until the value passes.
                e.Cancel = true;
            }
        }

        #endregion

        #region Inherited

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            comboBox.Font = this.Font;
            // Item height follows font height so owner-drawn fixed rows fit the text.
            comboBox.ItemHeight = this.Font.Height;
            comboBoxEdit.Font = this.Font;
            comboBoxEdit.Properties.AppearanceDropDown.Font = this.Font;
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            comboBox.ForeColor = this.ForeColor;
            comboBoxEdit.ForeColor = this.ForeColor;
            comboBoxEdit.Properties.AppearanceDropDown.ForeColor = this.ForeColor;
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // A Transparent setting is not passed on; the children and the drop-down get white
            // instead.
            if (BackColor != Color.Transparent)
            {
                comboBox.BackColor = this.BackColor;
                comboBoxEdit.BackColor = this.BackColor;
                comboBoxEdit.Properties.AppearanceDropDown.BackColor = this.BackColor;
            }
            else
            {
                comboBox.BackColor = System.Drawing.Color.White;
                comboBoxEdit.BackColor = System.Drawing.Color.White;
                comboBoxEdit.Properties.AppearanceDropDown.BackColor = System.Drawing.Color.White;
            }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// The child that is shown and holds the value. It is set only by the constructor and
        /// DropDownStyle.
        /// </summary>
        private Control _activeControl;
        /// <summary>
        /// Mask state shared by the Set*MaskType methods and read back through StringMask.
        /// </summary>
        private MaskType _maskType;
        private string _editMask = string.Empty;
        /// <summary>
        /// Stored by SetInputMaskType and used only there to choose SaveLiteral.
        /// </summary>
        private bool _rightToLeft;
        private char _placeHolder = '_';
        private DataEntryToolTipController _toolTipController = new DataEntryToolTipController();
        /// <summary>
        /// Regex masks get '*' appended so the one-character class may repeat; Simple masks are
        /// positional and are returned unchanged.
        /// </summary>
        private string StringMask
        {
            get
            {
                if (_maskType == MaskType.Simple)
                {
                    return _editMask;
                }
                return _editMask + "*";
            }
        }

        private bool IsComboBoxEdit
        {
            get
            {
                return _activeControl == comboBoxEdit;
            }
        }

        #endregion

        #region IDataEntrySingleBinding Implementation

        /// <summary>
        /// In edit mode, typed text that matches an item's display text yields that item's value;
        /// otherwise the raw text is returned. In list mode the selected value is returned, or an
        /// empty string when nothing is selected.
        /// </summary>
        public string BoundValue
        {
            get
            {
                if (IsComboBoxEdit)
                {
                    string boundText = comboBoxEdit.Text;
                    if (_items != null)
                    {
                        DataEntryListItem item = _items.FindDisplayText(boundText);
                        if (item != null)
                        {
                            return item.Value;
                        }
                    }
                    return boundText;
                }

                if (comboBox.SelectedValue != null)
                {
                    // SelectedValue is the bound item's Value member, and the cast expects it to
                    // be a string.
                    return (string)comboBox.SelectedValue;
                }

                return string.Empty;
            }
            set
            {
                if (IsComboBoxEdit)
                {
                    // The value becomes the matching item's display text when one exists, and
                    // ValidateAndFix may then adjust it. Its result is ignored because the text is
                    // assigned either way.
                    string boundText = value;
                    if (_items != null)
                    {
                        DataEntryListItem item = _items.FindValue(value);
                        if (item != null)
                        {
                            boundText = item.DisplayText;
                        }
                    }
                    if (ValidationSettings != null)
                    {
                        ValidationSettings.ValidateAndFix(ref boundText);
                    }
                    comboBoxEdit.Text = boundText;
                }
                else
                {
                    // Selection is by the Value member configured in the constructor.
                    comboBox.SelectedValue = value;
                }
            }
        }

        #endregion

        #region IDataEntryListControl Implementation

        /// <summary>
        /// Kept for value and display-text lookups in BoundValue, even when the editor's list was
        /// not filled.
        /// </summary>
        IEnumerable<DataEntryListItem> _items;
        /// <summary>
        /// In edit mode the items are appended to the DevExpress list only if the sequence is an
        /// ICollection; in list mode the sequence becomes the DataSource. Both paths set the index
        /// to -1 so nothing starts selected.
        /// </summary>
        void IDataEntryListControl.SetItems(IEnumerable<DataEntryListItem> items)
        {
            if (IsComboBoxEdit)
            {
                if (items is ICollection)
                {
                    comboBoxEdit.Properties.Items.AddRange(items as ICollection);
                    comboBoxEdit.SelectedIndex = -1;
                }
            }
            else
            {
                comboBox.DataSource = items;
                comboBox.SelectedIndex = -1;
            }
            _items = items;
        }


        #endregion

        #region IFocusControl Implementation

        /// <summary>
        /// Gets or sets a flag that determines whether arrow keys change focus between fields.
        /// If set, it pressing left on the first character will move focus to the prior field and visa versa.
        /// </summary>
        public bool ChangeFocusByArrowKeys { get; set; }

        /// <summary>
        /// Gets or sets a flag that determines if focus should change to the next control
        /// when the maximum length is reached.
        /// </summary>
        public bool ChangeFocusAtMaxLength { get; set; }

        /// <summary>
        /// Gets or sets a flag indiciating if focus should be changed after a
        /// value is scanned.
        /// </summary>
        public bool ChangeFocusAfterScan { get; set; }

        /// <summary>
        /// Gets or sets a class that implements behavior related to changing focus.
        /// </summary>
        public FocusController FocusController { get; set; }

        /// <summary>
        /// Attaches a FocusController to handle focus related behavior.
        /// </summary>
        public void AttachFocusController()
        {
            // Only the DevExpress editor gets a focus controller; in list mode this call leaves
            // FocusController unchanged.
            if (IsComboBoxEdit)
            {
                this.FocusController = new FocusController(this, comboBoxEdit);

                // Don't allow vertical arrows change control focus, as this conflicts with dropdown behavior.
                this.FocusController.AllowVerticalArrows = false;
            }
        }

        #endregion

        #region IAutoSizableDataEntryControl Implementation

        /// <summary>
        /// Matches height to the active child, then widens to the utility's minimum width. For
        /// example, a width of 60 with a minimum of 80 becomes 80; wider controls are left alone.
        /// </summary>
        public void UpdateSize()
        {
            this.Height = _activeControl.Height;
            int minWidth = DataEntryControlUtility.GetInputControlMinimumWidth(this, true);
            if (this.Width < minWidth)
            {
                this.Width = minWidth;
            }
        }

        #endregion

        #region Component Designer generated code

        private IContainer components;
        private ComboBox comboBox;
        private ComboBoxEdit comboBoxEdit;
        private TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Disposes the designer container when one exists, then lets the base control dispose
        /// itself and its children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Puts the WinForms combo in row 0 and the DevExpress editor in row 1 of a single-column
        /// table that fills the control. The 105 by 43 size fits both rows until DropDownStyle or
        /// UpdateSize reduces the height to one child.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.comboBox = new ComboBox();
            this.comboBoxEdit = new ComboBoxEdit();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(this.comboBoxEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.comboBox, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxEdit, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(105, 43);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // comboBox
            // 
            this.comboBox.Dock = DockStyle.Fill;
            this.comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox.FormattingEnabled = true;
            this.comboBox.Location = new Point(0, 0);
            this.comboBox.Margin = new Padding(0);
            this.comboBox.Name = "comboBox";
            this.comboBox.Size = new Size(105, 21);
            this.comboBox.TabIndex = 0;
            this.comboBox.SelectedValueChanged += new EventHandler(this.comboBox_SelectedValueChanged);
            // 
            // comboBoxEdit
            // 
            this.comboBoxEdit.Dock = DockStyle.Fill;
            this.comboBoxEdit.Location = new Point(0, 21);
            this.comboBoxEdit.Margin = new Padding(0);
            this.comboBoxEdit.Name = "comboBoxEdit";
            this.comboBoxEdit.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this.comboBoxEdit.Size = new Size(105, 20);
            this.comboBoxEdit.TabIndex = 1;
            this.comboBoxEdit.SelectedValueChanged += new EventHandler(this.comboBoxEdit_SelectedValueChanged);
            this.comboBoxEdit.Leave += new EventHandler(this.comboBoxEdit_Leave);
            this.comboBoxEdit.Validating += new CancelEventHandler(this.comboBoxEdit_Validating);
            // 
            // DataEntryComboBox
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "DataEntryComboBox";
            this.Size = new Size(105, 43);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)(this.comboBoxEdit.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
