/*
 * Code-behind that only loads the XAML layout of this user control.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views
{
	public partial class TestPageErrorView : UserControl
	{
		public TestPageErrorView() { InitializeComponent(); }
	}
}
