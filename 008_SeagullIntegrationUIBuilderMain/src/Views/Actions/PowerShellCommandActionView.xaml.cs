/*
 * Code-behind for a user control whose constructor only builds its XAML-defined content; it holds
 * no other logic.
 */
using System.Windows.Controls;
using Seagull.IntegrationUI.Builder.Main.Models.Actions;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
	/// <summary>
	/// Interaction logic for PowerShellCommandActionView.xaml
	/// </summary>
	public partial class PowerShellCommandActionView : UserControl
	{
		public PowerShellCommandActionView()
		{
			this.InitializeComponent();
		}
	}
}
