namespace Seagull.Data.Configuration.Utility
{
    using System;
    using System.Collections.Generic;
    using System.Windows;

    using DevExpress.Xpf.Core.Native;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Editors.Filtering;
    using DevExpress.Xpf.Editors.Settings;

    using Seagull.Data.Configuration.Components.ViewModels;
    using Seagull.Data.Configuration.Interfaces;

    /// <summary>   A DevExpress filter column helper. </summary>
    internal class DxFilterColumnHelper
    {
        /// <summary>   A list of items. </summary>
        private readonly List<object> _currentItemList = new List<object>();

        /// <summary>   Name of the new prompt. </summary>
        private string _newPromptName;
        /// <summary>   Name of the removed prompt. </summary>
        private string _removedPromptName;

        /// <summary>   True if combo updated. </summary>
        private bool _comboUpdated;

        /// <summary>   Initializes a new instance of the <see cref="DxFilterColumnHelper"/> class. </summary>
        /// <param name="node">     The node. </param>
        /// <param name="provider"> The provider. </param>
        public DxFilterColumnHelper(ClauseNode node, IDxFilterControlPromptProvider provider)
        {
            EditSettings = new ComboBoxEditSettings();
            Node = node;
            // The column name is captured once here, and the behavior compares it against the
            // node's current column to detect a reused clause node.
            ColumnName = node.FirstOperand.PropertyName;
            ValueProvider = provider;
        }

        /// <summary>   Gets the name of the column. </summary>
        public string ColumnName { get; private set; }

        /// <summary>   Gets the edit settings. </summary>
        public ComboBoxEditSettings EditSettings { get; private set; }

        /// <summary>   Gets the node. </summary>
        public ClauseNode Node { get; private set; }

        /// <summary>   Gets the provider of the values for this column</summary>
        public IDxFilterControlPromptProvider ValueProvider { get; private set; }

        /// <summary>   Gets the selected value of this column editor. </summary>
        /// <param name="currentNode">  The current node. </param>
        /// <returns>   The selected value of the current filter column. </returns>
        public static string GetSelectedValue(ClauseNode currentNode)
        {
            if (currentNode == null)
            {
                return null;
            }

            // The combo box editor lives in a popup, that is created and destroyed each time. 
            var nodeVisual = (FrameworkElement)currentNode.VisualNode;
            // The search runs on every call because the combo is rebuilt with its popup, so a
            // reference kept from an earlier call may no longer be shown.
            var combo = LayoutHelper.FindElementByType(nodeVisual, typeof(ComboBoxEdit)) as ComboBoxEdit;
            if (combo == null || combo.EditValue == null)
            {
                return null;
            }

            return combo.EditValue.ToString();
        }

        /// <summary>   Creates the editors. </summary>
        public void CreateEditors()
        {
            if (EditSettings == null || ValueProvider == null || Node == null)
            {
                return;
            }

            var values = ValueProvider.GetColumnValues(ColumnName);
            // With no values the items source stays unset, so a later AddQueryPrompt starts a new
            // list holding only that prompt.
            if (values == null || values.Count == 0)
            {
                return;
            }

            var list = new object[values.Count];
            int i = 0;
            foreach (var value in values)
            {
                if (value is DateTime)
                {
                    // Used for dates, so DevExpress grabs the date picker and ignores the list of values.
                    list[i++] = new DxDateItemViewModel(value);
                }
                else
                {
                    list[i++] = value;
                }
            }

            // The whole source is replaced, so any prompt inserted before this call is dropped.
            EditSettings.ItemsSource = list;
        }

        /// <summary>   Adds a query prompt to the list of available values for this filter. </summary>
        /// <param name="promptName">   Name of the prompt. </param>
        public void AddQueryPrompt(string promptName)
        {
            if (EditSettings == null)
            {
                return;
            }

            // Anything that is not an object array, null included, is replaced by a one-item list
            // holding the prompt.
            var items = EditSettings.ItemsSource as object[];
            if (items == null)
            {
                EditSettings.ItemsSource = new object[] { promptName };
                return;
            }

            // The shared scratch list is refilled from the items source on each call, so it always
            // mirrors what the combo shows.
            _currentItemList.Clear();
            _currentItemList.AddRange(items);
            // A prompt already present is not added twice; matching uses object equality.
            if (_currentItemList.Contains(promptName))
            {
                return;
            }

            int i;
            // The loop stops at the first null, blank or non-"?" item. Example: adding "?c" to
            // ["?a", "?b", "x"] inserts at index 2, giving ["?a", "?b", "?c", "x"].
            for (i = 0; i < _currentItemList.Count; i++)
            {
                // Query prompts come first in the list; they start with a question mark.
                if (_currentItemList[i] == null ||
                    string.IsNullOrWhiteSpace(_currentItemList[i].ToString()) ||
                    !_currentItemList[i].ToString().StartsWith("?"))
                {
                    break;
                }
            }

            _currentItemList.Insert(i, promptName);
            // A new array is assigned so the settings see a new items source instead of a changed
            // one.
            EditSettings.ItemsSource = _currentItemList.ToArray();
        }

        /// <summary>   Rename a query prompt. </summary>
        /// <param name="oldName">  The old name. </param>
        /// <param name="newName">  The new name. </param>
        public void RenameQueryPrompt(string oldName, string newName)
        {
            // Blank names are ignored, so a prompt can never be renamed to or from a blank name.
            if (EditSettings == null || string.IsNullOrWhiteSpace(oldName) || string.IsNullOrWhiteSpace(newName))
            {
                return;
            }

            var items = EditSettings.ItemsSource as object[];
            if (items == null)
            {
                return;
            }

            _currentItemList.Clear();
            _currentItemList.AddRange(items);
            // Only the first matching entry is renamed, and it keeps its position in the list.
            int i = _currentItemList.IndexOf(oldName);
            if (i == -1)
            {
                return;
            }

            // Replace the name on the local list.
            _currentItemList.RemoveAt(i);
            _currentItemList.Insert(i, newName);

            // Update the items source.
            EditSettings.ItemsSource = _currentItemList.ToArray();

            // Replace the value in the filter -> DevExpress and CoreData are still not in sync.
            RenameEditValue(oldName, newName);
        }

        /// <summary>   Removes a query prompt. </summary>
        /// <param name="promptName">   Name of the prompt. </param>
        public void RemoveQueryPrompt(string promptName)
        {
            if (EditSettings == null || string.IsNullOrWhiteSpace(promptName))
            {
                return;
            }

            var items = EditSettings.ItemsSource as object[];
            if (items == null)
            {
                return;
            }

            _currentItemList.Clear();
            _currentItemList.AddRange(items);
            int i = _currentItemList.IndexOf(promptName);
            if (i == -1)
            {
                return;
            }

            _currentItemList.RemoveAt(i);
            EditSettings.ItemsSource = _currentItemList.ToArray();
            // The name goes into a field because the ForEachElement callback receives only the
            // element.
            _removedPromptName = promptName;

            // Replace the field with the removed value.  By default we use the first item on the list.
            LayoutHelper.ForEachElement((FrameworkElement)Node.VisualNode, RemovePromptFromCombo);
        }

        /// <summary>   Select a query prompt. </summary>
        /// <param name="itemName"> Name of the item. </param>
        public void SelectQueryPrompt(string itemName)
        {
            if (Node == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(itemName))
            {
                return;
            }

            // These fields feed the callback, and clearing the flag means only the first active
            // combo found is changed.
            _newPromptName = itemName;
            _comboUpdated = false;
            LayoutHelper.ForEachElement((FrameworkElement)Node.VisualNode, SelectPromptInActiveCombo);
        }

        /// <summary>   Select prompt in combo if this is the active editor. </summary>
        /// <param name="element">  The element. </param>
        private void SelectPromptInActiveCombo(FrameworkElement element)
        {
            // Once one combo has been set, every later element in the walk is skipped.
            if (_comboUpdated)
            {
                return;
            }

            var combo = element as ComboBoxEdit;
            // Only the combo currently in edit mode receives the prompt.
            if (combo == null || !combo.IsEditorActive)
            {
                return;
            }

            combo.EditValue = _newPromptName;
            _comboUpdated = true;

            // DevExpress doesn't call CommitData for popup comboboxes.
            var inplaceEditor = LayoutHelper.FindParentObject<InplaceFilterEditor>(combo);
            // Inside an in-place filter editor the value is committed; otherwise the combo is
            // treated as a popup and closed.
            if (inplaceEditor == null)
            {
                combo.ClosePopup();
            }
            else
            {
                // Must do this to get events fired for selected item changing.
                inplaceEditor.CommitEditor(true);
            }
        }

        /// <summary>   Search for and rename the edit value. </summary>
        /// <param name="oldName">  The old name. </param>
        /// <param name="newName">  The new name. </param>
        private void RenameEditValue(string oldName, string newName)
        {
            var nodeVisual = (FrameworkElement)Node.VisualNode;
            var combo = LayoutHelper.FindElementByType(nodeVisual, typeof(ComboBoxEdit)) as ComboBoxEdit;
            if (combo == null)
            {
                return;
            }

            // A combo that shows any other value keeps it, so only a selection of the old name is
            // renamed.
            if (combo.EditValue == null || combo.EditValue.ToString() != oldName)
            {
                return;
            }

            this.ReplaceComboBoxEditValue(combo, newName);
        }

        /// <summary>   Remove prompt from combo box. </summary>
        /// <param name="element">  The element. </param>
        private void RemovePromptFromCombo(FrameworkElement element)
        {
            if (element == null)
            {
                return;
            }

            var combo = element as ComboBoxEdit;
            if (combo == null || _currentItemList == null || combo.EditValue == null ||
                combo.EditValue.ToString() != _removedPromptName)
            {
                return;
            }

            // The fallback is the first remaining item if it is a string. A non-string first item
            // gives null, which leaves the combo unchanged, and an empty list gives an empty
            // string. Example: removing "?a" from ["?a", "?b", "x"] selects "?b".
            ReplaceComboBoxEditValue(combo, _currentItemList.Count > 0 ? _currentItemList[0] as string : string.Empty);
        }

        /// <summary>   Replace combo box edit value. </summary>
        /// <param name="combo">    The combo box. </param>
        /// <param name="newValue"> The new value. </param>
        private void ReplaceComboBoxEditValue(ComboBoxEdit combo, string newValue)
        {
            // A null value leaves the combo untouched, such as when the first remaining item is
            // not a string.
            if (combo == null || newValue == null)
            {
                return;
            }

            combo.EditMode = EditMode.InplaceActive;
            combo.EditValue = newValue;

            // DevExpress doesn't call CommitData for popup comboboxes.
            var inplaceEditor = LayoutHelper.FindParentObject<InplaceFilterEditor>(combo);
            if (inplaceEditor != null)
            {
                // Must do this to get events fired for selected item changing.
                inplaceEditor.CommitEditor(true);
            }
            else
            {
                combo.ClosePopup();
            }
        }
    }
}
