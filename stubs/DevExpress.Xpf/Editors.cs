// Stand-in for DevExpress WPF: DevExpress.Xpf.Editors, the value editors (text, button, popup, combo, spin, date and check editors).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.EditStrategy;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.XtraEditors.DXErrorProvider;

namespace DevExpress.Xpf.Editors
{
    public enum EditMode
    {
        Standalone,
        InplaceInactive,
        InplaceActive
    }

    public enum MaskType
    {
        None,
        DateTime,
        DateTimeAdvancingCaret,
        Numeric,
        RegEx,
        Regular,
        Simple,
        TimeSpan
    }

    public enum PopupCloseMode
    {
        Normal,
        Cancel
    }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    public delegate void EditValueChangingEventHandler(object sender, EditValueChangingEventArgs e);

    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);

    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    public delegate void ClosePopupEventHandler(object sender, ClosePopupEventArgs e);

    public delegate void OpenPopupEventHandler(object sender, OpenPopupEventArgs e);

    public delegate void ProcessNewValueEventHandler(DependencyObject sender, ProcessNewValueEventArgs e);

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; private set; }

        public object NewValue { get; private set; }
    }

    /// <summary>Raised before the edit value changes; setting <see cref="IsCancel"/> keeps the old value.</summary>
    public class EditValueChangingEventArgs : EditValueChangedEventArgs
    {
        public EditValueChangingEventArgs(object oldValue, object newValue)
            : base(oldValue, newValue)
        {
        }

        public bool IsCancel { get; set; }
    }

    /// <summary>Validation of <see cref="Value"/>; handlers set <see cref="IsValid"/> false with an error content to reject it.</summary>
    public class ValidationEventArgs : RoutedEventArgs
    {
        public ValidationEventArgs(RoutedEvent routedEvent, object source, object value)
            : base(routedEvent, source)
        {
            Value = value;
            IsValid = true;
            ErrorType = ErrorType.Default;
        }

        public object Value { get; private set; }

        public bool IsValid { get; set; }

        public object ErrorContent { get; set; }

        public ErrorType ErrorType { get; set; }
    }

    public class CustomDisplayTextEventArgs : RoutedEventArgs
    {
        public CustomDisplayTextEventArgs(object editValue, string displayText)
        {
            EditValue = editValue;
            DisplayText = displayText;
        }

        public object EditValue { get; private set; }

        public string DisplayText { get; set; }
    }

    public class ClosePopupEventArgs : RoutedEventArgs
    {
        public ClosePopupEventArgs(PopupCloseMode closeMode, object editValue)
        {
            CloseMode = closeMode;
            EditValue = editValue;
        }

        public PopupCloseMode CloseMode { get; private set; }

        public object EditValue { get; set; }
    }

    public class OpenPopupEventArgs : RoutedEventArgs
    {
        public bool Cancel { get; set; }
    }

    /// <summary>Text typed into a lookup editor that matches no item; a handler that adds the item sets Handled.</summary>
    public class ProcessNewValueEventArgs : RoutedEventArgs
    {
        public ProcessNewValueEventArgs(string displayText)
        {
            DisplayText = displayText;
        }

        public string DisplayText { get; private set; }
    }

    /// <summary>
    /// Base of the editors: holds the edit value, raises EditValueChanging/EditValueChanged and Validate when it
    /// changes, and works its text through an edit strategy.
    /// </summary>
    public class BaseEdit : Control
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register("EditValue", typeof(object), typeof(BaseEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((BaseEdit)d).OnEditValueChanged(e.OldValue, e.NewValue), (d, v) => ((BaseEdit)d).CoerceEditValue(v)));

        public static readonly DependencyProperty IsReadOnlyProperty = Dp.Register<BaseEdit, bool>("IsReadOnly");

        public static readonly DependencyProperty ShowBorderProperty = Dp.Register<BaseEdit, bool>("ShowBorder", true);

        public static readonly DependencyProperty EditModeProperty = Dp.Register<BaseEdit, EditMode>("EditMode");

        public static readonly DependencyProperty AllowNullInputProperty = Dp.Register<BaseEdit, bool>("AllowNullInput");

        public static readonly RoutedEvent EditValueChangedEvent = EventManager.RegisterRoutedEvent("EditValueChanged",
            RoutingStrategy.Direct, typeof(EditValueChangedEventHandler), typeof(BaseEdit));

        public static readonly RoutedEvent EditValueChangingEvent = EventManager.RegisterRoutedEvent("EditValueChanging",
            RoutingStrategy.Direct, typeof(EditValueChangingEventHandler), typeof(BaseEdit));

        public static readonly RoutedEvent ValidateEvent = EventManager.RegisterRoutedEvent("Validate",
            RoutingStrategy.Direct, typeof(ValidationEventHandler), typeof(BaseEdit));

        private EditStrategyBase _editStrategy;

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public bool ShowBorder
        {
            get { return (bool)GetValue(ShowBorderProperty); }
            set { SetValue(ShowBorderProperty, value); }
        }

        /// <summary>Whether the user may clear the value (Ctrl+Del, Ctrl+0).</summary>
        public bool AllowNullInput
        {
            get { return (bool)GetValue(AllowNullInputProperty); }
            set { SetValue(AllowNullInputProperty, value); }
        }

        /// <summary>Standalone, or the inactive/active state of an editor shown in a grid cell or filter clause.</summary>
        public EditMode EditMode
        {
            get { return (EditMode)GetValue(EditModeProperty); }
            set { SetValue(EditModeProperty, value); }
        }

        public bool IsEditorActive
        {
            get { return EditMode != EditMode.InplaceInactive; }
        }

        public event EditValueChangedEventHandler EditValueChanged
        {
            add { AddHandler(EditValueChangedEvent, value); }
            remove { RemoveHandler(EditValueChangedEvent, value); }
        }

        public event EditValueChangingEventHandler EditValueChanging
        {
            add { AddHandler(EditValueChangingEvent, value); }
            remove { RemoveHandler(EditValueChangingEvent, value); }
        }

        public event ValidationEventHandler Validate
        {
            add { AddHandler(ValidateEvent, value); }
            remove { RemoveHandler(ValidateEvent, value); }
        }

        public event CustomDisplayTextEventHandler CustomDisplayText;

        protected internal EditStrategyBase EditStrategy
        {
            get { return _editStrategy ?? (_editStrategy = CreateEditStrategy()); }
        }

        protected virtual EditStrategyBase CreateEditStrategy()
        {
            return new EditStrategyBase(this);
        }

        /// <summary>Whether the editor handles <paramref name="key"/> itself rather than leaving it to its container (such as a grid's navigation).</summary>
        protected internal virtual bool NeedsKey(Key key, ModifierKeys modifiers)
        {
            return false;
        }

        /// <summary>Runs the Validate handlers on the current value; true when valid.</summary>
        public bool DoValidate()
        {
            var args = new ValidationEventArgs(ValidateEvent, this, EditValue);
            RaiseEvent(args);
            return args.IsValid;
        }

        protected virtual object CoerceEditValue(object value)
        {
            object oldValue = EditValue;
            if (Equals(oldValue, value))
                return value;
            var args = new EditValueChangingEventArgs(oldValue, value) { RoutedEvent = EditValueChangingEvent };
            RaiseEvent(args);
            return args.IsCancel ? oldValue : value;
        }

        protected virtual void OnEditValueChanged(object oldValue, object newValue)
        {
            RaiseEvent(new EditValueChangedEventArgs(oldValue, newValue) { RoutedEvent = EditValueChangedEvent });
            DoValidate();
        }

        /// <summary>Text for <paramref name="value"/>: the plain text, or what a CustomDisplayText handler sets.</summary>
        protected internal virtual string GetDisplayText(object value)
        {
            return RaiseCustomDisplayText(value, value == null ? string.Empty : Convert.ToString(value));
        }

        protected string RaiseCustomDisplayText(object value, string displayText)
        {
            var handler = CustomDisplayText;
            if (handler == null)
                return displayText;
            var args = new CustomDisplayTextEventArgs(value, displayText);
            handler(this, args);
            return args.Handled ? args.DisplayText : displayText;
        }
    }

    /// <summary>Editor for text, optionally through a mask; <see cref="Text"/> follows the edit value and the other way round.</summary>
    public class TextEditBase : BaseEdit
    {
        public static readonly DependencyProperty TextProperty = Dp.Register<TextEditBase, string>("Text", string.Empty,
            (d, e) => ((TextEditBase)d).OnTextChanged((string)e.NewValue), true);

        public static readonly DependencyProperty NullTextProperty = Dp.Register<TextEditBase, string>("NullText");

        public static readonly DependencyProperty MaskTypeProperty = Dp.Register<TextEditBase, MaskType>("MaskType");

        public static readonly DependencyProperty MaskProperty = Dp.Register<TextEditBase, string>("Mask", string.Empty);

        public static readonly DependencyProperty MaskUseAsDisplayFormatProperty = Dp.Register<TextEditBase, bool>("MaskUseAsDisplayFormat");

        public static readonly DependencyProperty ShowMaskProperty = Dp.Register<TextEditBase, bool>("ShowMask", true);

        public static readonly DependencyProperty TextWrappingProperty = Dp.Register<TextEditBase, TextWrapping>("TextWrapping", TextWrapping.NoWrap);

        public static readonly DependencyProperty AcceptsReturnProperty = Dp.Register<TextEditBase, bool>("AcceptsReturn");

        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
            Dp.Register<TextEditBase, ScrollBarVisibility>("VerticalScrollBarVisibility", ScrollBarVisibility.Hidden);

        public static readonly DependencyProperty EditValueTypeProperty = Dp.Register<TextEditBase, Type>("EditValueType");

        public static readonly DependencyProperty SelectAllOnGotFocusProperty = Dp.Register<TextEditBase, bool>("SelectAllOnGotFocus", true);

        public static readonly DependencyProperty ShowFocusedGlyphProperty = Dp.Register<TextEditBase, bool>("ShowFocusedGlyph");

        public static readonly DependencyProperty ValidateOnTextInputProperty = Dp.Register<TextEditBase, bool>("ValidateOnTextInput", true);

        public static readonly DependencyProperty ValidateOnEnterKeyPressedProperty = Dp.Register<TextEditBase, bool>("ValidateOnEnterKeyPressed", true);

        private readonly Locker _syncLocker = new Locker();

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>Whether typing validates the text as it is entered. The stand-in validates every change of the edit value.</summary>
        public bool ValidateOnTextInput
        {
            get { return (bool)GetValue(ValidateOnTextInputProperty); }
            set { SetValue(ValidateOnTextInputProperty, value); }
        }

        /// <summary>Whether Enter validates the text. The stand-in validates every change of the edit value.</summary>
        public bool ValidateOnEnterKeyPressed
        {
            get { return (bool)GetValue(ValidateOnEnterKeyPressedProperty); }
            set { SetValue(ValidateOnEnterKeyPressedProperty, value); }
        }

        /// <summary>Shown greyed while the editor is empty.</summary>
        public string NullText
        {
            get { return (string)GetValue(NullTextProperty); }
            set { SetValue(NullTextProperty, value); }
        }

        public MaskType MaskType
        {
            get { return (MaskType)GetValue(MaskTypeProperty); }
            set { SetValue(MaskTypeProperty, value); }
        }

        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        public bool MaskUseAsDisplayFormat
        {
            get { return (bool)GetValue(MaskUseAsDisplayFormatProperty); }
            set { SetValue(MaskUseAsDisplayFormatProperty, value); }
        }

        public bool ShowMask
        {
            get { return (bool)GetValue(ShowMaskProperty); }
            set { SetValue(ShowMaskProperty, value); }
        }

        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        public bool AcceptsReturn
        {
            get { return (bool)GetValue(AcceptsReturnProperty); }
            set { SetValue(AcceptsReturnProperty, value); }
        }

        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        /// <summary>When set, text typed in is converted to this type before it becomes the edit value.</summary>
        public Type EditValueType
        {
            get { return (Type)GetValue(EditValueTypeProperty); }
            set { SetValue(EditValueTypeProperty, value); }
        }

        public bool SelectAllOnGotFocus
        {
            get { return (bool)GetValue(SelectAllOnGotFocusProperty); }
            set { SetValue(SelectAllOnGotFocusProperty, value); }
        }

        public bool ShowFocusedGlyph
        {
            get { return (bool)GetValue(ShowFocusedGlyphProperty); }
            set { SetValue(ShowFocusedGlyphProperty, value); }
        }

        /// <summary>Caret position in <see cref="Text"/>.</summary>
        public int SelectionStart { get; set; }

        public int SelectionLength { get; set; }

        /// <summary>The caret position; setting it clears the selection.</summary>
        public int CaretIndex
        {
            get { return SelectionStart + SelectionLength; }
            set { Select(value, 0); }
        }

        /// <summary>The element of the template that edits the text (part PART_Editor).</summary>
        public FrameworkElement EditCore { get; private set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var textBox = EditCore as TextBox;
            if (textBox != null)
                textBox.TextChanged -= OnEditBoxTextChanged;
            EditCore = GetTemplateChild("PART_Editor") as FrameworkElement;
            textBox = EditCore as TextBox;
            if (textBox != null)
                textBox.TextChanged += OnEditBoxTextChanged;
        }

        /// <summary>The text box of the template changed: its text becomes the editor's text.</summary>
        protected virtual void OnEditBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            Text = ((TextBox)sender).Text;
        }

        /// <summary>Keys that move the caret or change the text belong to the editor.</summary>
        protected internal override bool NeedsKey(Key key, ModifierKeys modifiers)
        {
            return key == Key.Left || key == Key.Right || key == Key.Home || key == Key.End || key == Key.Back || key == Key.Delete;
        }

        public void SelectAll()
        {
            SelectionStart = 0;
            SelectionLength = Text.Length;
        }

        public void Select(int start, int length)
        {
            SelectionStart = start;
            SelectionLength = length;
        }

        protected internal new TextEditStrategy EditStrategy
        {
            get { return (TextEditStrategy)base.EditStrategy; }
        }

        protected override EditStrategyBase CreateEditStrategy()
        {
            return new TextEditStrategy(this);
        }

        private void OnTextChanged(string text)
        {
            if (!_syncLocker)
                _syncLocker.DoLockedAction(() => EditStrategy.ProcessChangeText(text ?? string.Empty));
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            if (!_syncLocker)
                _syncLocker.DoLockedAction(() => Text = GetDisplayText(newValue));
            base.OnEditValueChanged(oldValue, newValue);
        }
    }

    public class TextEdit : TextEditBase
    {
    }

    /// <summary>The text box inside a text editor's template.</summary>
    public class TextEditControl : TextBox
    {
    }

    /// <summary>A button shown beside an editor's text.</summary>
    public abstract class ButtonInfoBase : DependencyObject
    {
    }

    /// <summary>An up/down pair; the editor raises SpinUpClick and SpinDownClick for it.</summary>
    public class SpinButtonInfo : ButtonInfoBase
    {
        public event RoutedEventHandler SpinUpClick;

        public event RoutedEventHandler SpinDownClick;

        internal void RaiseSpin(object editor, bool up)
        {
            var handler = up ? SpinUpClick : SpinDownClick;
            if (handler != null)
                handler(editor, new RoutedEventArgs());
        }
    }

    /// <summary>Shows an editor's buttons (template part PART_RightButtons).</summary>
    public class ButtonsControl : ItemsControl
    {
    }

    /// <summary>A text editor with buttons; the default button opens the popup of popup editors.</summary>
    public class ButtonEdit : TextEdit
    {
        public static readonly DependencyProperty AllowDefaultButtonProperty = Dp.Register<ButtonEdit, bool>("AllowDefaultButton", true);

        public static readonly DependencyProperty IsTextEditableProperty = Dp.Register<ButtonEdit, bool>("IsTextEditable", true);

        private readonly ObservableCollection<ButtonInfoBase> _buttons = new ObservableCollection<ButtonInfoBase>();

        /// <summary>False hides the default button (the one that opens a popup editor's popup).</summary>
        public bool AllowDefaultButton
        {
            get { return (bool)GetValue(AllowDefaultButtonProperty); }
            set { SetValue(AllowDefaultButtonProperty, value); }
        }

        /// <summary>False lets the value change only through the buttons or the popup.</summary>
        public bool IsTextEditable
        {
            get { return (bool)GetValue(IsTextEditableProperty); }
            set { SetValue(IsTextEditableProperty, value); }
        }

        public ObservableCollection<ButtonInfoBase> Buttons
        {
            get { return _buttons; }
        }
    }

    /// <summary>A button editor that opens a popup (<see cref="PopupContentTemplate"/>) below it.</summary>
    public class PopupBaseEdit : ButtonEdit
    {
        public static readonly DependencyProperty IsPopupOpenProperty = Dp.Register<PopupBaseEdit, bool>("IsPopupOpen", false, null, true);

        public static readonly DependencyProperty PopupContentTemplateProperty = Dp.Register<PopupBaseEdit, ControlTemplate>("PopupContentTemplate");

        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }

        public ControlTemplate PopupContentTemplate
        {
            get { return (ControlTemplate)GetValue(PopupContentTemplateProperty); }
            set { SetValue(PopupContentTemplateProperty, value); }
        }

        public event OpenPopupEventHandler PopupOpening;

        public event ClosePopupEventHandler PopupClosed;

        /// <summary>Opens the popup unless a PopupOpening handler cancels.</summary>
        public void ShowPopup()
        {
            if (IsPopupOpen)
                return;
            var opening = new OpenPopupEventArgs();
            if (PopupOpening != null)
                PopupOpening(this, opening);
            if (opening.Cancel)
                return;
            IsPopupOpen = true;
        }

        /// <summary>Closes the popup, keeping what was chosen in it.</summary>
        public void ClosePopup()
        {
            ClosePopup(PopupCloseMode.Normal);
        }

        /// <summary>Closes the popup; PopupClosed gets the mode and the value the popup holds.</summary>
        public void ClosePopup(PopupCloseMode closeMode)
        {
            if (!IsPopupOpen)
                return;
            IsPopupOpen = false;
            if (PopupClosed != null)
                PopupClosed(this, new ClosePopupEventArgs(closeMode, EditValue));
        }
    }

    /// <summary>
    /// A popup editor choosing from <see cref="ItemsSource"/>: the edit value is the chosen item's
    /// <see cref="ValueMember"/> value (the item itself when unset), its text the <see cref="DisplayMember"/>.
    /// </summary>
    public class LookUpEditBase : PopupBaseEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty = Dp.Register<LookUpEditBase, object>("ItemsSource", null,
            (d, e) => ((LookUpEditBase)d).SyncSelection());

        public static readonly DependencyProperty DisplayMemberProperty = Dp.Register<LookUpEditBase, string>("DisplayMember");

        public static readonly DependencyProperty ValueMemberProperty = Dp.Register<LookUpEditBase, string>("ValueMember");

        public static readonly DependencyProperty SelectedItemProperty = Dp.Register<LookUpEditBase, object>("SelectedItem", null,
            (d, e) => ((LookUpEditBase)d).OnSelectedItemChanged(e.OldValue, e.NewValue), true);

        public static readonly DependencyProperty SelectedIndexProperty = Dp.Register<LookUpEditBase, int>("SelectedIndex", -1,
            (d, e) => ((LookUpEditBase)d).OnSelectedIndexChanged((int)e.NewValue), true);

        public static readonly DependencyProperty AutoCompleteProperty = Dp.Register<LookUpEditBase, bool>("AutoComplete");

        public static readonly DependencyProperty ImmediatePopupProperty = Dp.Register<LookUpEditBase, bool>("ImmediatePopup");

        public static readonly DependencyProperty ShowCustomItemsProperty = Dp.Register<LookUpEditBase, bool?>("ShowCustomItems");

        public static readonly DependencyProperty IncrementalFilteringProperty = Dp.Register<LookUpEditBase, bool?>("IncrementalFiltering");

        public static readonly DependencyProperty FilterConditionProperty = Dp.Register<LookUpEditBase, FilterCondition>("FilterCondition", FilterCondition.StartsWith);

        public static readonly DependencyProperty AllowSpinOnMouseWheelProperty = Dp.Register<LookUpEditBase, bool>("AllowSpinOnMouseWheel", true);

        public static readonly DependencyProperty StyleSettingsProperty = Dp.Register<LookUpEditBase, BaseEditStyleSettings>("StyleSettings", null,
            (d, e) => ((BaseEditStyleSettings)e.NewValue)?.ApplyToEdit((BaseEdit)d));

        public static readonly DependencyProperty ItemContainerStyleProperty = Dp.Register<LookUpEditBase, Style>("ItemContainerStyle");

        private readonly Locker _selectionLocker = new Locker();

        /// <summary>The items; an IEnumerable, or none when unset.</summary>
        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>Style of the rows (<see cref="ComboBoxEditItem"/>) of the popup list.</summary>
        public Style ItemContainerStyle
        {
            get { return (Style)GetValue(ItemContainerStyleProperty); }
            set { SetValue(ItemContainerStyleProperty, value); }
        }

        public string DisplayMember
        {
            get { return (string)GetValue(DisplayMemberProperty); }
            set { SetValue(DisplayMemberProperty, value); }
        }

        public string ValueMember
        {
            get { return (string)GetValue(ValueMemberProperty); }
            set { SetValue(ValueMemberProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>Completes typed text with the first item that starts with it.</summary>
        public bool AutoComplete
        {
            get { return (bool)GetValue(AutoCompleteProperty); }
            set { SetValue(AutoCompleteProperty, value); }
        }

        public bool ImmediatePopup
        {
            get { return (bool)GetValue(ImmediatePopupProperty); }
            set { SetValue(ImmediatePopupProperty, value); }
        }

        /// <summary>Whether the popup shows the extra items of the style settings (such as "select all").</summary>
        public bool? ShowCustomItems
        {
            get { return (bool?)GetValue(ShowCustomItemsProperty); }
            set { SetValue(ShowCustomItemsProperty, value); }
        }

        public BaseEditStyleSettings StyleSettings
        {
            get { return (BaseEditStyleSettings)GetValue(StyleSettingsProperty); }
            set { SetValue(StyleSettingsProperty, value); }
        }

        /// <summary>Whether typing narrows the popup list to the items matching the text (by <see cref="FilterCondition"/>).</summary>
        public bool? IncrementalFiltering
        {
            get { return (bool?)GetValue(IncrementalFilteringProperty); }
            set { SetValue(IncrementalFilteringProperty, value); }
        }

        public FilterCondition FilterCondition
        {
            get { return (FilterCondition)GetValue(FilterConditionProperty); }
            set { SetValue(FilterConditionProperty, value); }
        }

        /// <summary>Whether the mouse wheel steps through the items.</summary>
        public bool AllowSpinOnMouseWheel
        {
            get { return (bool)GetValue(AllowSpinOnMouseWheelProperty); }
            set { SetValue(AllowSpinOnMouseWheelProperty, value); }
        }

        /// <summary>The item chosen in the open popup changed.</summary>
        public event SelectionChangedEventHandler PopupContentSelectionChanged;

        /// <summary>Custom items from the style settings, when shown.</summary>
        private IEnumerable<CustomItem> CustomItems
        {
            get
            {
                var settings = StyleSettings as ComboBoxStyleSettings;
                return ShowCustomItems == true && settings != null ? settings.GetCustomItems(this) : Enumerable.Empty<CustomItem>();
            }
        }

        public event ProcessNewValueEventHandler ProcessNewValue;

        /// <summary>The items in order.</summary>
        protected internal IList<object> ItemList
        {
            get
            {
                var source = ItemsSource as IEnumerable;
                return source == null ? new List<object>() : source.Cast<object>().ToList();
            }
        }

        protected internal object GetItemValue(object item)
        {
            var customItem = item as CustomItem;
            if (customItem != null)
                return customItem.EditValue;
            return GetMember(item, ValueMember);
        }

        protected internal string GetItemText(object item)
        {
            var customItem = item as CustomItem;
            if (customItem != null)
                return customItem.DisplayText;
            object text = GetMember(item, DisplayMember);
            return text == null ? string.Empty : text.ToString();
        }

        private static object GetMember(object item, string member)
        {
            if (item == null || string.IsNullOrEmpty(member))
                return item;
            var dictionaryEntry = item as DictionaryEntry?;
            if (dictionaryEntry != null)
                return member == "Key" ? dictionaryEntry.Value.Key : dictionaryEntry.Value.Value;
            var property = item.GetType().GetProperty(member);
            return property == null ? item : property.GetValue(item, null);
        }

        /// <summary>Gives the typed text of a value that no item has to ProcessNewValue handlers; true when one handled it.</summary>
        protected internal bool RaiseProcessNewValue(string text)
        {
            var handler = ProcessNewValue;
            if (handler == null)
                return false;
            var args = new ProcessNewValueEventArgs(text);
            handler(this, args);
            return args.Handled;
        }

        /// <summary>Display text; for a value holding several items (multiple selection) each item's text joined by the separator.</summary>
        protected internal override string GetDisplayText(object value)
        {
            var values = value as IEnumerable;
            if (values != null && !(value is string))
            {
                // The texts first: a CustomDisplayText handler may change the separator.
                var texts = values.Cast<object>().Select(v => RaiseCustomDisplayText(v, TextOfValue(v))).ToList();
                return string.Join(SeparatorStringCore, texts);
            }
            return RaiseCustomDisplayText(value, TextOfValue(value));
        }

        internal virtual string SeparatorStringCore
        {
            get { return ";"; }
        }

        private string TextOfValue(object value)
        {
            var item = ItemList.Concat(CustomItems).FirstOrDefault(i => Equals(GetItemValue(i), value));
            return item != null ? GetItemText(item) : value == null ? string.Empty : Convert.ToString(value);
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            SyncSelection();
            base.OnEditValueChanged(oldValue, newValue);
        }

        private void SyncSelection()
        {
            if (_selectionLocker)
                return;
            _selectionLocker.DoLockedAction(() =>
            {
                var items = ItemList;
                int index = -1;
                for (int i = 0; i < items.Count && index < 0; i++)
                {
                    if (Equals(GetItemValue(items[i]), EditValue))
                        index = i;
                }
                SelectedIndex = index;
                SelectedItem = index < 0 ? null : items[index];
            });
        }

        private void OnSelectedIndexChanged(int index)
        {
            if (_selectionLocker)
                return;
            var items = ItemList;
            EditValue = index >= 0 && index < items.Count ? GetItemValue(items[index]) : null;
        }

        /// <summary>The selected item changed: it gives the edit value, and an open popup reports the new choice.</summary>
        protected virtual void OnSelectedItemChanged(object oldValue, object newValue)
        {
            if (!_selectionLocker)
                EditValue = GetItemValue(newValue);
            if (IsPopupOpen && PopupContentSelectionChanged != null)
            {
                PopupContentSelectionChanged(this, new SelectionChangedEventArgs(Selector.SelectionChangedEvent,
                    oldValue == null ? new object[0] : new[] { oldValue }, newValue == null ? new object[0] : new[] { newValue }));
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!AllowSpinOnMouseWheel || IsReadOnly || e.Handled)
                return;
            if (e.Delta > 0)
                EditStrategy.PerformSpinUp();
            else
                EditStrategy.PerformSpinDown();
            e.Handled = true;
        }

        protected override EditStrategyBase CreateEditStrategy()
        {
            return new LookUpEditStrategy(this);
        }
    }

    /// <summary>A drop-down list editor; with several items chosen their texts are joined by <see cref="SeparatorString"/>.</summary>
    public class ComboBoxEdit : LookUpEditBase
    {
        public static readonly DependencyProperty SeparatorStringProperty = Dp.Register<ComboBoxEdit, string>("SeparatorString", ";");

        public string SeparatorString
        {
            get { return (string)GetValue(SeparatorStringProperty); }
            set { SetValue(SeparatorStringProperty, value); }
        }

        internal override string SeparatorStringCore
        {
            get { return SeparatorString ?? string.Empty; }
        }

        protected override EditStrategyBase CreateEditStrategy()
        {
            return new ComboBoxEditStrategy(this);
        }
    }

    /// <summary>One row of a combo box editor's popup list.</summary>
    public class ComboBoxEditItem : ListBoxItem
    {
    }

    /// <summary>A numeric editor stepped by <see cref="Increment"/> within <see cref="MinValue"/>..<see cref="MaxValue"/>.</summary>
    public class SpinEdit : ButtonEdit
    {
        public static readonly DependencyProperty IsFloatValueProperty = Dp.Register<SpinEdit, bool>("IsFloatValue", true);

        public static readonly DependencyProperty MinValueProperty = Dp.Register<SpinEdit, decimal?>("MinValue");

        public static readonly DependencyProperty MaxValueProperty = Dp.Register<SpinEdit, decimal?>("MaxValue");

        public static readonly DependencyProperty IncrementProperty = Dp.Register<SpinEdit, decimal>("Increment", 1m);

        public bool IsFloatValue
        {
            get { return (bool)GetValue(IsFloatValueProperty); }
            set { SetValue(IsFloatValueProperty, value); }
        }

        public decimal? MinValue
        {
            get { return (decimal?)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public decimal? MaxValue
        {
            get { return (decimal?)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public decimal Increment
        {
            get { return (decimal)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        /// <summary>The edit value as a number, clamped to the range; integral unless <see cref="IsFloatValue"/>.</summary>
        public decimal Value
        {
            get
            {
                decimal value;
                return EditValue != null && decimal.TryParse(Convert.ToString(EditValue, System.Globalization.CultureInfo.CurrentCulture), out value) ? value : 0m;
            }
            set
            {
                if (MinValue.HasValue)
                    value = Math.Max(value, MinValue.Value);
                if (MaxValue.HasValue)
                    value = Math.Min(value, MaxValue.Value);
                EditValue = IsFloatValue ? value : Math.Round(value);
            }
        }

        protected override EditStrategyBase CreateEditStrategy()
        {
            return new SpinEditStrategy(this);
        }
    }

    /// <summary>A date editor with a calendar popup.</summary>
    public class DateEdit : PopupBaseEdit
    {
    }

    /// <summary>A check box editor; the edit value is <see cref="IsChecked"/>.</summary>
    public class CheckEdit : BaseEdit
    {
        public static readonly DependencyProperty IsCheckedProperty = Dp.Register<CheckEdit, bool?>("IsChecked", false,
            (d, e) => ((CheckEdit)d).EditValue = e.NewValue, true);

        public static readonly DependencyProperty ContentProperty = Dp.Register<CheckEdit, object>("Content");

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            IsChecked = newValue as bool?;
            base.OnEditValueChanged(oldValue, newValue);
        }
    }

    /// <summary>Settings shared by editors of one kind, applied to an editor through <see cref="ApplyToEdit"/>.</summary>
    public class BaseEditStyleSettings : FrameworkElement
    {
        public virtual void ApplyToEdit(BaseEdit editor)
        {
        }
    }

    /// <summary>Settings of a combo box editor; <see cref="GetCustomItems"/> gives the extra items its popup shows.</summary>
    public class ComboBoxStyleSettings : BaseEditStyleSettings
    {
        protected internal virtual IEnumerable<CustomItem> GetCustomItems(LookUpEditBase editor)
        {
            return Enumerable.Empty<CustomItem>();
        }
    }

    /// <summary>
    /// Settings of a combo box editor whose items are checked: its edit value is the list of the checked items'
    /// values. No popup is drawn here, so the editor shows the list it is given, the items' texts joined.
    /// </summary>
    public class CheckedComboBoxStyleSettings : BaseEditStyleSettings
    {
    }

    /// <summary>An extra popup item that is not among the editor's items.</summary>
    public class CustomItem
    {
        public object EditValue { get; set; }

        public string DisplayText { get; set; }
    }
}
