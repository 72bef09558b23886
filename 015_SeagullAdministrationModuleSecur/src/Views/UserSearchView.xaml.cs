namespace Seagull.Administration.Module.Security.Views {
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Ink;
	using System.Windows.Media.Animation;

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
	}
}
