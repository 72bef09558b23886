/*
 * A dialog window that, once its content renders, fixes its height at the rendered height and sets
 * its minimum width to the rendered width.
 */
using System.Windows;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    public partial class AdvancedPrinterOptionsDialogView : Window
    {
        public AdvancedPrinterOptionsDialogView()
        {
            InitializeComponent();
        }

        private void Window_ContentRendered(object sender, System.EventArgs e)
        {
            // A nonzero minimum set beforehand is kept as it is.
            if(this.MinHeight == 0)
            {
                this.MinHeight = this.ActualHeight;
                this.MaxHeight = this.ActualHeight;
            }
            if(this.MinWidth == 0)
            {
                this.MinWidth = this.ActualWidth;
            }
        }
    }
}
