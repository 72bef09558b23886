using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
	/// <summary>
	/// Interaction logic for SetOneVariableActionView.xaml
	/// </summary>
	public partial class SetOneVariableActionView : UserControl
	{
		public SetOneVariableActionView()
		{
			// Loads the XAML, whose combo box is limited to VariableType String.
			this.InitializeComponent();
		}
	}
}
