/*
 * Code-behind for the remote filename dialog user control; its constructor only loads the layout
 * defined in XAML.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Seagull.Administration.Module.SystemDb.ViewModels;

namespace Seagull.Administration.Module.SystemDb.Views {
	/// <summary>
	/// Interaction logic for RemoteFilenameDialogView.xaml
	/// </summary>
	public partial class RemoteFilenameDialogView : UserControl {
		public RemoteFilenameDialogView() {
			this.InitializeComponent();
		}
	}
}
