/*
 * Start view with pinned and unpinned item lists that never keep a selection: each list clears its
 * own selection right after it changes.
 */
using System.Windows;
using System.Windows.Controls;
using Seagull.Framework.Extensions;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.Wpf.Core.Extensions;
using Seagull.Wpf.Mvvm;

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
            // Hooked after InitializeComponent, since the named lists exist only from then on.
            UnPinnedItems.SelectionChanged += new SelectionChangedEventHandler(UnPinnedItems_SelectionChanged);
            PinnedItems.SelectionChanged += new SelectionChangedEventHandler(PinnedItems_SelectionChanged);

        }

        void PinnedItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Resetting the selection raises SelectionChanged once more; that nested call finds
            // nothing selected and stops.
            PinnedItems.SelectedIndex = -1;
            PinnedItems.SelectedItem = null;
        }

        void UnPinnedItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UnPinnedItems.SelectedIndex = -1;
            UnPinnedItems.SelectedItem = null;
        }
    }
}
