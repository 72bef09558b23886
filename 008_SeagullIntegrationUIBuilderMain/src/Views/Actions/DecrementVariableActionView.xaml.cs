/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
	/// <summary>
	/// Interaction logic for DecrementVariableActionView.xaml
	/// </summary>
	public partial class DecrementVariableActionView : UserControl
	{
		public DecrementVariableActionView()
		{
			this.InitializeComponent();
		}
	}
}
