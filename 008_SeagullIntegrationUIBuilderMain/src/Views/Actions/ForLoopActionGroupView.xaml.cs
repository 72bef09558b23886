/*
 * Code-behind for a user control that only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
	public partial class ForLoopActionGroupView : UserControl
	{
		public ForLoopActionGroupView() { InitializeComponent(); }
	}
}
