/*
 * Code-behind for a dialog window that, after its content is first rendered, fixes its rendered
 * height as both the minimum and the maximum and its rendered width as the minimum.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using DevExpress.Utils;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using BtResources = BtSystem.UI.Properties.Resources;
using LyResources = Seagull.IntegrationUI.Builder.Main.Properties.Resources;
using ClUtility = Seagull.Framework.Utility.ClassUtility;
using Seagull.IntegrationUI.Builder.Main.Views.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
	public partial class BarTenderCommandLineBuilderView : Window
	{
		public BarTenderCommandLineBuilderView()
		{
			this.InitializeComponent();
		}

		private void Window_ContentRendered(object sender, EventArgs e)
		{
			//Assign MinHeight and MinWidth on the first show of the dialog
			if (this.MinHeight == 0.0)
			{
				// MinHeight of zero marks the first render. Pinning both height limits to the
				// rendered size leaves the window resizable only horizontally, and never narrower
				// than it first appeared.
				this.MinHeight = this.ActualHeight;
				this.MaxHeight = this.ActualHeight;
			}

			if (this.MinWidth == 0.0)
				this.MinWidth = this.ActualWidth;
		}
	}
}
