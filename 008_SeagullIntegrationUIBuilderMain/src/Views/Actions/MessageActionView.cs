/*
 * Code-behind for the message action view; its constructor only loads the XAML layout, and all
 * behavior comes through bindings.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Seagull.IntegrationUI.Builder.Main.ViewModels;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;
using Application = System.Windows.Application;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
	/// <summary>
	/// Interaction logic for MessageActionView.xaml
	/// </summary>
	public partial class MessageActionView : UserControl
	{
		public MessageActionView()
		{
			this.InitializeComponent();
		}
	}
}
