using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using DevExpress.Xpf.Editors;


namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    /// <summary>
    /// SortOrderFieldComboBoxEdit, which supports changes to the SelectedItem using up and down keyboard keys.
    /// </summary>
    internal class SortOrderFieldComboBoxEdit : ComboBoxEditNeedsUpDownKeys
    {
        /// <summary>
        /// Up and Down move only to items whose EnableItem is true, wrapping at either end; every
        /// other key goes to the base control.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                var source = (SortOrderFieldPropertiesList)ItemsSource;
                var selectedItemIndex = source.IndexOf((SortOrderFieldProperties)SelectedItem);
                // If SelectedItem is not in the list, IndexOf gives -1, so this loop is skipped
                // and the wrap loop below scans the whole list from the end.
                for (var i = selectedItemIndex - 1; i >= 0; i--)
                {
                    if (source[i].EnableItem)
                    {
                        ResetEnabledItems(source[i], e);
                        return;
                    }
                }
                // start over if hit first selection
                for (var i = source.Count - 1; i > selectedItemIndex; i--)
                {
                    if (source[i].EnableItem)
                    {
                        ResetEnabledItems(source[i], e);
                        return;
                    }
                }
            }
            else if (e.Key == Key.Down)
            {
                var source = (SortOrderFieldPropertiesList)ItemsSource;
                var selected = (SortOrderFieldProperties)SelectedItem;
                var selectedItemIndex = source.IndexOf(selected);
                // With an index of -1 this scans from the first item, and the wrap loop below then
                // does nothing.
                for (var i = selectedItemIndex + 1; i < source.Count; i++)
                {
                    if (source[i].EnableItem)
                    {
                        ResetEnabledItems(source[i], e);
                        e.Handled = true;
                        return;
                    }
                }
                // start over if hit last selection
                for (var i = 0; i < selectedItemIndex; i++)
                {
                    if (source[i].EnableItem)
                    {
                        ResetEnabledItems(source[i], e);
                        e.Handled = true;
                        return;
                    }
                }
                // Down is consumed even when no other enabled item exists, so the selection stays
                // where it is.
                e.Handled = true;
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }
        }


        /// <summary>
        /// Handles setting the new SelectedItem and marking this event handled.
        /// </summary>
        /// <param name="newSelected">the SortOrderFieldProperties item we are now setting as SelectedItem</param>
        /// <param name="e">the KeyEventArgs for the overridden OnPreviewKeyDown</param>
        private void ResetEnabledItems(SortOrderFieldProperties newSelected, KeyEventArgs e)
        {
            // Setting SelectedItem directly skips disabled entries that the base control would
            // otherwise step onto.
            SelectedItem = newSelected;
            e.Handled = true;
        }
    }
}
