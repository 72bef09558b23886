/*
 * Code-behind for a user control whose constructor only builds the content declared in its XAML;
 * it has no logic of its own.
 */
using DevExpress.Xpf.LayoutControl;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
	/// <summary>
	/// Interaction logic for BarTenderCommandLineActionView.xaml
	/// </summary>
	public partial class BarTenderCommandLineActionView : UserControl
	{
		public BarTenderCommandLineActionView()
		{
			this.InitializeComponent();
		}

	}
}
