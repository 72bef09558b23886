using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views
{
	/// <summary>
	/// Interaction logic for TestPageView.xaml
	/// </summary>
	public partial class TestPageView : UserControl
	{
		/// <summary>
		/// The view has no code-behind logic; everything it shows comes from its XAML and the bound
		/// view model.
		/// </summary>
		public TestPageView()
		{
			this.InitializeComponent();
		}
	}
}
