/*
 * A DevExpress combo box for choosing a variable name that keeps two values in step: the editor's
 * EditValue, which holds a tagless name or a list entry, and the two-way bound SelectedVariable,
 * which holds the name with or without tags according to SelectedVariableHasTag. Each time the
 * popup opens, UpdateItemsSource rebuilds the list from the action's own variables and the
 * document's recently used names, ending with an entry that opens the insert-variable dialog. Two
 * regex masks from resources swap as keyboard focus enters and leaves. The border, the drop-down
 * button and the editor's minimum width follow hover, focus and typed text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.InsertVariableDialog;
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// VariableComboBox.xaml 的互動邏輯
    /// </summary>
    public partial class VariableComboBox : ComboBoxEdit
    {
        #region DependencyProperties
        /// <summary>
        /// Two-way by default and pushed to the source only on LostFocus, so a bound view model
        /// sees the name once the user leaves the box, not on every keystroke. Changes coming from
        /// the source flow back into EditValue through SelectedVariableChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedVariableProperty =
            DependencyProperty.Register("SelectedVariable", typeof(string), typeof(VariableComboBox),
            new FrameworkPropertyMetadata(default(string),
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(SelectedVariableChanged))
            { DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.LostFocus });

        public string SelectedVariable
        {
            get { return (string)GetValue(SelectedVariableProperty); }
            set { SetValue(SelectedVariableProperty, value); }
        }

        /// <summary>
        /// When true, the border and drop-down button show only while the mouse is over the box or
        /// focus is inside it. A change to this property or to IsOpenPopupButtonVisible re-runs
        /// SetBorderAndOpenPopupButtonVisibility at once.
        /// </summary>
        public static readonly DependencyProperty AutoBorderProperty = DependencyProperty.Register("AutoBorder",
            typeof(bool), typeof(VariableComboBox),
            new UIPropertyMetadata(false, (d, e) => ((VariableComboBox)d).SetBorderAndOpenPopupButtonVisibility()));

        public bool AutoBorder
        {
            get { return (bool)GetValue(AutoBorderProperty); }
            set { SetValue(AutoBorderProperty, value); }
        }

        public static readonly DependencyProperty IsOpenPopupButtonVisibleProperty =
            DependencyProperty.Register("IsOpenPopupButtonVisible", typeof(bool), typeof(VariableComboBox),
            new UIPropertyMetadata(true, (d, e) => ((VariableComboBox)d).SetBorderAndOpenPopupButtonVisibility()));

        public bool IsOpenPopupButtonVisible
        {
            get { return (bool)GetValue(IsOpenPopupButtonVisibleProperty); }
            set { SetValue(IsOpenPopupButtonVisibleProperty, value); }
        }

        /// <summary>
        /// Chooses whether SelectedVariable carries tags. Toggling it rewrites the current
        /// SelectedVariable into the matching form through SelectedVariableHasTagChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedVariableHasTagProperty = DependencyProperty.Register(
            "SelectedVariableHasTag",
            typeof(bool), typeof(VariableComboBox),
            new UIPropertyMetadata(false, (d, e) => ((VariableComboBox)d).SelectedVariableHasTagChanged()));

        public bool SelectedVariableHasTag
        {
            get { return (bool)GetValue(SelectedVariableHasTagProperty); }
            set { SetValue(SelectedVariableHasTagProperty, value); }
        }

        /// <summary>
        /// Passed to the recently used query in UpdateItemsSource and to the insert-variable
        /// dialog, so both sources of choices apply the same rule.
        /// </summary>
        public static readonly DependencyProperty AllowReadonlyVariablesProperty = DependencyProperty.Register(
            "AllowReadonlyVariables",
            typeof(bool), typeof(VariableComboBox), new PropertyMetadata(true));

        public bool AllowReadonlyVariables
        {
            get { return (bool)GetValue(AllowReadonlyVariablesProperty); }
            set { SetValue(AllowReadonlyVariablesProperty, value); }
        }

        /// <summary>
        /// When false, a box left blank gets back the last non-blank SelectedVariable as focus
        /// leaves. The constructor sets it to true.
        /// </summary>
        public bool AllowNullSelectedVariable { get; set; }

        /// <summary>
        /// Type of the variable the box is meant for, as the views name it ("String",
        /// "DoubleWord"). The drop-down list is built by UpdateItemsSource and does not filter on it.
        /// </summary>
        public static readonly DependencyProperty VariableTypeProperty =
            DependencyProperty.Register("VariableType", typeof(string), typeof(VariableComboBox), new PropertyMetadata(null));

        public string VariableType
        {
            get { return (string)GetValue(VariableTypeProperty); }
            set { SetValue(VariableTypeProperty, value); }
        }
        #endregion
        /// <summary>
        /// One row of the drop-down list. An entry with a null Name is a separator row, and
        /// IsToOpenVariableDialog marks the last entry, which opens the dialog instead of naming a
        /// variable.
        /// </summary>
        public class VariableEntry
        {
            public string Name { get; set; }
            public bool IsToOpenVariableDialog { get; set; }

            public bool IsSeparatorLine
            {
                get { return Name == null; }
            }

            public override string ToString()
            {
                return Name;
            }
        }

        #region Constructor
        public VariableComboBox()
        {
            this.InitializeComponent();

            AllowNullSelectedVariable = true;

            // Mouse wheel over does not affect ComboBox selection when popup not open.
            AllowSpinOnMouseWheel = false;
            // The style and both mask patterns are looked up after InitializeComponent has loaded
            // the XAML resources; FindResource throws if a key is missing.
            Style = FindResource("VariableComboBoxStyle") as Style;

            _variableNameRegEx = FindResource("VariableNameRegEx") as string;
            _variableNameWithBracketsRegEx = FindResource("VariableNameWithBracketsRegEx") as string;

            // The mask meant for the unfocused state is applied first and also serves as the
            // display format. Focus swaps it in VariableComboBox_IsKeyboardFocusWithinChanged.
            MaskType = MaskType.RegEx;
            Mask = _variableNameWithBracketsRegEx;
            MaskUseAsDisplayFormat = true;

            // The list is rebuilt just before each opening, so it reflects the current selection
            // and the latest recently used names. Closing the popup returns focus to the box.
            PopupOpening += (s, e) => UpdateItemsSource();
            PopupClosed += (s, e) => Focus();

            EditValueChanged += new EditValueChangedEventHandler(VariableComboBox_EditValueChanged);
            IsKeyboardFocusWithinChanged += new DependencyPropertyChangedEventHandler(VariableComboBox_IsKeyboardFocusWithinChanged);
            MouseEnter += (s, e) => SetBorderAndOpenPopupButtonVisibility();
            MouseLeave += (s, e) => SetBorderAndOpenPopupButtonVisibility();
            Loaded += (s, e) =>
            {
                SetBorderAndOpenPopupButtonVisibility();

                // Records the editor part's original MinWidth and the gap between its desired
                // width and the width of the current text with tags added. OnEditBoxTextChanged
                // adds this gap to the measured text later. Example: a desired width of 120 and a
                // text width of 80 give a gap of 40.
                var editorControl = GetPartContentEditorControl();
                if (editorControl != null)
                {
                    _editorControlOriginalMinWidth = editorControl.MinWidth;
                    var textValue = string.IsNullOrEmpty(EditValue as string) ? string.Empty : VariableNameHelper.AddTags(EditValue as string);
                    _editorControlToFormattedTextSpace = editorControl.DesiredSize.Width - MeasureString(editorControl, textValue).Width;
                }
            };
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Refills one BindingList that is reused across openings. First come up to ten names from
        /// the VariableListProvider: EventData when reported, plus the action's variables, sorted
        /// together. Recently used names not yet listed then fill up to ten in total. Separators go
        /// between groups, and a dialog entry comes last. Example: EventData and four action
        /// variables make five, so up to five recently used names follow.
        /// </summary>
        private void UpdateItemsSource()
        {
            // Any ItemsSource of another type is replaced, so the list below can always be cleared
            // and refilled in place.
            if (!(ItemsSource is BindingList<VariableEntry>))
            {
                ItemsSource = new BindingList<VariableEntry>();
            }

            var variableNames = ItemsSource as BindingList<VariableEntry>;
            variableNames.Clear();

            int variableCount = 0;

            var noTagSelectedVariable = VariableNameHelper.RemoveTags(SelectedVariable);
            // The current selection is recorded as recently used before the rows are built. The
            // selection itself is skipped in every group below, so it never shows as a row.
            IoC.Get<DocumentModel>().AddMostRecentlyUsedVariable(noTagSelectedVariable);

            if (VariableListProvider != null)
            {
                // 首先列出當前動作有傳遞 VariableList 的變數: 例如 EventData/NameValueCollection
                const int defaultCapacity = 20;
                var variableSortNames = new List<string>(defaultCapacity);
                // EventData is offered first when the provider reports it, unless it is already
                // the selection. It counts towards the limit of ten.
                if (noTagSelectedVariable != "EventData" && VariableListProvider.HasEventDataVariable())
                {
                    variableSortNames.Add("EventData");
                    variableCount++;
                }
                var actionVariableList = VariableListProvider.ActionVariableList;
                if (actionVariableList != null)
                {
                    foreach (var variableInfoExt in actionVariableList)
                    {
                        if (variableInfoExt.VariableName == noTagSelectedVariable)
                        {
                            continue;
                        }

                        variableSortNames.Add(variableInfoExt.VariableName);
                        variableCount++;

                        // The cap is checked after each add, so this group stops at exactly ten
                        // names, EventData included.
                        if (variableCount >= 10)
                        {
                            break;
                        }
                    }
                }

                // One name needs no sort. After the sorted names, an entry with no name is added
                // as the separator that closes this group.
                if (variableSortNames.Count > 0)
                {
                    if (variableSortNames.Count > 1)
                    {
                        variableSortNames.Sort((v1, v2) => Framework.Utility.NaturalStringComparer.InvariantCultureIgnoreCase.Compare(v1, v2));
                    }

                    foreach (string v in variableSortNames)
                    {
                        variableNames.Add(new VariableEntry()
                        {
                            Name = v,
                        });
                    }

                    variableNames.Add(new VariableEntry());
                }
            }

            // Recently used names only fill in while fewer than ten are listed. For example, three
            // action names leave room for seven more.
            if (variableCount < 10)
            {
                // 接下來再補上最常用的變數，但排除前面已經列出來的變數
                var docModel = IoC.Get<DocumentModel>();
                var allowReadonlyVariables = this.AllowReadonlyVariables;
                var maxVariables = int.MaxValue;
                // The query itself is unbounded; the limit of ten is kept by the loop counting
                // only names that are actually added.
                foreach (var mru in docModel.GetMostRecentlyUsedVariableList(VariableListProvider, allowReadonlyVariables,
                    maxVariables))
                {
                    if (mru == noTagSelectedVariable)
                    {
                        continue;
                    }

                    // Names already shown in the first group are skipped and do not count towards
                    // the limit.
                    if (variableNames.FirstOrDefault(v => v.Name == mru) == null)
                    {
                        variableNames.Add(new VariableEntry()
                        {
                            Name = mru,
                        });
                        variableCount++;
                        if (variableCount >= 10)
                        {
                            break;
                        }
                    }
                }

                // A separator goes before the dialog entry unless the list is empty or already
                // ends with one. That happens when the first group closed with a separator and no
                // recently used name was new.
                if (variableNames.Count > 0 && !variableNames.Last().IsSeparatorLine)
                {
                    variableNames.Add(new VariableEntry());
                }
            }

            // add [...]
            var variableEntry = new VariableEntry
            {
                Name = variableNames.Count == 0 ? Properties.Resources.InsertVariableControl_BarSubItem_Variables : Properties.Resources.InsertVariableControl_BarSubItem_MoreVariables,
                IsToOpenVariableDialog = true
            };
            // When nothing else was listed, the dialog entry shows the plain variables caption;
            // otherwise it shows the more-variables caption.
            variableNames.Add(variableEntry);
        }

        /// <summary>
        /// Pushes edits from the editor into SelectedVariable. Blank input clears it. Other input
        /// is compared without tags, so a change in tag form alone does not reassign it, and the
        /// stored value gets tags only when SelectedVariableHasTag is true. Example: typing the
        /// name SelectedVariable already holds leaves it untouched, so SelectedVariableChanged does
        /// not write EditValue back.
        /// </summary>
        void VariableComboBox_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (sender is VariableComboBox) // 因為 Text 也計入了
            {
                var sourceComboBox = sender as VariableComboBox;
                string newValue = null;
                if (e.NewValue is string)
                {
                    newValue = e.NewValue as string;
                }
                else if (e.NewValue is VariableEntry)
                {
                    newValue = (e.NewValue as VariableEntry).Name;
                }

                if (string.IsNullOrWhiteSpace(newValue))
                {
                    if (!string.IsNullOrWhiteSpace(sourceComboBox.SelectedVariable))
                    {
                        sourceComboBox.SelectedVariable = null;
                    }
                }
                else
                {
                    var noTagNewValue = VariableNameHelper.RemoveTags(newValue);

                    if (noTagNewValue != VariableNameHelper.RemoveTags(sourceComboBox.SelectedVariable))
                    {
                        sourceComboBox.SelectedVariable = sourceComboBox.SelectedVariableHasTag
                            ? VariableNameHelper.AddTags(noTagNewValue)
                            : noTagNewValue;
                    }
                }
            }
        }

        /// <summary>
        /// The reverse direction of the sync. A blank SelectedVariable empties EditValue. A new
        /// name is written to EditValue without tags, but only when its tagless form differs from
        /// the current text, which keeps the two handlers from re-triggering each other.
        /// </summary>
        private static void SelectedVariableChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            if (depObj is VariableComboBox)
            {
                var variableComboBox = depObj as VariableComboBox;
                var newValue = e.NewValue as string;
                var currentValue = variableComboBox.EditValue is VariableEntry
                    ? (variableComboBox.EditValue as VariableEntry).Name
                    : variableComboBox.EditValue as string;
                if (string.IsNullOrWhiteSpace(newValue))
                {
                    if (!string.IsNullOrWhiteSpace(currentValue))
                    {
                        variableComboBox.EditValue = string.Empty;
                    }
                }
                else
                {
                    var noTagNewValue = VariableNameHelper.RemoveTags(newValue);

                    if (noTagNewValue != VariableNameHelper.RemoveTags(currentValue))
                    {
                        variableComboBox.EditValue = noTagNewValue;
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the existing name in the new form. The assignment re-enters
        /// SelectedVariableChanged, which leaves EditValue alone because the tagless names match.
        /// </summary>
        private void SelectedVariableHasTagChanged()
        {
            if (string.IsNullOrEmpty(SelectedVariable))
            {
                return;
            }
            SelectedVariable = SelectedVariableHasTag
                ? VariableNameHelper.AddTags(SelectedVariable)
                : VariableNameHelper.RemoveTags(SelectedVariable);
        }

        /// <summary>
        /// The focused mask applies while typing, and the other one, which is also the display
        /// format, applies while unfocused. The border state also depends on focus, so it is
        /// refreshed here.
        /// </summary>
        void VariableComboBox_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Mask = IsKeyboardFocusWithin ? _variableNameRegEx : _variableNameWithBracketsRegEx;
            SetBorderAndOpenPopupButtonVisibility();
        }
        #endregion

        /// <summary>
        /// Acts only on the row whose entry opens the dialog. If the dialog returns true, its
        /// chosen name becomes the selection; a false or null result closes the popup and leaves
        /// the selection unchanged.
        /// </summary>
        private void ComboBoxEditItem_PreviewMouseUp(object sender, RoutedEventArgs e)
        {
            if (sender is ComboBoxEditItem)
            {
                VariableEntry variableEntry = (sender as ComboBoxEditItem).DataContext as VariableEntry;

                if (variableEntry != null && variableEntry.IsToOpenVariableDialog)
                {
                    InsertVariableDialogViewModel model = new InsertVariableDialogViewModel(this.VariableListProvider, AllowReadonlyVariables);
                    if (IoC.Get<IWindowManager>().ShowDialog(model).Equals(true))
                    {
                        ChangeSelectedVariable(model.SelectedVariable.VariableName);
                        return;
                    }

                    ClosePopup(PopupCloseMode.Cancel);
                }
            }
        }

        /// <summary>
        /// Selecting a row selects its name. The dialog entry and separators yield null, which
        /// ChangeSelectedVariable ignores, so landing on them keeps the current selection.
        /// </summary>
        protected override void OnSelectedItemChanged(object oldValue, object newValue)
        {
            base.OnSelectedItemChanged(oldValue, newValue);
            string newSelectedVariable = null;
            if (newValue is VariableEntry)
            {
                newSelectedVariable = (newValue as VariableEntry).IsToOpenVariableDialog ? null : (newValue as VariableEntry).Name;
            }
            else if (newValue is string)
            {
                newSelectedVariable = newValue as string;
            }

            ChangeSelectedVariable(newSelectedVariable);
        }

        /// <summary>
        /// The fallback restored on losing focus when blank names are not allowed and no non-blank
        /// selection was seen as focus arrived.
        /// </summary>
        string _oldSelectedVariable = "IntegrationName"; // zero or blank string not allowed.

        /// <summary>
        /// Remembers the last non-blank selection as focus enters, but only when blank names are
        /// not allowed.
        /// </summary>
        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            if (!AllowNullSelectedVariable && !string.IsNullOrWhiteSpace(this.SelectedVariable))
            {
                _oldSelectedVariable = this.SelectedVariable;
            }
            base.OnPreviewGotKeyboardFocus(e);
        }

        /// <summary>
        /// If the box was left blank, the remembered name is put back before focus leaves, which
        /// also pushes it to the LostFocus-bound source.
        /// </summary>
        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            if (!AllowNullSelectedVariable && string.IsNullOrWhiteSpace(this.SelectedVariable))
            {
                this.SelectedVariable = _oldSelectedVariable;
            }
            base.OnPreviewLostKeyboardFocus(e);
        }

        /// <summary>
        /// While focused, the editor part grows to fit the tagged text plus the gap measured in
        /// Loaded, never below its original MinWidth, with NaN counted as 0. Example: an original
        /// width of 50, text of 100 and a gap of 40 give 140. When unfocused, the original MinWidth
        /// is restored.
        /// </summary>
        protected override void OnEditBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            base.OnEditBoxTextChanged(sender, e);
            if (IsKeyboardFocusWithin)
            {
                var editorControl = GetPartContentEditorControl();
                if (editorControl != null)
                {
                    var textValue = VariableNameHelper.AddTags(EditValue as string);
                    editorControl.MinWidth = Math.Max((double.IsNaN(_editorControlOriginalMinWidth) ? 0 : _editorControlOriginalMinWidth), MeasureString(editorControl, textValue).Width + _editorControlToFormattedTextSpace);
                }
            }
            else
            {
                var editorControl = GetPartContentEditorControl();
                if (editorControl != null)
                {
                    editorControl.MinWidth = _editorControlOriginalMinWidth;
                }
            }
        }

        #region Private Members
        /// <summary>
        /// Read through InsertVariableControl's static getter for this control. It may be null, in
        /// which case UpdateItemsSource skips the action group and lists only recently used names.
        /// </summary>
        private Models.Core.VariableListProvider VariableListProvider
        {
            get { return InsertVariableControl.GetVariableListProvider(this); }
        }

        /// <summary>
        /// Blank names are ignored. Otherwise the name is recorded as recently used and put into
        /// EditValue in the form ValidateVariableFormat returns. The text is then focused and fully
        /// selected, so typing replaces it.
        /// </summary>
        private void ChangeSelectedVariable(string newSelectedVariable)
        {
            if (!string.IsNullOrWhiteSpace(newSelectedVariable))
            {
                IoC.Get<DocumentModel>().AddMostRecentlyUsedVariable(newSelectedVariable);
                EditValue = VariableNameHelper.ValidateVariableFormat(newSelectedVariable);
                Focus();
                SelectAll();
            }
        }

        /// <remarks>
        /// Actor methods equivalent for some events (eg can be used instead of tracking some value) might be:
        /// Loaded <- "always"
        /// MouseEnter/MouseLeave <- IsMouseOver DependencyProperty
        /// MouseCapture/MouseCaptureLost <- IsMouseCaptureWithin DependencyProperty
        /// IsKeyboardFocusWithinChanged <- IsKeyboardFocusWithin DependencyProperty
        /// </remarks>
        private void SetBorderAndOpenPopupButtonVisibility()
        {
            // Border and button show when AutoBorder is off, or while the mouse is over the box or
            // focus is inside it. The button additionally needs IsOpenPopupButtonVisible.
            bool allowBorder = !AutoBorder || IsMouseOver || IsKeyboardFocusWithin;

            var rightButtons = VisualTreeHelperEx.FindChild<ButtonsControl>(this, "PART_RightButtons");
            if (rightButtons != null)
            {
                rightButtons.Visibility = allowBorder && IsOpenPopupButtonVisible
                    ? Visibility.Visible
                    : Visibility.Hidden;
            }

            // The border is matched either by a non-zero thickness or by the marker Tag set below,
            // so it can still be found after its thickness has been set to zero.
            var border = VisualTreeHelperEx.FindChild<Border>(this,
                x => x.BorderThickness != new System.Windows.Thickness(0) || x.Tag as string == "x");

            if (border != null)
            {
                border.BorderThickness = allowBorder ? new System.Windows.Thickness(1) : new System.Windows.Thickness(0);
                border.Tag = "x";
            }
        }

        /// <summary>
        /// Uses the control's own font family, style, weight, stretch and size, so the width
        /// matches the editor's rendering; the brush has no effect on the size.
        /// </summary>
        private Size MeasureString(Control control, string testString)
        {
            var formattedText = new FormattedText(
                testString,
                System.Globalization.CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                new Typeface(control.FontFamily, control.FontStyle, control.FontWeight, control.FontStretch),
                control.FontSize,
                Brushes.Black);
            return new Size(formattedText.Width, formattedText.Height);
        }

        private Control GetPartContentEditorControl()
        {
            return VisualTreeHelperEx.FindChild<Control>(this, "PART_Content");
        }
        #endregion

        private string _variableNameRegEx;
        private string _variableNameWithBracketsRegEx;
        /// <summary>
        /// Gap between the editor's desired width and its text width, measured once in Loaded and
        /// added to text widths in OnEditBoxTextChanged.
        /// </summary>
        private double _editorControlToFormattedTextSpace;
        private double _editorControlOriginalMinWidth;
    }
}
