/*
 * Code-behind for a window that routes the Help command using its DataContext. After first render,
 * it fixes its height and sets a minimum width from the rendered size.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for BarTenderCommandLineBuilderView.xaml
    /// </summary>
    public partial class BarTenderCommandLineBuilderView : Window
    {
        public BarTenderCommandLineBuilderView()
        {
            InitializeComponent();
            CommandBindings.Add(new CommandExecutor(ApplicationCommands.Help, () => DataContext));
        }

        #region Event handler

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // A zero minimum means no size limit was set. Pinning both height limits to the first
            // rendered height leaves only the width resizable, and never narrower than it first
            // appeared.
            if (MinHeight == 0)
            {
                MinHeight = ActualHeight;
                MaxHeight = ActualHeight;
            }
            if (MinWidth == 0)
            {
                MinWidth = ActualWidth;
            }
        }
        #endregion

    }
}
