// Stand-in for DevExpress WinForms: repository items, the settings and events an editor shares with
// the grid cells and bar items it is used in.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Registrator;

namespace DevExpress.XtraEditors.Mask
{
	public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom }

	/// <summary>The input mask of a text editor. An invalid mask throws when it is assigned.</summary>
	public class MaskProperties
	{
		private MaskType _type;
		private string _editMask = string.Empty;
		private char _placeHolder = '_';
		private CultureInfo _culture;
		internal event EventHandler Changed;

		public MaskType MaskType { get { return _type; } set { _type = value; OnChanged(); } }

		public string EditMask
		{
			get { return _editMask; }
			set
			{
				string mask = value ?? string.Empty;
				if (mask.Length > 0)
				{
					if (_type == MaskType.RegEx || _type == MaskType.Regular) new Regex(mask);
					else if (_type == MaskType.Simple) new MaskedTextProvider(mask);
					else if (_type == MaskType.DateTime || _type == MaskType.DateTimeAdvancingCaret) DateTime.Now.ToString(mask, CultureOrCurrent);
					else if (_type == MaskType.Numeric) FormatNumber(1m, mask, CultureOrCurrent);
				}
				_editMask = mask;
				OnChanged();
			}
		}

		public char PlaceHolder { get { return _placeHolder; } set { _placeHolder = value; OnChanged(); } }
		public bool SaveLiteral { get; set; } = true;
		public bool UseMaskAsDisplayFormat { get; set; }
		public bool IgnoreMaskBlank { get; set; } = true;
		public CultureInfo Culture { get { return _culture; } set { _culture = value; OnChanged(); } }

		internal CultureInfo CultureOrCurrent { get { return _culture ?? CultureInfo.CurrentCulture; } }

		internal bool IsRegEx { get { return (_type == MaskType.RegEx || _type == MaskType.Regular) && _editMask.Length > 0; } }

		/// <summary>The text of a value under a numeric or date mask; "d" (whole number) masks round the value.</summary>
		internal string Format(IFormattable value)
		{
			if (_type == MaskType.Numeric) return FormatNumber(value, _editMask, CultureOrCurrent);
			return value.ToString(_editMask, CultureOrCurrent);
		}

		private static string FormatNumber(IFormattable value, string mask, CultureInfo culture)
		{
			if (mask.Length > 0 && (mask[0] == 'd' || mask[0] == 'D') && (mask.Length == 1 || char.IsDigit(mask[1])) && !(value is long || value is int || value is short || value is byte))
				return Convert.ToInt64(Math.Round(Convert.ToDecimal(value, culture))).ToString(mask, culture);
			return value.ToString(mask, culture);
		}

		private void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
	}
}

namespace DevExpress.XtraEditors.Repository
{
	/// <summary>Settings and events of an editor, shared by every editor made from it.</summary>
	public class RepositoryItem : Component, ISupportInitialize
	{
		private bool _readOnly;
		private DefaultBoolean _allowNullInput = DefaultBoolean.Default;

		public RepositoryItem()
		{
			Appearance = NewAppearance();
			AppearanceDisabled = NewAppearance();
			AppearanceFocused = NewAppearance();
			AppearanceReadOnly = NewAppearance();
			LookAndFeel = new UserLookAndFeel();
			DisplayFormat = new FormatInfo();
			EditFormat = new FormatInfo();
			AllowFocused = true;
			NullText = string.Empty;
		}

		/// <summary>Raised when a setting that changes how editors look or behave is changed.</summary>
		internal event EventHandler PropertiesChanged;

		public virtual string EditorTypeName { get { return "BaseEdit"; } }
		public string Name { get; set; }
		public bool ReadOnly { get { return _readOnly; } set { _readOnly = value; OnPropertiesChanged(); } }
		public bool AllowFocused { get; set; }
		public bool AutoHeight { get; set; } = true;
		public AppearanceObject Appearance { get; private set; }
		public AppearanceObject AppearanceDisabled { get; private set; }
		public AppearanceObject AppearanceFocused { get; private set; }
		public AppearanceObject AppearanceReadOnly { get; private set; }
		public UserLookAndFeel LookAndFeel { get; private set; }
		public DefaultBoolean AllowNullInput { get { return _allowNullInput; } set { _allowNullInput = value; OnPropertiesChanged(); } }
		public FormatInfo DisplayFormat { get; private set; }
		public FormatInfo EditFormat { get; private set; }
		/// <summary>
		/// NullText, BorderStyle and EditValueChangedFiringMode raise no PropertiesChanged in this
		/// stub, unlike ReadOnly above, so editors made earlier are not told of a change;
		/// DevExpress refreshes its editors when such settings change.
		/// </summary>
		public string NullText { get; set; }
		public BorderStyles BorderStyle { get; set; }
		public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }

		/// <summary>The editor that owns these settings, if any.</summary>
		internal BaseEdit OwnerEdit { get; set; }

		public event EventHandler EditValueChanged;
		public event ChangingEventHandler EditValueChanging;
		public event KeyPressEventHandler KeyPress;
		public event KeyEventHandler KeyDown;

		public virtual void BeginInit() { }
		public virtual void EndInit() { OnPropertiesChanged(); }

		/// <summary>Creates an editor of the registered kind that uses these settings, or null when none is registered.</summary>
		public virtual BaseEdit CreateEditor()
		{
			EditorClassInfo info = EditorRegistrationInfo.Default.Editors[EditorTypeName];
			if (info == null) return null;
			BaseEdit edit = (BaseEdit)Activator.CreateInstance(info.EditorType);
			edit.LinkProperties(this);
			return edit;
		}

		/// <summary>The text shown for a value when the editor is not being edited.</summary>
		public virtual string GetDisplayText(object editValue)
		{
			if (editValue == null || editValue is DBNull) return NullText ?? string.Empty;
			return DisplayFormat.GetDisplayText(editValue);
		}

		protected internal void OnPropertiesChanged() { PropertiesChanged?.Invoke(this, EventArgs.Empty); }

		internal void RaiseEditValueChanged(object sender, EventArgs e) { EditValueChanged?.Invoke(sender, e); }
		internal void RaiseEditValueChanging(object sender, ChangingEventArgs e) { EditValueChanging?.Invoke(sender, e); }
		internal void RaiseKeyPress(object sender, KeyPressEventArgs e) { KeyPress?.Invoke(sender, e); }
		internal void RaiseKeyDown(object sender, KeyEventArgs e) { KeyDown?.Invoke(sender, e); }

		private AppearanceObject NewAppearance()
		{
			var a = new AppearanceObject();
			a.Changed += (s, e) => OnPropertiesChanged();
			return a;
		}
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
		private int _maxLength;
		private CharacterCasing _casing;
		private char _passwordChar;
		private bool _useSystemPasswordChar;

		public RepositoryItemTextEdit()
		{
			Mask = new MaskProperties();
			Mask.Changed += (s, e) => OnPropertiesChanged();
		}

		public override string EditorTypeName { get { return "TextEdit"; } }
		public MaskProperties Mask { get; private set; }
		public int MaxLength { get { return _maxLength; } set { _maxLength = value; OnPropertiesChanged(); } }
		public CharacterCasing CharacterCasing { get { return _casing; } set { _casing = value; OnPropertiesChanged(); } }
		public char PasswordChar { get { return _passwordChar; } set { _passwordChar = value; OnPropertiesChanged(); } }
		public bool UseSystemPasswordChar { get { return _useSystemPasswordChar; } set { _useSystemPasswordChar = value; OnPropertiesChanged(); } }

		/// <summary>The edit mask; the same as Mask.EditMask.</summary>
		public string EditMask { get { return Mask.EditMask; } set { Mask.EditMask = value; } }

		public override string GetDisplayText(object editValue)
		{
			if ((editValue == null || editValue is DBNull)) return NullText ?? string.Empty;
			if (Mask.UseMaskAsDisplayFormat && Mask.EditMask.Length > 0 && editValue is IFormattable f
				&& (Mask.MaskType == MaskType.Numeric || Mask.MaskType == MaskType.DateTime || Mask.MaskType == MaskType.DateTimeAdvancingCaret))
			{
				try { return Mask.Format(f); } catch (FormatException) { } catch (OverflowException) { }
			}
			return base.GetDisplayText(editValue);
		}
	}

	public class RepositoryItemMemoEdit : RepositoryItemTextEdit
	{
		private ScrollBars _scrollBars = ScrollBars.Vertical;
		private bool _wordWrap = true;

		public override string EditorTypeName { get { return "MemoEdit"; } }
		public ScrollBars ScrollBars { get { return _scrollBars; } set { _scrollBars = value; OnPropertiesChanged(); } }
		public bool WordWrap { get { return _wordWrap; } set { _wordWrap = value; OnPropertiesChanged(); } }
		public bool AcceptsReturn { get; set; } = true;
	}

	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		private TextEditStyles _textEditStyle;

		private bool _defaultButtonPending = true;

		public RepositoryItemButtonEdit()
		{
			Buttons = new EditorButtonCollection();
			Buttons.CollectionChanged += (s, e) => { _defaultButtonPending = false; OnPropertiesChanged(); };
		}

		/// <summary>Settings made in code get a default button unless buttons are added; designer
		/// code, which calls BeginInit first, adds its buttons itself.</summary>
		public override void BeginInit() { _defaultButtonPending = false; base.BeginInit(); }

		/// <summary>The kind of the button an editor gets when none is added.</summary>
		protected virtual ButtonPredefines DefaultButtonKind { get { return ButtonPredefines.Ellipsis; } }

		internal void EnsureDefaultButton()
		{
			if (_defaultButtonPending && Buttons.Count == 0) Buttons.Add(new EditorButton(DefaultButtonKind));
			_defaultButtonPending = false;
		}

		public override string EditorTypeName { get { return "ButtonEdit"; } }
		public EditorButtonCollection Buttons { get; private set; }
		public TextEditStyles TextEditStyle { get { return _textEditStyle; } set { _textEditStyle = value; OnPropertiesChanged(); } }

		public event ButtonPressedEventHandler ButtonClick;
		public event ButtonPressedEventHandler ButtonPressed;

		internal void RaiseButtonClick(object sender, ButtonPressedEventArgs e) { ButtonClick?.Invoke(sender, e); }
		internal void RaiseButtonPressed(object sender, ButtonPressedEventArgs e) { ButtonPressed?.Invoke(sender, e); }
	}

	public class RepositoryItemPopupBase : RepositoryItemButtonEdit
	{
		public RepositoryItemPopupBase() { AppearanceDropDown = new AppearanceObject(); }

		public override string EditorTypeName { get { return "PopupBaseEdit"; } }
		protected override ButtonPredefines DefaultButtonKind { get { return ButtonPredefines.Combo; } }
		public AppearanceObject AppearanceDropDown { get; private set; }
		public Size PopupFormSize { get; set; }
	}

	public class RepositoryItemComboBox : RepositoryItemPopupBase
	{
		public RepositoryItemComboBox()
		{
			Items = new ComboBoxItemCollection();
			Items.CollectionChanged += (s, e) => OnPropertiesChanged();
		}

		public override string EditorTypeName { get { return "ComboBoxEdit"; } }
		public ComboBoxItemCollection Items { get; private set; }
		public int DropDownRows { get; set; } = 7;
		public bool AutoComplete { get; set; } = true;
		public bool Sorted { get; set; }
	}

	public class RepositoryItemFontEdit : RepositoryItemComboBox
	{
		public override string EditorTypeName { get { return "FontEdit"; } }
	}

	/// <summary>
	/// Holds only the plain combo box items here; DevExpress image combo boxes have image lists and
	/// items that carry a value, a description and an image index.
	/// </summary>
	public class RepositoryItemImageComboBox : RepositoryItemComboBox
	{
		public override string EditorTypeName { get { return "ImageComboBoxEdit"; } }
	}

	/// <summary>
	/// There is no PopupControl setting in this stub, unlike DevExpress, where it names the
	/// container control shown in the dropdown.
	/// </summary>
	public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
	{
		public override string EditorTypeName { get { return "PopupContainerEdit"; } }
	}

	public class RepositoryItemBaseSpinEdit : RepositoryItemButtonEdit
	{
		private SpinStyles _spinStyle;

		public override string EditorTypeName { get { return "BaseSpinEdit"; } }
		protected override ButtonPredefines DefaultButtonKind { get { return ButtonPredefines.Combo; } }
		public SpinStyles SpinStyle { get { return _spinStyle; } set { _spinStyle = value; OnPropertiesChanged(); } }

		public event SpinEventHandler Spin;

		internal void RaiseSpin(object sender, SpinEventArgs e) { Spin?.Invoke(sender, e); }
	}

	public class RepositoryItemSpinEdit : RepositoryItemBaseSpinEdit
	{
		public RepositoryItemSpinEdit()
		{
			Mask.MaskType = MaskType.Numeric;
			Mask.UseMaskAsDisplayFormat = true;
			Increment = 1m;
		}

		public override string EditorTypeName { get { return "SpinEdit"; } }
		/// <summary>Lower limit; with MaxValue it limits the value only when the two differ.</summary>
		public decimal MinValue { get; set; }
		public decimal MaxValue { get; set; }
		public decimal Increment { get; set; }
		public bool IsFloatValue { get; set; } = true;
		public object ButtonsStyle { get; set; }

		/// <summary>Raised when the value of an editor made from these settings changes.</summary>
		public event EventHandler ValueChanged;

		internal void RaiseValueChanged(object sender, EventArgs e) { ValueChanged?.Invoke(sender, e); }

		/// <summary>Puts a value into the MinValue..MaxValue range when a range is set.</summary>
		internal decimal CheckRange(decimal value)
		{
			if (MinValue == MaxValue) return value;
			return Math.Max(MinValue, Math.Min(MaxValue, value));
		}
	}

	public class RepositoryItemCalcEdit : RepositoryItemPopupBase
	{
		public RepositoryItemCalcEdit() { Mask.MaskType = MaskType.Numeric; }
		public override string EditorTypeName { get { return "CalcEdit"; } }
	}

	public class RepositoryItemTimeEdit : RepositoryItemBaseSpinEdit
	{
		public RepositoryItemTimeEdit()
		{
			Mask.MaskType = MaskType.DateTime;
			Mask.EditMask = "T";
			Mask.UseMaskAsDisplayFormat = true;
		}

		public override string EditorTypeName { get { return "TimeEdit"; } }
	}

	public class RepositoryItemDateEdit : RepositoryItemPopupBase
	{
		public RepositoryItemDateEdit()
		{
			Mask.MaskType = MaskType.DateTime;
			Mask.EditMask = "d";
			Mask.UseMaskAsDisplayFormat = true;
			CalendarTimeProperties = new RepositoryItemTimeEdit();
			ShowToday = true;
			ShowClear = true;
		}

		public override string EditorTypeName { get { return "DateEdit"; } }
		/// <summary>Earliest date; DateTime.MinValue means no limit.</summary>
		public DateTime MinValue { get; set; }
		/// <summary>Latest date; DateTime.MinValue means no limit.</summary>
		public DateTime MaxValue { get; set; }
		/// <summary>The date shown as empty.</summary>
		public DateTime NullDate { get; set; }
		public bool ShowToday { get; set; }
		public bool ShowWeekNumbers { get; set; }
		public bool ShowClear { get; set; }
		public bool HighlightHolidays { get; set; } = true;
		public WeekNumberRule WeekNumberRule { get; set; }
		public DefaultBoolean VistaDisplayMode { get; set; }
		public DefaultBoolean VistaEditTime { get; set; }
		public RepositoryItemTimeEdit CalendarTimeProperties { get; private set; }
	}

	public class RepositoryItemCheckEdit : RepositoryItem
	{
		public override string EditorTypeName { get { return "CheckEdit"; } }
		public string Caption { get; set; } = string.Empty;
		public object ValueChecked { get; set; } = true;
		public object ValueUnchecked { get; set; } = false;

		public event EventHandler CheckStateChanged;

		internal void RaiseCheckStateChanged(object sender, EventArgs e) { CheckStateChanged?.Invoke(sender, e); }

		public override string GetDisplayText(object editValue) { return Equals(editValue, ValueChecked) ? "\u2611" : "\u2610"; }
	}

	public class RepositoryItemRadioGroup : RepositoryItem
	{
		/// <summary>
		/// The registry in this stub holds no "RadioGroup" entry, so CreateEditor returns null for
		/// these settings, while DevExpress registers a RadioGroup editor for them.
		/// </summary>
		public override string EditorTypeName { get { return "RadioGroup"; } }
	}

	public class RepositoryItemTrackBar : RepositoryItem
	{
		public RepositoryItemTrackBar() { LabelAppearance = new AppearanceObject(); Maximum = 10; }

		public override string EditorTypeName { get { return "TrackBarControl"; } }
		/// <summary>
		/// Minimum and Maximum raise no PropertiesChanged here, unlike ReadOnly, so an existing
		/// editor is not told when they change; DevExpress updates its track bars as soon as they
		/// are set.
		/// </summary>
		public int Minimum { get; set; }
		public int Maximum { get; set; }
		public AppearanceObject LabelAppearance { get; private set; }
	}

	public class RepositoryItemRangeTrackBar : RepositoryItemTrackBar
	{
		public override string EditorTypeName { get { return "RangeTrackBarControl"; } }
	}

	public enum ScrollThumbStyle { Rectangle, ArrowDownRight }

	public class RepositoryItemZoomTrackBar : RepositoryItemTrackBar
	{
		public override string EditorTypeName { get { return "ZoomTrackBarControl"; } }
		public int Middle { get; set; }
		public ScrollThumbStyle ScrollThumbStyle { get; set; }
	}
}
