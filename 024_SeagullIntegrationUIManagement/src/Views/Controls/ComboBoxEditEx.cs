using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.EditStrategy;
using DevExpress.Xpf.Editors.Helpers;

namespace Seagull.IntegrationUI.Management.Views.Controls
{
    /// <summary>
    /// This class fixes the behaviour of the backspace character when in autocomplete mode. When the editor
    /// contains a value, you can highlight some of the text and press backspace to quickly clear the field, 
    /// causing all the suggestions to appear. This class adds a similar behaviour when backspacing
    /// directly into an autocomplete selection. Anything from the selection point onwards gets dropped.
    /// </summary>
    public class ComboBoxEditEx : ComboBoxEdit
    {
        /// <summary>
        /// Swaps in the strategy below. Everything else is the stock ComboBoxEdit.
        /// </summary>
        protected override EditStrategyBase CreateEditStrategy()
        {
            return new ComboBoxEditFixedStrategy(this);
        }
    }

    public class ComboBoxEditFixedStrategy : ComboBoxEditStrategy
    {
        private ComboBoxEdit Editor
        {
            get { return base.Editor as ComboBoxEdit; }
        }
        /// <summary>
        /// Locked only while ProcessChangeText runs for a backspace, so CreateEditableItem can tell
        /// those calls apart from others.
        /// </summary>
        private Locker ProcessBackspaceLocker { get; set; }

        public ComboBoxEditFixedStrategy(ComboBoxEdit editor)
            : base(editor)
        {
            ProcessBackspaceLocker = new Locker();
        }

        protected override object CreateEditableItem(int index, string editText)
        {
            // Can't only do this on the lock, because if the base method gets called to create a new editable item
            // at any point in time, it causes the process to revert back to the default control behaviour, meaning
            // you get the overreaching backspace behaviour. So we must recreate the item using logic stolen/copied
            // from DX.
            if ((bool) ProcessBackspaceLocker)
            {
                // From source: When IsTextEditable == True, LookUpModeSetting == LookUpMode.LookUpList (default value) and the property Text is set to a value, 
                // that isn't contained in the item collection, the LookUp strategy creates an editable item. We can't recreate this object since the 
                // ListSourceUpdater.CreateEditableItem method is protected and the behaviour depends on internal implementation where no virtual
                // methods are used. We will emulate such behaviour.
                if (!IsInLookUpMode)
                {
                    return new LookUpEditableItem {DisplayValue = editText, EditValue = editText};
                }

                // From source: this happens when IsTextEditable == True, LookUpModeSetting == LookUpMode.LookUpList (default value) and
                // FilteredItemsSource doesn't contain such validated text. In this case we create an item like in "DisplayText,Text,Value" mode.
                // This is because the regular 'EditableItem' value can't be used since it's a struct, not a class.
                object editValue = index > -1 
                    ? SelectorUpdater.GetEditValueFromSelectedIndex(index) 
                    : Editor.EditValue;

                // editValue is the chosen item's value when index is 0 or more, and the editor's
                // current value when index is -1.
                return new LookUpEditableItem {DisplayValue = editText, EditValue = editValue};
            }

            // default creation
            return base.CreateEditableItem(index, editText);
        }

        /// <summary>
        /// Only backspace with the caret past the start is taken over here. Other keys, and
        /// backspace at position 0, go to the base. Both branches mark the key handled so the base
        /// does not remove a further character.
        /// </summary>
        public override void ProcessAutoCompleteNavKey(KeyEventArgs e)
        {
            // From source: No predicate function - this part of the code is executed when a user press 'DEL' (or hit 'BackSpace') key.
            // We need it to prevent text removal (in mask scenario) and autocomplete functionality violation.
            if (!CanProcessAutoSearchText || AutoSearchText == string.Empty || EditBox == null)
            {
                return;
            }

            if (Editor.SelectionStart > 0 && e.Key == Key.Back)
            {
                // Remove all of the selection when backspacing, rather than just one character.
                if (IsInAutoCompleteSelection())
                {
                    // Taking this from source to try match the known behaviour.
                    var text = EditBox.Text.Substring(0, Math.Min(EditBox.SelectionStart, EditBox.Text.Length));

                    // For example, with "srv" typed and "01.corp" autocompleted and selected,
                    // SelectionStart is 3, so one press leaves "srv".
                    ProcessBackspaceLocker.DoLockedAction(() =>
                    {
                        ProcessChangeText(text);
                    });

                    e.Handled = true;
                    return;
                }
                
                // If we're not actively autocompleting, do the inverse and normally behave like a
                // backspace, only one character at a time.
                {
                    // Taking this from source to try match the known behaviour.
                    var text = EditBox.Text.Substring(0, Math.Max(EditBox.SelectionStart - 1, 0));

                    // Without an autocomplete selection this drops one character before the caret
                    // and everything after it. For example, the caret at 3 in "srv01" gives "sr".
                    ProcessBackspaceLocker.DoLockedAction(() =>
                    {
                        ProcessChangeText(text);
                    });
                }

                e.Handled = true;
                return;
            }

            base.ProcessAutoCompleteNavKey(e);
        }

        /// <summary>
        /// The way the defaut DX implementation expects the cursor it to be at index 0 always
        /// when autocompleting.
        /// </summary>
        private bool IsInAutoCompleteSelection()
        {
            // True only when a selection runs to the end of the text, as autocomplete leaves it. A
            // selection in the middle falls to the one-character branch.
            return Editor.SelectionLength > 0 &&
                   Editor.SelectionStart + Editor.SelectionLength == GetEditText().Length;
        }
    }
}
