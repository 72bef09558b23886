// Stand-in for DevExpress WPF: DevExpress.Xpf.Editors.EditStrategy and .Helpers, how an editor turns typed text and keys into its edit value.
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors.Helpers;

namespace DevExpress.Xpf.Editors.EditStrategy
{
    /// <summary>Works an editor's input into its edit value.</summary>
    public class EditStrategyBase
    {
        public EditStrategyBase(BaseEdit editor)
        {
            Editor = editor;
        }

        protected BaseEdit Editor { get; private set; }
    }

    /// <summary>Text editors: typed text becomes the edit value (converted to EditValueType when set).</summary>
    public class TextEditStrategy : EditStrategyBase
    {
        public TextEditStrategy(TextEditBase editor)
            : base(editor)
        {
        }

        private new TextEditBase Editor
        {
            get { return (TextEditBase)base.Editor; }
        }

        /// <summary>The text box of the editor's template, when it has one.</summary>
        protected TextBox EditBox
        {
            get { return Editor.EditCore as TextBox; }
        }

        public string GetEditText()
        {
            return Editor.Text ?? string.Empty;
        }

        public virtual void ProcessChangeText(string text)
        {
            object value = text;
            if (Editor.EditValueType != null && text.Length > 0)
            {
                try
                {
                    value = Convert.ChangeType(text, Editor.EditValueType);
                }
                catch (FormatException)
                {
                }
            }
            Editor.EditValue = value;
        }

        /// <summary>Spin up: raises SpinUpClick of the editor's spin buttons.</summary>
        public virtual void PerformSpinUp()
        {
            Spin(true);
        }

        public virtual void PerformSpinDown()
        {
            Spin(false);
        }

        private void Spin(bool up)
        {
            var buttonEdit = Editor as ButtonEdit;
            if (buttonEdit != null)
            {
                foreach (var spin in buttonEdit.Buttons.OfType<SpinButtonInfo>())
                    spin.RaiseSpin(Editor, up);
            }
        }
    }

    /// <summary>Spin editors: spinning steps the value by the increment.</summary>
    public class SpinEditStrategy : TextEditStrategy
    {
        public SpinEditStrategy(SpinEdit editor)
            : base(editor)
        {
        }

        public override void PerformSpinUp()
        {
            var editor = (SpinEdit)Editor;
            editor.Value += editor.Increment;
        }

        public override void PerformSpinDown()
        {
            var editor = (SpinEdit)Editor;
            editor.Value -= editor.Increment;
        }
    }

    /// <summary>
    /// Lookup editors: typed text selects the item whose text it is (or, with AutoComplete, starts), spinning
    /// moves the selection. Text matching no item goes to ProcessNewValue and, unhandled, becomes an editable item.
    /// </summary>
    public class LookUpEditStrategy : TextEditStrategy
    {
        public LookUpEditStrategy(LookUpEditBase editor)
            : base(editor)
        {
            SelectorUpdater = new SelectorUpdater(editor);
        }

        private new LookUpEditBase Editor
        {
            get { return (LookUpEditBase)base.Editor; }
        }

        protected SelectorUpdater SelectorUpdater { get; private set; }

        /// <summary>True while the typed text is taken only from the items.</summary>
        protected bool IsInLookUpMode
        {
            get { return !Editor.IsTextEditable; }
        }

        protected bool CanProcessAutoSearchText
        {
            get { return Editor.AutoComplete && Editor.IsTextEditable && !Editor.IsReadOnly; }
        }

        /// <summary>The text typed so far for autocompletion.</summary>
        protected string AutoSearchText
        {
            get { return GetEditText().Substring(0, Math.Min(Editor.SelectionStart, GetEditText().Length)); }
        }

        public override void ProcessChangeText(string text)
        {
            var items = Editor.ItemList;
            int index = -1;
            for (int i = 0; i < items.Count && index < 0; i++)
            {
                string itemText = Editor.GetItemText(items[i]);
                if (string.Equals(itemText, text, StringComparison.CurrentCultureIgnoreCase)
                    || (CanProcessAutoSearchText && text.Length > 0 && itemText.StartsWith(text, StringComparison.CurrentCultureIgnoreCase)))
                    index = i;
            }
            if (index >= 0)
            {
                Editor.EditValue = SelectorUpdater.GetEditValueFromSelectedIndex(index);
                return;
            }
            if (text.Length == 0 || Editor.RaiseProcessNewValue(text))
                return;
            object item = CreateEditableItem(index, text);
            var editable = item as LookUpEditableItem;
            Editor.EditValue = editable != null ? editable.EditValue : item;
        }

        /// <summary>The value kept for text that matches no item; by default the text itself.</summary>
        protected virtual object CreateEditableItem(int index, string editText)
        {
            return IsInLookUpMode ? null : new LookUpEditableItem { DisplayValue = editText, EditValue = editText };
        }

        /// <summary>Keys while autocompleting: Delete and Backspace drop the completed part of the text.</summary>
        public virtual void ProcessAutoCompleteNavKey(KeyEventArgs e)
        {
            if (!CanProcessAutoSearchText || (e.Key != Key.Back && e.Key != Key.Delete))
                return;
            ProcessChangeText(AutoSearchText);
            e.Handled = true;
        }

        public override void PerformSpinUp()
        {
            if (Editor.SelectedIndex > 0)
                Editor.SelectedIndex--;
        }

        public override void PerformSpinDown()
        {
            if (Editor.SelectedIndex < Editor.ItemList.Count - 1)
                Editor.SelectedIndex++;
        }
    }

    public class ComboBoxEditStrategy : LookUpEditStrategy
    {
        public ComboBoxEditStrategy(ComboBoxEdit editor)
            : base(editor)
        {
        }
    }
}

namespace DevExpress.Xpf.Editors.Helpers
{
    /// <summary>Maps a lookup editor's item positions to edit values.</summary>
    public class SelectorUpdater
    {
        private readonly LookUpEditBase _editor;

        public SelectorUpdater(LookUpEditBase editor)
        {
            _editor = editor;
        }

        public object GetEditValueFromSelectedIndex(int index)
        {
            var items = _editor.ItemList;
            return index >= 0 && index < items.Count ? _editor.GetItemValue(items[index]) : null;
        }
    }

    /// <summary>The modifier keys held during a key event.</summary>
    public static class ModifierKeysHelper
    {
        public static ModifierKeys GetKeyboardModifiers(KeyEventArgs e)
        {
            return e.KeyboardDevice.Modifiers;
        }

        public static bool IsAltPressed(ModifierKeys modifiers)
        {
            return (modifiers & ModifierKeys.Alt) != 0;
        }

        public static bool IsShiftPressed(ModifierKeys modifiers)
        {
            return (modifiers & ModifierKeys.Shift) != 0;
        }
    }

    /// <summary>A value typed into a lookup editor that is not among its items.</summary>
    public class LookUpEditableItem
    {
        public object DisplayValue { get; set; }

        public object EditValue { get; set; }

        public override string ToString()
        {
            return Convert.ToString(DisplayValue);
        }
    }
}
