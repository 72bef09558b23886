/*
 * Code-behind for a user control whose constructor only loads the content declared in its XAML.
 */
using Seagull.IntegrationUI.Builder.Main.ViewModels;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views
{
	/// <summary>
	/// Interaction logic for CloudAccountSetupView.xaml
	/// </summary>
	public partial class CloudAccountSetupView : UserControl
	{
		public CloudAccountSetupView()
		{
			this.InitializeComponent();
		}
	}
}
