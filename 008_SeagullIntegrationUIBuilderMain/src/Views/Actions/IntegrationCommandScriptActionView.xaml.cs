/*
 * Code-behind for a WPF user control whose only logic is loading its XAML-defined layout.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
	/// <summary>
	/// Interaction logic for IntegrationCommandScriptActionView.xaml
	/// </summary>
	public partial class IntegrationCommandScriptActionView : UserControl
	{
		public IntegrationCommandScriptActionView()
		{
			// Named XAML elements stay null until this call builds the tree.
			this.InitializeComponent();
		}
	}
}
