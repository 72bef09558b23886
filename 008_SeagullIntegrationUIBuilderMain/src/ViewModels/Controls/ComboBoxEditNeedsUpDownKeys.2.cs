/*
 * A DevExpress combo box editor whose Up and Down arrows cycle through a list items source,
 * wrapping from the first item to the last and back, and otherwise stepping with the editor's spin
 * behaviour. Sources that are not an IList keep the default key handling.
 */
using System.Collections;
using DevExpress.Xpf.Editors.EditStrategy;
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

            var itemList = (IList)ItemsSource;

            if (e.Key == Key.Up)
            {
                // An item not found in the list gives index -1, so it falls to the spin step
                // rather than wrapping.
                if (itemList.IndexOf(SelectedItem) == 0)
                {
                    SelectedItem = itemList[itemList.Count - 1];
                    e.Handled = true;
                }
                else
                {
                    ((TextEditStrategy)EditStrategy).PerformSpinUp();
                    e.Handled = true;
                }
            }
            else if (e.Key == Key.Down)
            {
                // The Count check matters on an empty list: IndexOf returns -1 and Count - 1 is
                // also -1, so without it itemList[0] would be read.
                if (itemList.Count > 0 && itemList.IndexOf(SelectedItem) == itemList.Count - 1)
                {
                    SelectedItem = itemList[0];
                    e.Handled = true;
                }
                else
                {
                    ((TextEditStrategy)EditStrategy).PerformSpinDown();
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
            // Claims the arrow keys for the editor whatever the base class would decide.
            if (key == Key.Up || key == Key.Down)
            {
                return true;
            }
            return base.NeedsKey(key, modifiers);
        }
    }
}
