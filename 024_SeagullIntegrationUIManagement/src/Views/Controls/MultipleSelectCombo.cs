/*
 * ComboBoxEdit for multiple selection whose display text changes once the selection covers the
 * whole item list. Its CustomDisplayText handler compares the number of selected items with the
 * number of source items. When every item is selected, it shows DisplaySelectAll in place of the
 * first item's text, shows nothing in place of the others, and clears the separator; otherwise it
 * restores ";".
 */
using System.Collections;
using DevExpress.Xpf.Editors;

using Seagull.IntegrationUI.Management.Properties;

namespace Seagull.IntegrationUI.Management.Views.Controls
{
    public class MultipleSelectCombo : ComboBoxEdit
    {
        private string _defaultSeparatorString = ";";
        
        public MultipleSelectCombo()
        {
            this.CustomDisplayText += OnCustomDisplayText;
            DisplaySelectAll = Properties.Resources.Deployment_ScheduleOption_SelectAll;
        }

        public string DisplaySelectAll { get; set; }

        /// <summary>
        /// Counts by enumerating, so it works on any IEnumerable; the Reset afterwards rewinds the
        /// same enumerator.
        /// </summary>
        private int GetItemCounts(object obj)
        {
            var enumerable = (IEnumerable)obj;
            int count = 0;
            IEnumerator enumerator = enumerable.GetEnumerator();
            while (enumerator.MoveNext())
            {
                count++;
            }
            enumerator.Reset();
            return count;
        }

        private void OnCustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            var control = sender as ComboBoxEdit;

            var selectedItems = control.EditValue;
            var itemsSource = control.ItemsSource;

            // Does nothing until there is a data context, a selection and an item source, leaving
            // the default text.
            if (control.DataContext == null 
                || selectedItems == null 
                || itemsSource == null)
            {
                return;
            }

            var showCustomItems = control.ShowCustomItems;
            // With custom items shown the threshold drops by one. With 7 source items, 7 selected
            // pass either way (7 > 6 when shown, 7 > 7 fails when not); without custom items, 8
            // would be needed.
            int customItemOn = (showCustomItems == false) ? 0 : 1;

            if (GetItemCounts(selectedItems) > GetItemCounts(itemsSource) - customItemOn)
            {
                // The item source is treated as a dictionary, and its first value is taken as the
                // reference text.
                var itemSource = ((IDictionary) itemsSource).Values;

                var enumerator = itemSource.GetEnumerator();
                enumerator.MoveNext();

                // Only the text matching the first value becomes DisplaySelectAll; every other
                // part is blanked, so just the "select all" label remains.
                if ((string)enumerator.Current == e.DisplayText)
                {
                    e.DisplayText = DisplaySelectAll;
                }
                else
                {
                    e.DisplayText = string.Empty;
                }

                e.Handled = true;
                // The separator is cleared so the blanked parts leave no stray ";" between them.
                control.SeparatorString = string.Empty;

                enumerator.Reset();
            }
            else
            {
                control.SeparatorString = _defaultSeparatorString;
            }

        }
    }
}
