/*
 * Wizard page that shows a progress panel while subscribers read a label format. Entering the page
 * starts the panel and raises ReadLabelFormat. The reader then supplies the preview through
 * PreviewImageDataContext and sets ReadingLabelFormatIsDone to true, which hides the panel and
 * moves to the next page. The cancel button raises CancelReading instead.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace PrintStation.UI.PrintWizard
{
    /// <summary>
    /// A page that shows the progress of opening the document
    /// </summary>
    public partial class ReadingLabelFormatPage : PrintWizardPageItem
    {
        public ReadingLabelFormatPage()
        {
            InitializeComponent();
        }

        #region Events
        public event EventHandler ReadLabelFormat;

        public event EventHandler CancelReading;
        #endregion

        #region Public methods
        public object PreviewImageDataContext
        {
            set
            {
                _labelFormatPreviewPanel.DataContext = value;
            }
        }

        public bool ReadingLabelFormatIsDone
        {
            set
            {
                // Setting false does nothing; the page stays put until true is set.
                if (value)
                {
                    if (_readingLabelFormatPanel != null)
                    {
                        _readingLabelFormatPanel.Stop();
                    }

                    this.NextPage();
                }
            }
        }
        #endregion

        #region Overridden methods
        public override void PageEntered()
        {
            this.DoReadLabelFormat();
        }
        #endregion

        #region Event handlers
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.FireCancelReading();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Read the thumbnail and let everyone know we are done.
        /// </summary>
        private void DoReadLabelFormat()
        {
            // Start restores full opacity, so the panel reappears if an earlier pass hid it with
            // Stop.
            _readingLabelFormatPanel.Start();

            // Fire an event to read the thumbnail.
            this.FireReadLabelFormat();
        }

        protected void FireReadLabelFormat()
        {
            // With no subscribers, nothing reads the format, and the page waits until
            // ReadingLabelFormatIsDone is set.
            if (this.ReadLabelFormat != null)
            {
                this.ReadLabelFormat(this, new EventArgs());
            }
        }

        protected void FireCancelReading()
        {
            if (this.CancelReading != null)
            {
                try
                {
                    // The wait cursor covers the synchronous cancel handlers, and finally puts the
                    // arrow back even if one throws.
                    this.Cursor = Cursors.Wait;
                    this.CancelReading(this, new EventArgs());
                }
                finally
                {
                    this.Cursor = Cursors.Arrow;
                }
            }
        }
        #endregion
    }   // End of ReadingLabelFormatPage
}
