using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views
{
	/// <summary>
	/// Interaction logic for TestPageLoadingView.xaml
	/// </summary>
	public partial class TestPageLoadingView : UserControl
	{
        /// <summary>
        /// The layout, holding only the Spinner image, comes from the XAML.
        /// </summary>
        public TestPageLoadingView()
		{
			this.InitializeComponent();
		}
	}
}
