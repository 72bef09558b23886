/*
 * Code-behind for the main view; its constructor only loads the content defined in XAML.
 */
namespace Seagull.Administration.Module.FileLocations.Views
{
	using System.Windows;
	using System.Windows.Controls;
	
	
	/// <summary>
	/// MainView
	/// </summary>
	public partial class MainView : System.Windows.Controls.UserControl {
		
		public MainView()
		{
			InitializeComponent();
		}
	}
}
