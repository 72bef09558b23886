using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.SocketIntegration
{
	/// <summary>
	/// Interaction logic for DataOptionsView.xaml
	/// </summary>
	public partial class DataOptionsView : UserControl
	{
		/// <summary>
		/// Only loads the XAML; this view has no logic of its own.
		/// </summary>
		public DataOptionsView()
		{
			this.InitializeComponent();
		}
	}
}
