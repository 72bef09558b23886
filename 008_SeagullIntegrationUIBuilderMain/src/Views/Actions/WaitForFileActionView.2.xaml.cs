/*
 * Code-behind for the wait-for-file action view; it only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.LayoutControl;
using LyResources = Seagull.IntegrationUI.Builder.Main.Properties.Resources;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
	public partial class WaitForFileActionView : UserControl
	{
		public WaitForFileActionView()
		{
			InitializeComponent();
		}
	}
}
