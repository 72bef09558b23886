/*
 * Code-behind of the wizard page shown during printing. It starts an indeterminate progress bar,
 * signals the host to begin, passes Cancel on to the host, and shows the status text and preview
 * the host supplies. The host stops the animation through PrintingIsDone.
 */
using System;
using System.Windows;

namespace PrintStation.UI.PrintWizard
{
    /// <summary>
    /// The page shown while printing: entering it raises StartPrinting, Cancel raises
    /// CancelPrinting.
    /// </summary>
    public partial class PrintingPage : PrintWizardPageItem
    {
        public PrintingPage()
        {
            InitializeComponent();
        }

        public event EventHandler StartPrinting;

        public event EventHandler CancelPrinting;

        public string StatusMessage
        {
            get { return _statusText.Text; }
            set { _statusText.Text = value; }
        }

        public object PreviewImageDataContext
        {
            set { _labelFormatPreviewPanel.DataContext = value; }
        }

        /// <summary>
        /// Setting true stops the progress bar.
        /// </summary>
        public bool PrintingIsDone
        {
            set { _progressBar.IsIndeterminate = !value; }
        }

        public override void PageEntered()
        {
            // The bar is restarted before StartPrinting runs, so it spins on every entry, even
            // after an earlier PrintingIsDone.
            _progressBar.IsIndeterminate = true;
            if (StartPrinting != null)
            {
                StartPrinting(this, EventArgs.Empty);
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            if (CancelPrinting != null)
            {
                CancelPrinting(this, EventArgs.Empty);
            }
        }
    }
}
