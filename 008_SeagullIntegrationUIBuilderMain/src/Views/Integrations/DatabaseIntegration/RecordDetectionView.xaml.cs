/*
 * Code-behind for a user control that does nothing beyond loading its XAML layout.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.DatabaseIntegration
{
	public partial class RecordDetectionView : UserControl
	{
		public RecordDetectionView() { InitializeComponent(); }
	}
}
