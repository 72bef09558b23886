/*
 * Code-behind for the recent-start view with pinned and unpinned item lists. Each list clears its
 * selection as soon as one is made, so neither list keeps a selected item.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views
{
    /// <summary>
    /// Interaction logic for RecentStartView.xaml
    /// </summary>
    public partial class RecentStartView : UserControl
    {
        public RecentStartView()
        {
            InitializeComponent();

            UnPinnedItems.SelectionChanged += UnPinnedItems_SelectionChanged;
            PinnedItems.SelectionChanged += PinnedItems_SelectionChanged;
        }

        private void PinnedItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both the index and the item are reset so no selection is left on the list.
            this.PinnedItems.SelectedIndex = -1;
            this.PinnedItems.SelectedItem = null;
        }

        private void UnPinnedItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.UnPinnedItems.SelectedIndex = -1;
            this.UnPinnedItems.SelectedItem = null;
        }
    }
}
