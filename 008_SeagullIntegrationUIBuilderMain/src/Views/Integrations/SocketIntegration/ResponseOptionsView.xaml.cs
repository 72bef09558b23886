using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.SocketIntegration
{
	/// <summary>
	/// Interaction logic for ResponseOptionsView.xaml
	/// </summary>
	public partial class ResponseOptionsView : UserControl
	{
		public ResponseOptionsView()
		{
			this.InitializeComponent();
		}
	}
}
