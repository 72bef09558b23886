/*
 * Code-behind for the recent-items backstage view. It keeps the pinned and unpinned lists from
 * holding a selection: each list's SelectionChanged handler clears the selection as soon as one is
 * made.
 */
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views
{
    /// <summary>
    /// Interaction logic for RecentBackstageView.xaml
    /// </summary>
    public partial class RecentBackstageView : UserControl
    {
        public RecentBackstageView()
        {
            InitializeComponent();
            this.UnPinnedItems.SelectionChanged += new SelectionChangedEventHandler(UnPinnedItems_SelectionChanged);
            this.PinnedItems.SelectionChanged += new SelectionChangedEventHandler(PinnedItems_SelectionChanged);
        }

        void PinnedItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing raises SelectionChanged once more. On that pass the selection is already
            // empty, so nothing changes and the handler does not loop.
            this.PinnedItems.SelectedIndex = -1;
            this.PinnedItems.SelectedItem = null;
        }

        void UnPinnedItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.UnPinnedItems.SelectedIndex = -1;
            this.UnPinnedItems.SelectedItem = null;
        }
    }
}
