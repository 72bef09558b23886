/*
 * Code-behind for the recent-items backstage view. The pinned and unpinned lists never keep a
 * selection, because each list's SelectionChanged handler immediately clears it.
 */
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
			this.InitializeComponent();

			UnPinnedItems.SelectionChanged += UnPinnedItems_SelectionChanged;
			PinnedItems.SelectionChanged += PinnedItems_SelectionChanged;
		}

		private void PinnedItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Clearing the selection raises SelectionChanged again, but by then nothing is
			// selected, so this handler's second run changes nothing.
			PinnedItems.SelectedIndex = -1;
			PinnedItems.SelectedItem = null;
		}

		private void UnPinnedItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			UnPinnedItems.SelectedIndex = -1;
			UnPinnedItems.SelectedItem = null;
		}
    }
}
