/*
 * Combo box edit that shows a "select all" caption in place of the joined item list when every
 * item is chosen. OnCustomDisplayText compares the number of selected values with the number of
 * items, leaving out the one custom item that the editor adds when custom items are shown. In the
 * all-chosen case it replaces the text and blanks the separator. Otherwise it restores the ";"
 * separator.
 */
using System.Collections;
using DevExpress.Xpf.Editors;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// usage:<c:MultipleSelectCombo Margin="10 0 0 0" DisplaySelectAll="{x:Static p:Resources.ScheduledEventIntegration_SelectAll}"/>
    /// <c:MultipleSelectCombo.EditValue>
    ///      <x:Array Type="{x:Type System:String}">
    ///          <System:String>Test1</System:String>
    ///          <System:String>Test2</System:String>
    ///      </x:Array>
    /// </c:MultipleSelectCombo.EditValue>
    /// <c:MultipleSelectCombo.ItemsSource>
    ///      <dxe:ListBoxEditItemsSourceGenerator ValueMember="Key" DisplayMember="Value" GenerateCustomItems="True" CustomItemsPosition="Top">
    ///         <dxe:ListBoxEditItemsSourceGenerator.ItemsSource>
    ///             <x:Array Type="{x:Type System:String}">
    ///                 <System:String>Test1</System:String>
    ///                 <System:String>Test2</System:String>
    ///            </x:Array>
    ///         </dxe:ListBoxEditItemsSourceGenerator.ItemsSource>
    ///      </dxe:ListBoxEditItemsSourceGenerator>
    ///  </c:MultipleSelectCombo.ItemsSource>
    ///  </c:MultipleSelectCombo>
    /// </summary>
    public class MultipleSelectCombo : ComboBoxEdit
    {
        private string _defaultSeparatorString = ";";

        public MultipleSelectCombo()
        {
            CustomDisplayText += OnCustomDisplayText;
            DisplaySelectAll = Properties.Resources.ScheduledEventIntegration_SelectAll;
        }

        public string DisplaySelectAll { get; set; }

        /// <summary>
        /// Counts items by walking the enumerator, since the argument is only known to be an
        /// IEnumerable. Reset is called afterwards.
        /// </summary>
        int GetItemCounts(object obj)
        {
            IEnumerable list = (IEnumerable) obj;
            int count = 0;
            var enumerator = list.GetEnumerator();
            while (enumerator.MoveNext())
            {
                count++;
            }
            enumerator.Reset();
            return count;
        }

        void OnCustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            var comboBoxEdit = sender as ComboBoxEdit;
            var selectedDatas = comboBoxEdit.EditValue;
            var allDatas = comboBoxEdit.ItemsSource;

            // EditValue not inited yet. BaseEdit.IsInitializing == false.
            if (comboBoxEdit.DataContext == null || selectedDatas == null || allDatas == null)
            {
                return;
            }
            
            //Note: Because CustomItem will increase a item.
            int showCustomItemsCount = (bool)(comboBoxEdit.ShowCustomItems ?? true) ? 1 : 0;

            // Example: three items with custom items shown gives a threshold of 3 - 1 = 2, so
            // three selected values take the all-chosen branch.
            if (GetItemCounts(selectedDatas) > GetItemCounts(allDatas) - showCustomItemsCount)
            {
                // ItemsSource is read as an IDictionary here. Its first Value is compared with the
                // current text to pick between the select-all caption and an empty string.
                var enumerator = ((IDictionary)allDatas).Values.GetEnumerator();
                enumerator.MoveNext();
                if ((string)enumerator.Current == e.DisplayText)
                {
                    e.DisplayText = DisplaySelectAll;
                }
                else
                {
                    e.DisplayText = string.Empty;
                }

                e.Handled = true;
                // The separator is blanked only in this branch and is set back to ";" in the
                // other, so the display follows each change of selection.
                comboBoxEdit.SeparatorString = string.Empty;
                enumerator.Reset();
            }
            else
            {
                comboBoxEdit.SeparatorString = _defaultSeparatorString;
            }
        }
    }
}
