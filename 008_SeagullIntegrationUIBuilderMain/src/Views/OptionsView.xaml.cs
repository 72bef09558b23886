using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views
{
	/// <summary>
	/// Interaction logic for OptionsView.xaml
	/// </summary>
	public partial class OptionsView : UserControl
	{
		/// <summary>
		/// This view has no logic of its own and only loads its XAML.
		/// </summary>
		public OptionsView()
		{
			InitializeComponent();
		}
	}
}
