/*
 * DevExpress combo box for multiple selection that shows the selected items joined by a separator.
 * When the selection count is larger than the item count minus the custom-item slot, it instead
 * shows the select-all caption if the editor's text equals the first item's value, and blank text
 * otherwise, clearing the separator while doing so.
 */
using DevExpress.Xpf.Editors;
using Seagull.IntegrationUI.Builder.Main.Properties;
using System;
using System.Collections;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
   public class MultipleSelectCombo : ComboBoxEdit
   {
      string _defaultSeparatorString = ";";

      public MultipleSelectCombo()
      {
         CustomDisplayText += OnCustomDisplayText;
         DisplaySelectAll = Properties.Resources.ScheduledEventIntegration_SelectAll;
      }

      public string DisplaySelectAll { get; set; }
      /// <summary>
      /// Counts by walking the enumerator, because a plain IEnumerable has no Count.
      /// </summary>
      int GetItemCounts(object obj)
      {
         var collection = (IEnumerable)obj;
         int count = 0;
         var i = collection.GetEnumerator();
         while(i.MoveNext())
         {
            count++;
         }
         i.Reset();
         return count;
      }

      void OnCustomDisplayText(Object sender, CustomDisplayTextEventArgs e)
      {
         var editor = sender as ComboBoxEdit;
         var selectedValues = editor.EditValue;
         var itemsSource = editor.ItemsSource;
         if(editor.DataContext == null || selectedValues == null || itemsSource == null)
         {
            return;
         }
         // The actual value of ShowCustomItems is true... if it is false, no need to remove 1 item which is used for custom item
         var showCustomItemIndex = (editor.ShowCustomItems == null || editor.ShowCustomItems == true) ? 1 : 0;
         var selectedValuesCount = GetItemCounts(selectedValues);
         var itemsSourceCount = GetItemCounts(itemsSource) - showCustomItemIndex;
         if(selectedValuesCount > itemsSourceCount)
         {
            // The items source is assumed to be an IDictionary here, and only its first value is
            // compared with the display text.
            var i = ((IDictionary)itemsSource).Values.GetEnumerator();
            i.MoveNext();
            if((String)i.Current == e.DisplayText)
            {
               e.DisplayText = this.DisplaySelectAll;
            }
            else
            {
               e.DisplayText = String.Empty;
            }
            e.Handled = true;
            editor.SeparatorString = String.Empty;
            i.Reset();
         }
         else
         {
            editor.SeparatorString = _defaultSeparatorString;
         }
      }
   }
}
