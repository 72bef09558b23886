/*
 * A button whose popup lists regular-expression or wildcard symbols and inserts the chosen symbol
 * into a target TextBox or DevExpress TextEdit. The menu is rebuilt from resource strings at
 * construction and whenever IsRegularExpressionType changes. Each entry's content is the symbol,
 * tab padding and a description, and the click handler recovers the symbol as the text before the
 * first tab. Assigning Target clears a TextBox selection or turns off TextEdit's
 * select-all-on-focus, and opening the menu focuses the target, so the insertion lands at the
 * caret rather than over fully selected text.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    public partial class SymbolMenuButton
    {
        /// <summary>
        /// Control that receives inserted symbols; the change callback prepares its selection
        /// behavior, and a null value leaves nothing to prepare.
        /// </summary>
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(Control), typeof(SymbolMenuButton),
                new FrameworkPropertyMetadata(null, OnTargetPropertyChanged));
        public Control Target
        {
            get { return (Control)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }
        private static void OnTargetPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // The cast expects a FrameworkElement; TextBox and TextEdit are the only types handled
            // here, and any other control is kept as Target but ignored by the insert handler.
            FrameworkElement newValue = (FrameworkElement)(args.NewValue);
            if (newValue == null)
                return;

            if (newValue is TextBox)
            {
                var textBox = newValue as TextBox;
                textBox.SelectionLength = 0;
            }
            else if (newValue is TextEdit)
            {
                var textEdit = newValue as TextEdit;
                // Without this, the focus given in SymbolMenu_Opened would select all text and the
                // inserted symbol would replace it.
                textEdit.SelectAllOnGotFocus = false;
            }
        }

        /// <summary>
        /// Defaults to true, so a button with no binding shows the regular-expression list; each
        /// change rebuilds the menu.
        /// </summary>
        public static readonly DependencyProperty IsRegularExpressionTypeProperty =
            DependencyProperty.Register("IsRegularExpressionType", typeof(bool), typeof(SymbolMenuButton),
                new FrameworkPropertyMetadata(true, OnIsRegularExpressionTypePropertyChanged));
        public bool IsRegularExpressionType
        {
            get { return (bool)GetValue(IsRegularExpressionTypeProperty); }
            set { SetValue(IsRegularExpressionTypeProperty, value); }
        }
        private static void OnIsRegularExpressionTypePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            SymbolMenuButton symbolMenuButton = sender as SymbolMenuButton;
            symbolMenuButton.InitializePopupMenuContent();
        }

        public SymbolMenuButton()
        {
            InitializeComponent();
            // Builds the menu with the default regular-expression set; a later
            // IsRegularExpressionType value rebuilds it through the change callback.
            InitializePopupMenuContent();
        }

        /// <summary>
        /// Fills SymbolMenu with one button per symbol, labelled as symbol, tab padding, a space
        /// and a localized description; BarManager_ItemClick depends on this label format.
        /// </summary>
        private void InitializePopupMenuContent()
        {
            //Prevent initialization at design mode
            bool isInDesignMode = (bool)System.ComponentModel.DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue;
            // Reads the design-mode flag from the metadata default, which is true inside a
            // designer; the rest needs Application.Current.MainWindow fonts, so building is
            // skipped there.
            if (isInDesignMode)
                return;

            string maxString = "\\uNNNN";
            string spaceString = "\t";

            Size maxStringWidth = Utility.MeasureTextSize(maxString, Application.Current.MainWindow.FontFamily, Application.Current.MainWindow.FontStyle, Application.Current.MainWindow.FontWeight, Application.Current.MainWindow.FontStretch, Application.Current.MainWindow.FontSize);
            Size spaceStringWidth = Utility.MeasureTextSize(spaceString, Application.Current.MainWindow.FontFamily, Application.Current.MainWindow.FontStyle, Application.Current.MainWindow.FontWeight, Application.Current.MainWindow.FontStretch, Application.Current.MainWindow.FontSize);

            // Compares the measured width of the widest symbol text with one tab in the main
            // window font; if the symbol is wider, entries get two tabs so the descriptions line
            // up, otherwise one.
            string t = maxStringWidth.Width > spaceStringWidth.Width ? "\t\t" : "\t";

            // Cleared first so a rebuild after a property change replaces the entries instead of
            // appending to them.
            SymbolMenu.ItemLinks.Clear();
            if (IsRegularExpressionType)
            {
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format(".{0} {1}", t, Properties.Resources.RegExSymbol_AnySingleCharacter) });
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format("*{0} {1}", t, Properties.Resources.RegExSymbol_ZeroOrMore) });
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format("+{0} {1}", t, Properties.Resources.RegExSymbol_OneOrMore) });
                SymbolMenu.ItemLinks.Add(new BarItemSeparator());
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format("^{0} {1}", t, Properties.Resources.RegExSymbol_BeginOfLine) });
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format("${0} {1}", t, Properties.Resources.RegExSymbol_EndOfLine) });
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format("\\n{0} {1}", t, Properties.Resources.RegExSymbol_LineBreak) });
                SymbolMenu.ItemLinks.Add(new BarItemSeparator());
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format("[]{0} {1}", t, Properties.Resources.RegExSymbol_AnyCharInSet) });
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format("[^]{0} {1}", t, Properties.Resources.RegExSymbol_AnyCharNotInSet) });
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format("|{0} {1}", t, Properties.Resources.RegExSymbol_Or) });
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format("\\{0} {1}", t, Properties.Resources.RegExSymbol_EscapeSpecialChar) });
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format("\\xNN{0} {1}", t, Properties.Resources.RegExSymbol_TwoDigitChar) });
                // This widest entry always gets a single tab, since its width is what the other
                // entries are padded to match.
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format("\\uNNNN\t {0}", Properties.Resources.RegExSymbol_FourDigitChar) });
                // The doubled braces are format escapes, so the shown symbol is a literal {} pair.
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format("{{}}{0} {1}", t, Properties.Resources.RegExSymbol_TagExpression) });
            }
            else // Wildcard type only supports ?* ^ $ \\ \u
            {
                SymbolMenu.ItemLinks.Clear();
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format("?{0} {1}", t, Properties.Resources.RegExSymbol_AnySingleCharacter) });
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format("*{0} {1}", t, Properties.Resources.RegExSymbol_ZeroOrMore) });
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format("^{0} {1}", t, Properties.Resources.RegExSymbol_BeginOfLine) });
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format("${0} {1}", t, Properties.Resources.RegExSymbol_EndOfLine) });
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format("\\{0} {1}", t, Properties.Resources.RegExSymbol_NextCharIsLiteral) });
                SymbolMenu.ItemLinks.Add(new BarButtonItem { Content = string.Format("\\uNNNN\t {0}", Properties.Resources.RegExSymbol_FourDigitChar) });
            }
        }

        private void SymbolMenuButton_Click(object sender, RoutedEventArgs e)
        {
            SymbolMenu.ShowPopup(sender as UIElement);
        }

        private void BarManager_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Recovers the symbol as the text before the first tab, e.g. "[^]" from a "[^]\t\t
            // description" label, relying on the padding built in InitializePopupMenuContent.
            string[] splitStringArray = ((string)e.Item.Content).Split('\t');
            if (splitStringArray.Length == 0)
                return;

            if (Target == null)
                return;

            string symbol = splitStringArray[0];
            if (Target is TextBox)
            {
                var textBox = Target as TextBox;
                if (textBox.Text == null)
                {
                    // A null Text has nothing to splice into, so the symbol becomes the whole text
                    // with the caret after it.
                    textBox.Text = symbol;
                    textBox.SelectionStart = textBox.Text.Length;
                }
                else
                {
                    // The caret position is taken before Text is replaced, since the new text is
                    // built from the current selection: for Text "abXYcd", SelectionStart 2 and
                    // SelectionLength 2, inserting "[^]" gives "ab[^]cd" with the caret at 5.
                    int caretIndex = textBox.SelectionStart + symbol.Length;
                    // Replace selected text or insert symbol if there is no text selected
                    textBox.Text = string.Format("{0}{1}{2}", textBox.Text.Substring(0, textBox.SelectionStart), symbol, textBox.Text.Substring(textBox.SelectionStart + textBox.SelectionLength));
                    textBox.SelectionStart = caretIndex;
                }
            }
            else if (Target is TextEdit)
            {
                var textEdit = Target as TextEdit;
                if (textEdit.Text == null)
                {
                    textEdit.Text = symbol;
                    textEdit.SelectionStart = textEdit.Text.Length;
                }
                else
                {
                    // Same splice as the TextBox branch, with the caret position captured before
                    // Text is replaced.
                    int caretIndex = textEdit.SelectionStart + symbol.Length;
                    // Replace selected text or insert symbol if there is no text selected
                    textEdit.Text = string.Format("{0}{1}{2}", textEdit.Text.Substring(0, textEdit.SelectionStart), symbol, textEdit.Text.Substring(textEdit.SelectionStart + textEdit.SelectionLength));
                    textEdit.SelectionStart = caretIndex;
                }

                // Update binding source is necessary
                var bindingExpression = textEdit.GetBindingExpression(TextEdit.TextProperty);
                if (bindingExpression != null)
                    bindingExpression.UpdateSource();
            }
        }

        private void SymbolMenu_Opened(object sender, EventArgs e)
        {
            // Moves focus to the target when the menu opens; because the Target callback turned
            // off TextEdit's select-all-on-focus, this does not select the whole text that the
            // insertion would then replace.
            if (Target != null)
                Target.Focus();
        }
    }

    /// <summary>
    /// Layout panel whose UpdateGlyph turns ShowGlyph off before the base update runs, so items it
    /// lays out display no glyph.
    /// </summary>
    public class BarItemLayoutPanelNoGlyph : BarItemLayoutPanel
    {
        protected override void UpdateGlyph()
        {
            ShowGlyph = false;
            base.UpdateGlyph();
        }
    }
}
