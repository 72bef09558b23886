/*
 * Code-behind for a user control that does nothing beyond building its XAML-defined content in the
 * constructor.
 */
using System.Windows.Controls;
using Seagull.IntegrationUI.Builder.Main.Models.Integrations.FileTriggerIntegration;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.FileTriggerIntegration
{
	/// <summary>
	/// Interaction logic for EventDataView.xaml
	/// </summary>
	public partial class EventDataView : UserControl
	{
		public EventDataView()
		{
			this.InitializeComponent();
		}
	}
}
