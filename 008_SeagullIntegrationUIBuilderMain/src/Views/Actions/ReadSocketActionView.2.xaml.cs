/*
 * Code-behind for the ReadSocketActionView user control; all it does is load its XAML-defined
 * layout through InitializeComponent.
 */
using System.Windows.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
	/// <summary>
	/// Interaction logic for ReadSocketActionView.xaml
	/// </summary>
	public partial class ReadSocketActionView : UserControl
	{
		public ReadSocketActionView()
		{
			InitializeComponent();
		}
	}
}
