/*
 * Code-behind for the schedule options view; it only loads the content defined in XAML.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.ScheduledEventIntegration
{
	/// <summary>
	/// Interaction logic for ScheduleOptionsView.xaml
	/// </summary>
	public partial class ScheduleOptionsView : UserControl
	{
		public ScheduleOptionsView()
		{
			InitializeComponent();
		}
	}
}
