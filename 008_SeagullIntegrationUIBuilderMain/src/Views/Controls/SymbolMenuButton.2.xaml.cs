/*
 * Provides a drop-down button that inserts regular-expression or loose-pattern symbols into a
 * target TextBox or DevExpress TextEdit. The popup menu is built in the constructor and rebuilt
 * whenever IsRegularExpressionType changes. Each caption is a symbol, a tab and a localized
 * description. Opening the menu focuses the target. Clicking an item takes the text before the tab
 * and splices it over the target's current selection. Setting Target also adjusts the control's
 * selection behavior, and the file also defines a bar item layout panel that forces glyphs off.
 */
using DevExpress.Xpf.Bars;
using Seagull.IntegrationUI.Builder.Main.Properties;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// SymbolMenuButton.xaml 的交互逻辑
    /// </summary>
    public partial class SymbolMenuButton
    {
        /// <summary>
        /// 标识 Target 依赖属性
        /// </summary>
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(Control), typeof(SymbolMenuButton)
                , new FrameworkPropertyMetadata(null, OnTargetPropertyChanged));
        /// <summary>
        /// 标识 IsRegularExpressionType 依赖属性
        /// </summary>
        public static readonly DependencyProperty IsRegularExpressionTypeProperty =
            DependencyProperty.Register("IsRegularExpressionType", typeof(bool), typeof(SymbolMenuButton)
                , new FrameworkPropertyMetadata(true, OnIsRegularExpressionTypePropertyChanged));

        #region Properties

        /// <summary>
        /// 符号菜单按钮的目标控件（目前版本只支持 TextBox 和 TextEdit 两种控件）
        /// </summary>
        public Control Target
        {
            get { return (Control)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }
        /// <summary>
        /// 目标控件设置属性值变化时的回调
        /// </summary>
        private static void OnTargetPropertyChanged(DependencyObject sender
            , DependencyPropertyChangedEventArgs args)
        {
            // Only FrameworkElement values are handled; setting Target to null returns here and
            // leaves the previously targeted control unchanged.
            FrameworkElement element = args.NewValue as FrameworkElement;
            if (element == null) return;

            // Only TextBox and TextEdit are adjusted; any other control is accepted as Target but
            // nothing changes on it, and item clicks later insert nothing into it.
            if (element is TextBox)
            {
                TextBox textBox = element as TextBox;
                // Collapses any current selection to the caret at SelectionStart.
                textBox.SelectionLength = 0;   // 当控件获取焦点时，取消文本全选
            }
            else if (element is DevExpress.Xpf.Editors.TextEdit)
            {
                DevExpress.Xpf.Editors.TextEdit textEdit = element as DevExpress.Xpf.Editors.TextEdit;
                textEdit.SelectAllOnGotFocus = false;   // 当控件获取焦点时，取消文本全选
            }
        }

        /// <summary>
        /// 获取或设置值，标识是否是正则表达的符号类型
        /// </summary>
        public bool IsRegularExpressionType
        {
            get { return (bool)GetValue(IsRegularExpressionTypeProperty); }
            set { SetValue(IsRegularExpressionTypeProperty, value); }
        }
        /// <summary>
        /// 标识是否是正则表达的符号类型设置属性值变化时的回调
        /// </summary>
        private static void OnIsRegularExpressionTypePropertyChanged(DependencyObject sender
            , DependencyPropertyChangedEventArgs args)
        {
            // The callback is registered on SymbolMenuButton, so the cast yields the button whose
            // flag changed, and its menu is rebuilt to match the new syntax.
            SymbolMenuButton symbolMenuButton = sender as SymbolMenuButton;
            symbolMenuButton.InitializePopupMenuContent();
        }

        #endregion Properties

        public SymbolMenuButton()
        {
            // Must run first because SymbolMenu is created by the XAML. The explicit rebuild that
            // follows fills the menu for the default value true, since the change callback does
            // not fire for a default that is never set.
            InitializeComponent();
            InitializePopupMenuContent();
        }

        #region Private Methods

        /// <summary>
        /// 初始化菜单显示内容
        /// </summary>
        private void InitializePopupMenuContent()
        {
            // 根据菜单项数据类型，初始化显示的菜单内容
            this.SymbolMenu.ItemLinks.Clear();

            // 正则表达式语法
            if (this.IsRegularExpressionType)
            {
                // Regex mode: only the text before the tab is inserted, so a symbol must not
                // contain a tab. Separators split the list into quantifiers, anchors and line
                // break, then sets, alternation and escapes.
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format(".\t {0}", Resources.RegExSymbol_AnySingleCharacter)
                });
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("*\t {0}", Resources.RegExSymbol_ZeroOrMore)
                });
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("+\t {0}", Resources.RegExSymbol_OneOrMore)
                });
                this.SymbolMenu.ItemLinks.Add(new BarItemSeparator());
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("^\t {0}", Resources.RegExSymbol_BeginOfLine)
                });
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("$\t {0}", Resources.RegExSymbol_EndOfLine)
                });
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("<\t {0}", Resources.RegExSymbol_BeginOfWord)
                });
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format(">\t {0}", Resources.RegExSymbol_EndOfWord)
                });
                // The C# literal yields backslash followed by n, so clicking inserts the escape
                // text, not a real line break.
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("\\n\t {0}", Resources.RegExSymbol_LineBreak)
                });
                this.SymbolMenu.ItemLinks.Add(new BarItemSeparator());
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("[]\t {0}", Resources.RegExSymbol_AnyCharInSet)
                });
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("[^]\t {0}", Resources.RegExSymbol_AnyCharNotInSet)
                });
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("|\t {0}", Resources.RegExSymbol_Or)
                });
                // This becomes a single backslash followed by the tab separator, so the inserted
                // symbol is one backslash.
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("\\\t {0}", Resources.RegExSymbol_EscapeSpecialChar)
                });
                // The tab is passed as an argument rather than written in the format string, which
                // gives the same symbol-tab-description shape; the inserted text is \xNN with
                // placeholder letters for the user to replace.
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("\\xNN{0}{1}", "\t ", Resources.RegExSymbol_TwoDigitChar)
                });
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("\\uNNNN{0}{1}", "\t ", Resources.RegExSymbol_FourDigitChar)
                });
                // Doubled braces are format-string escapes, so the caption shows {} and inserts
                // {}.
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("{{}}\t {0}", Resources.RegExSymbol_TagExpression)
                });
            }
            #region Loose 语法支持

            else
            {
                // Loose mode has a shorter list with no separators, using ? rather than . for any
                // single character.
                this.SymbolMenu.ItemLinks.Clear();
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("?\t {0}", Resources.RegExSymbol_AnySingleCharacter)
                });
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("*\t {0}", Resources.RegExSymbol_ZeroOrMore)
                });
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("^\t {0}", Resources.RegExSymbol_BeginOfLine)
                });
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("$\t {0}", Resources.RegExSymbol_EndOfLine)
                });
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("\\\t {0}", Resources.RegExSymbol_NextCharIsLiteral)
                });
                this.SymbolMenu.ItemLinks.Add(new BarButtonItem
                {
                    Content = string.Format("\\uNNNN{0}{1}", "\t ", Resources.RegExSymbol_FourDigitChar)
                });
            }

            #endregion Loose 语法支持
        }

        #endregion Private Methods

        #region Event Handlers

        private void SymbolMenuButton_Click(object sender, RoutedEventArgs e)
        {
            // Anchors the popup to the clicked element.
            this.SymbolMenu.ShowPopup(sender as UIElement);
        }

        /// <summary>
        /// 右键菜单项点击事件，将菜单内容输入到指定控件并闪烁
        /// </summary>
        private void BarManager_ItemClick(object sender, ItemClickEventArgs e)
        {
            // A caption such as ".\t description" splits into "." and " description", and only the
            // first part is inserted.
            string[] symbolCaptionArray = ((string)e.Item.Content).Split('\t');
            // With no Target set, the click returns without inserting anything.
            if (symbolCaptionArray.Length == 0 || this.Target == null)
            {
                return;
            }
            string symbolCaption = symbolCaptionArray[0];

            if (this.Target is TextBox)  // TextBox 类型的目标控件
            {
                TextBox textBox = this.Target as TextBox;
                // With null text, the symbol becomes the whole text and the caret is placed after
                // it.
                if (textBox.Text == null)
                {
                    textBox.Text = symbolCaption;
                    textBox.SelectionStart = textBox.Text.Length;
                }
                else
                {
                    // The anchor is read before Text is replaced, so it reflects the user's
                    // selection. For example, with text "abcd", SelectionStart 1, SelectionLength
                    // 2 and the symbol "[^]", the result is "a" + "[^]" + "d" = "a[^]d", and the
                    // anchor 1 + 3 = 4 puts the caret right after the symbol. Any selected text is
                    // replaced.
                    int anchor = textBox.SelectionStart + symbolCaption.Length;
                    textBox.Text = string.Format("{0}{1}{2}"
                        , textBox.Text.Substring(0, textBox.SelectionStart)
                        , symbolCaption
                        , textBox.Text.Substring(textBox.SelectionStart + textBox.SelectionLength));
                    // 使光标停留于插入点和插入文本之间
                    textBox.SelectionStart = anchor;
                }
            }
            else if (this.Target is DevExpress.Xpf.Editors.TextEdit) // TextEdit 类型的目标控件
            {
                // This is the same splice as in the TextBox branch, applied to the DevExpress
                // editor.
                DevExpress.Xpf.Editors.TextEdit textEdit = this.Target as DevExpress.Xpf.Editors.TextEdit;
                if (textEdit.Text == null)
                {
                    textEdit.Text = symbolCaption;
                    textEdit.SelectionStart = textEdit.Text.Length;
                }
                else
                {
                    int anchor = textEdit.SelectionStart + symbolCaption.Length;
                    textEdit.Text = string.Format("{0}{1}{2}"
                        , textEdit.Text.Substring(0, textEdit.SelectionStart)
                        , symbolCaption
                        , textEdit.Text.Substring(textEdit.SelectionStart + textEdit.SelectionLength));
                    // 使光标停留于插入点和插入文本之间
                    textEdit.SelectionStart = anchor;
                }
                // 更新绑定
                System.Windows.Data.BindingExpression be = textEdit.GetBindingExpression(DevExpress.Xpf.Editors.TextEditBase.TextProperty);
                // Pushes the new text to the bound source at once, so the source sees the
                // insertion without waiting for the binding's usual update trigger; an editor with
                // no binding on Text has no expression and is skipped.
                if (be != null)
                {
                    be.UpdateSource();
                }
            }
        }

        /// <summary>
        /// 菜单打开时，让目标控件马上获得焦点，这样可以确保在菜单项被点击时目标控件已经获得焦点。
        /// </summary>
        private void SymbolMenu_Opened(object sender, EventArgs e)
        {
            // With no Target set, opening the menu leaves focus where it is.
            if (this.Target != null)
            {
                this.Target.Focus();
            }
        }

        #endregion Event Handlers
    }

    /// <summary>
    /// SymbolMenu：BarItem布局面板
    /// 不显示 LargeGlyph 和 Glyph
    /// </summary>
    public class BarItemLayoutPanelNoGlyph : BarItemLayoutPanel
    {
        protected override void UpdateGlyph()
        {
            // 不显示 LargeGlyph 和 Glyph
            ShowGlyph = false;

            // ShowGlyph is forced to false before the base update runs, so the base logic works
            // with glyphs hidden for every item laid out by this panel.
            base.UpdateGlyph();
        }
    }
}
