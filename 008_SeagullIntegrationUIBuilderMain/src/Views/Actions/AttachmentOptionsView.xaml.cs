using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
	public partial class AttachmentOptionsView : Window
	{
		public AttachmentOptionsView() 
		{ 
			InitializeComponent();

			// Add support for the Help command
			CommandBindings.Add(new CommandExecutor(ApplicationCommands.Help, () => DataContext, null));
		}
		
		private void Window_ContentRendered (object sender, EventArgs e)
		{
			// When the window is shown for the first time save the MinHeight and MinWidth so we restore those values in subsequent
			// shows (WindowManager sets MinHeight and MinWidth to 0 so we need to restore the data entered values)
			if (MinHeight == 0)
			{
				MinHeight = ActualHeight;
				// Height is pinned to the first rendered height, so only the width can be resized.
				MaxHeight = ActualHeight;
			}
			
			if (MinWidth == 0)
				MinWidth = ActualWidth;
		}
	}
}
