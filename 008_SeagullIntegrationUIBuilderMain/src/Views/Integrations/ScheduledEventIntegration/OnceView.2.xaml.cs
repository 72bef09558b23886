/*
 * Code-behind for a WPF user control; the constructor only loads the XAML-defined layout through
 * InitializeComponent and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.ScheduledEventIntegration;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.ScheduledEventIntegration
{
	public partial class OnceView : UserControl
	{
		//---------------------------------------------------------
		public OnceView()
		{
			InitializeComponent();
		}
	}
}
