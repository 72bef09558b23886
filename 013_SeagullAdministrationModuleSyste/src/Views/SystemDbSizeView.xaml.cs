/*
 * Code-behind that only loads the size dialog's XAML layout.
 */
using System.Windows.Controls;

namespace Seagull.Administration.Module.SystemDb.Views
{
	public partial class SystemDbSizeView : UserControl
	{
		public SystemDbSizeView()
		{
			InitializeComponent();
		}
	}
}
