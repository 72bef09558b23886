namespace Seagull.Administration.Module.Security.Views {
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Ink;
	using System.Windows.Media.Animation;
	using System.Collections.ObjectModel;
	using System.Linq;
	using Seagull.Administration.Module.Security.ViewModels;

	/// <summary>
	/// Interaction logic for UserSearchView.xaml
	/// </summary>
	public partial class UserSearchView : UserControl {
		/// <summary>
		/// Named XAML elements bind to view-model members through Caliburn.Micro naming
		/// conventions.
		/// </summary>
		public UserSearchView() {
			this.InitializeComponent();
		}

		/// <summary>
		/// A list's selection cannot be bound, so each change of it becomes the view model's
		/// SelectedResults, the accounts that the permissions page adds when the dialog is accepted.
		/// </summary>
		private void SearchResults_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			var model = this.DataContext as UserSearchViewModel;
			if (model != null) {
				model.SelectedResults = new ObservableCollection<UserAccountViewModel>(this.SearchResults.SelectedItems.Cast<UserAccountViewModel>());
			}
		}
	}
}
