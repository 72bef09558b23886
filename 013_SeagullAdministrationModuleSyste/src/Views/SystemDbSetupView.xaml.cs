using System.Reflection;
using System.Windows.Controls;

namespace Seagull.Administration.Module.SystemDb.Views
{
	/// <summary>
	/// Interaction logic for SystemDbSetupView.xaml
	/// </summary>
	public partial class SystemDbSetupView : UserControl
	{
		/// <summary>
		/// InitializeComponent loads the XAML; Caliburn.Micro matches its named controls to
		/// view-model members.
		/// </summary>
		public SystemDbSetupView()
		{
			this.InitializeComponent();
		}
	}
}
