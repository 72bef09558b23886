using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.ScheduledEventIntegration
{
	/// <summary>
	/// Interaction logic for OnceView.xaml
	/// </summary>
	public partial class OnceView : UserControl
	{
		/// <summary>
		/// The layout is defined in the XAML, which InitializeComponent loads.
		/// </summary>
		public OnceView()
		{
			InitializeComponent();
		}
	}
}
