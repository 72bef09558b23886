/*
 * Code-behind that only loads this user control's XAML layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.ScheduledEventIntegration
{
	public partial class ScheduleOptionsView : UserControl
	{
		//---------------------------------------------------------
		public ScheduleOptionsView()
		{
			InitializeComponent();
		}
	}
}
