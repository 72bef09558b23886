/*
 * Combo box editor for sort order fields whose Up and Down keys skip disabled entries. Each key
 * searches from the selected item toward the list end in its direction, then wraps around from the
 * opposite end, and selects the first item whose EnableItem is set. Other keys go to the base
 * class.
 */
using System.Windows.Input;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    class SortOrderFieldComboBoxEdit : ComboBoxEditNeedsUpDownKeys
    {
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Example: for [A enabled, B disabled, C selected, D disabled], Up checks B then A and
            // selects A, and Down checks D, wraps, and selects A. With no selection the index is
            // -1, so Up takes the last enabled item and Down the first.
            if (e.Key == Key.Up)
            {
                var itemList = (SortOrderFieldPropertiesList)ItemsSource;

                int startIndex = itemList.IndexOf((SortOrderFieldProperties)SelectedItem);
                for (int index = startIndex - 1; index >= 0; index--)
                {
                    var item = itemList[index];
                    if (item.EnableItem)
                    {
                        ResetEnabledItems(item, e); return;
                    }
                }

                for (int index = itemList.Count - 1; index > startIndex; index--)
                {
                    var item = itemList[index];
                    if (item.EnableItem)
                    {
                        ResetEnabledItems(item, e); return;
                    }
                }
            }
            else if (e.Key == Key.Down)
            {
                var itemList = (SortOrderFieldPropertiesList)ItemsSource;
                var selectedItem = (SortOrderFieldProperties)SelectedItem;

                int startIndex = itemList.IndexOf(selectedItem);
                for (int index = startIndex + 1; index < itemList.Count; index++)
                {
                    var item = itemList[index];
                    if (item.EnableItem)
                    {
                        ResetEnabledItems(item, e); return;
                    }
                }

                for (int index = 0; index < startIndex; index++)
                {
                    var item = itemList[index];
                    if (item.EnableItem)
                    {
                        ResetEnabledItems(item, e); return;
                    }
                }
                // Down marks the key handled even when no other enabled item exists. Up in that
                // case leaves it unhandled without calling the base class.
                e.Handled = true;
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }
        }

        private void ResetEnabledItems(SortOrderFieldProperties newSelected, KeyEventArgs e)
        {
            SelectedItem = newSelected;

            e.Handled = true;
        }
    }
}
