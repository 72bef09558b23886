/*
 * Window code-behind that locks the window's height, and sets its minimum width, to the size it
 * had when its content was first rendered.
 */
using System;
using System.Windows;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
	/// <summary>
	/// Interaction logic for ProgressWindowView.xaml
	/// </summary>
	public partial class ProgressWindowView : Window
	{
		public ProgressWindowView()
		{
			InitializeComponent();
		}

		private void Window_ContentRendered(object sender, EventArgs e)
		{
			// Zero is the default minimum, so only limits not already set are replaced by the
			// measured size.
			if (MinHeight == 0)
			{
				this.MinHeight = this.ActualHeight;
				this.MaxHeight = this.ActualHeight;
			}
			if (MinWidth == 0)
			{
				this.MinWidth = this.ActualWidth;
			}
		}
	}
}
