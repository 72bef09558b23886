using System;
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for AdvancedPrinterOptionsDialogView.xaml
    /// </summary>
    public partial class AdvancedPrinterOptionsDialogView
    {
        public AdvancedPrinterOptionsDialogView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs after the first render, so ActualHeight and ActualWidth hold the laid-out size.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // A nonzero minimum set elsewhere is left alone; otherwise the height is fixed to the
            // rendered one.
            if (MinHeight == 0)
            {
                // Fix issue, when manually scaling window height with mouse (load behavior of tab group is different)
                MinHeight = ActualHeight;
                MaxHeight = ActualHeight;
            }
            if (MinWidth == 0)
            {
                // The width can still grow, but never shrinks below the rendered width.
                MinWidth = ActualWidth;  
            }
        }
    }
}
