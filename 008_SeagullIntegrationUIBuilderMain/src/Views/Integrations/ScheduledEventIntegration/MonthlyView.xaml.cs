using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.ScheduledEventIntegration
{
	/// <summary>
	/// Interaction logic for MonthlyView.xaml
	/// </summary>
	public partial class MonthlyView : UserControl
	{
		/// <summary>
		/// The two month-schedule radio buttons come from MonthlyView.xaml.
		/// </summary>
		public MonthlyView()
		{
			InitializeComponent();
		}
	}
}
