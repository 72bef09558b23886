/*
 * A DevExpress ComboBoxEdit that claims the Up and Down keys. When ItemsSource is an IList, these
 * keys wrap the selection around the ends of the list and spin through the edit strategy
 * everywhere else. Any other kind of source keeps the base key handling.
 */
using System.Collections;
using System.Windows.Input;
using DevExpress.Xpf.Editors;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    class ComboBoxEditNeedsUpDownKeys : ComboBoxEdit
    {
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (!(ItemsSource is IList))
            {
                base.OnPreviewKeyDown(e);
                return;
            }

            IList list = (IList)ItemsSource;
            if (e.Key == Key.Up)
            {
                // With three items, Up on index 0 selects index 2. An empty list or an item not
                // found in the list gives IndexOf -1, so those cases spin instead.
                if (list.IndexOf(SelectedItem) == 0)
                {
                    SelectedItem = list[list.Count - 1];
                    e.Handled = true;
                }
                else
                {
                    EditStrategy.PerformSpinUp();
                    e.Handled = true;
                }
            }
            else if (e.Key == Key.Down)
            {
                // Count is checked because an empty list makes both IndexOf and Count - 1 equal
                // -1, and list[0] would then throw.
                if (list.Count > 0 && list.IndexOf(SelectedItem) == list.Count - 1)
                {
                    SelectedItem = list[0];
                    e.Handled = true;
                }
                else
                {
                    EditStrategy.PerformSpinDown();
                    e.Handled = true;
                }
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }
        }

        protected override bool NeedsKey(Key key, ModifierKeys modifiers)
        {
            // Reporting these keys as needed lets the editor receive them, so the handling in
            // OnPreviewKeyDown above can act on them.
            if (key == Key.Up || key == Key.Down)
            {
                return true;
            }
            return base.NeedsKey(key, modifiers);
        }
    }
}
